/*
 * Removes this component from its GameObject as soon as it wakes.
 */
using UnityEngine;

/*
	@brief 起動時に自身を破棄するコンポーネント
*/
[AddComponentMenu("EL/Graphics/Graphics Prefab")]
public class EL_GraphicsPrefab : MonoBehaviour
{
	//! @brief MonoBehaviour
	private void Awake() //{{{
	{
		Destroy(this);
	} //}}}
}
