/*
 * Base component that declares Unity's message methods as empty protected virtual methods, so
 * subclasses extend them with override and can call base. Unity calls these methods by name, so
 * every subclass receives each of them, including per-frame ones such as Update and OnGUI, even
 * when nothing overrides them.
 */
using UnityEngine;

/*
	@brief Eggplant Library内で使用するObject
*/
public class EL_Object : MonoBehaviour
{
	#region Call MonoBehaviour
	/// <summary>
	/// Redeclaring one of these in a subclass without override would hide this method rather than
	/// replace it.
	/// </summary>
	protected virtual void Awake() {}
	protected virtual void Reset() {}
	protected virtual void Start() {}
	/// <summary>
	/// Runs every frame for each instance, even empty, because it is declared here.
	/// </summary>
	protected virtual void Update() {}
	protected virtual void LateUpdate() {}
	protected virtual void FixedUpdate() {}
	protected virtual void OnTriggerEnter(Collider iTrigger) {}
	protected virtual void OnTriggerStay(Collider iTrigger) {}
	protected virtual void OnTriggerExit(Collider iTrigger) {}
	protected virtual void OnCollisionEnter(Collision iCollision) {}
	protected virtual void OnCollisionStay(Collision iCollision) {}
	protected virtual void OnCollisionExit(Collision iCollision) {}
	protected virtual void OnLevelWasLoaded(int iLevel) {}
	protected virtual void OnApplicationPause(bool iIsPause) {}
	protected virtual void OnApplicationFocus(bool iIsFocus) {}
	protected virtual void OnApplicationQuit() {}
	protected virtual void OnBecameVisible() {}
	protected virtual void OnBecameInvisible() {}
	protected virtual void OnEnable() {}
	protected virtual void OnDisable() {}
	protected virtual void OnDestroy() {}
	protected virtual void OnPreCull() {}
	protected virtual void OnPreRender() {}
	protected virtual void OnPostRender() {}
	protected virtual void OnRenderObject() {}
	protected virtual void OnWillRenderObject() {}
	/// <summary>
	/// Declared here, so Unity's GUI pass runs for every instance even though the body is empty.
	/// </summary>
	protected virtual void OnGUI() {}
	protected virtual void OnRenderImage(RenderTexture iSource, RenderTexture iDestination) {}
	protected virtual void OnDrawGizmosSelected() {}
	protected virtual void OnDrawGizmos() {}
	#endregion
}
