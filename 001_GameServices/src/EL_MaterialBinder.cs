/*
 * Loads a material by path through the shared EL_MaterialManager cache when it wakes and assigns
 * it to this object's Renderer, either as the shared material or as a per-renderer instance. It
 * releases that reference when destroyed. The mIsLoaded flag keeps each LoadMaterial paired with
 * at most one UnloadMaterial.
 */
using UnityEngine;

/*
	@brief マテリアルバインダーコンポーネント
*/
[AddComponentMenu("EL/Scripts/Material Binder")]
public class EL_MaterialBinder : MonoBehaviour
{
	//! @brief 使用するマテリアルのパス
	public string MaterialPath;

	//! @brief 共有マテリアルフラグ
	public bool IsShared = true;

	//! @brief マテリアル読み込み済みフラグ
	private bool mIsLoaded;

	//! @brief マテリアルを読み込みます
	public void LoadMaterial() //{{{
	{
		// Repeated calls take no extra reference in the manager.
		if (mIsLoaded) {
			return;
		}

		Material material = EL_MaterialManager.Load(MaterialPath);

		// On a null result the renderer is left unchanged and the flag stays false, so a later
		// call tries again.
		if (material == null) {
			return;
		}
	
		SetMaterial(material);
		
		mIsLoaded = true;
	}//}}}
	//! @brief アンロードします
	public void UnloadMaterial() //{{{
	{
		if (!mIsLoaded) {
			return;
		}

		// The manager releases its count for this path before the renderer is cleared.
		EL_MaterialManager.Unload(MaterialPath);
		SetMaterial(null);

		mIsLoaded = false;
	} //}}}

	//! @brief マテリアルを取得します
	public Material GetMaterial() //{{{
	{
		return GetMaterial(IsShared);
	} //}}}
	//! @brief マテリアルを取得します
	public Material GetMaterial(bool iIsShared) //{{{
	{
		Renderer renderer
			= GetComponent<Renderer>();

		if (renderer == null) {
			return null;
		}

		// Reading Renderer.material gives this renderer its own material instance, while
		// sharedMaterial is the asset every user shares.
		return ((iIsShared)? renderer.sharedMaterial : renderer.material);
	} //}}}
	//! @brief マテリアルを変更します
	public void SetMaterial(Material iMaterial) //{{{
	{
		SetMaterial(IsShared, iMaterial);
	} //}}}
	//! @brief マテリアルを変更します
	public void SetMaterial(bool iIsShared, Material iMaterial) //{{{
	{
		Renderer renderer
			= GetComponent<Renderer>();

		if (renderer == null) {
			return;
		}

		if (iIsShared) {
			renderer.sharedMaterial
				= iMaterial;
		}
		else {
			renderer.material
				= iMaterial;
		}
	} //}}}
	// ----

	//! @brief MonoBehaviour
	private void Awake() //{{{
	{
		// Reset before loading so LoadMaterial always runs on wake.
		mIsLoaded
			= false;

		LoadMaterial();
	} //}}}

	private void OnDestroy() //{{{
	{
		UnloadMaterial();
	} //}}}
	// ----
}
