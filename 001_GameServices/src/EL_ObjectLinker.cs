/*
 * Instantiates a copy of a referenced Transform as a child of this object, either on Awake or when
 * Create is called. The copy keeps the source's local values unless position or rotation is
 * overridden. It can take this object's tag and layer on its root alone (COPY) or on its root and
 * every child (COPY_RECURSIVE).
 */
using UnityEngine;

/*
	@brief プレハブリンカーコンポーネント
*/
[AddComponentMenu("EL/Scripts/Object Linker")]
public class EL_ObjectLinker : MonoBehaviour
{
	/// <summary>
	/// NONE keeps the tag or layer the copy came with.
	/// </summary>
	public enum Option
	{
		NONE,
		COPY,
		COPY_RECURSIVE,
	}

	//! @brief リンクするオブジェクト
	public Transform Object;

	//! @brief 作成時にオブジェクトのCloneという名前を取り除くか
	public bool RemoveClone;

	//! @brief タグのオプション
	public Option TagOption;

	//! @brief レイヤーのオプション
	public Option LayerOption;

	//! @brief Awake時に生成を行うか
	public bool CreateOnAwake = true;

	//! @brief 位置を上書きするか
	public bool OverridePosition;

	//! @brief 位置
	public Vector3 Position;

	//! @brief 回転を上書きするか
	public bool OverrideRotation;

	//! @brief 回転
	public Vector3 Rotation;
	
	//! @brief オブジェクトを作成します
	public Transform Create() //{{{
	{
		if (Object == null) {
			return null;
		}
		
		// Unity names an instantiated copy with a "(Clone)" suffix, which RemoveClone undoes
		// below.
		Transform newObject = UnityEngine.Object.Instantiate(Object) as Transform;
		// Parented first, so the local values set next are relative to this object.
		newObject.parent = transform;
		newObject.localPosition = (OverridePosition)? Position : Object.localPosition;
		// Rotation is read as Euler angles in degrees.
		newObject.localRotation = (OverrideRotation)? Quaternion.Euler(Rotation) : Object.localRotation;
		newObject.localScale = Object.localScale;
		if (RemoveClone) {
			newObject.name = Object.name;
		}

		string tag = gameObject.tag;
		int layer = gameObject.layer;

		// GetComponentsInChildren includes the copy's own Transform, and by default it skips
		// inactive children.
		Transform[] children = newObject.GetComponentsInChildren<Transform>();
		if (TagOption == Option.COPY || TagOption == Option.COPY_RECURSIVE) {
			newObject.gameObject.tag = tag;
		}

		if (LayerOption == Option.COPY || LayerOption == Option.COPY_RECURSIVE) {
			newObject.gameObject.layer = layer;
		}

		if (children != null) {
			for (int i = 0; i < children.Length; ++i) {
				if (TagOption == Option.COPY_RECURSIVE) {
					children[i].gameObject.tag = tag;
				}
				if (LayerOption == Option.COPY_RECURSIVE) {
					children[i].gameObject.layer = layer;
				}
			}
		}

		return newObject;
	} //}}}

	//! @brief MonoBehaviour
	private void Awake() //{{{
	{
		// With CreateOnAwake off, Create must be called explicitly; each call makes another copy.
		if (CreateOnAwake) {
			Create();
		}
	} //}}}
}
