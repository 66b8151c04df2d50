/*
 * Offers a parameterless Destroy method that removes this component's whole GameObject.
 */
using UnityEngine;

/// <summary>
/// アニメーションイベント
/// </summary>
public class EL_CommonAnimationEvents : MonoBehaviour
{
	private void Destroy()
	{
		Destroy( gameObject );
	}
}
