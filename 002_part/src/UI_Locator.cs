/*
 * Creates the UI named by UIName as a child of this transform, at most once, and caches its
 * GameObject. Get returns a component from it, or null if it has not been created.
 */
using UnityEngine;

public class UI_Locator : MonoBehaviour {
	public bool   CreateOnAwake;
	public string UIName;
	
	private GameObject mUI;
	
	public T_TYPE Create<T_TYPE> () where T_TYPE : UnityEngine.Component
	{
		if (this.mUI == null)
		{
			Transform    tUI   = UI_Manager.CreateUI<Transform>(this.transform, this.UIName);
			// If creation returns null, mUI stays null and the next Create tries again.
			if (tUI != null) { this.mUI = tUI.gameObject; }
		}
		
		return this.Get<T_TYPE>();
	}
	
	public T_TYPE Get<T_TYPE> () where T_TYPE : UnityEngine.Component
	{
		return (this.mUI != null)
			? this.mUI.GetComponent<T_TYPE>()
			: null;
	}
	
	private void Awake ()
	{
		this.mUI = null;
		if (this.CreateOnAwake)
		{
			Create<Transform>();
		}
	}
}
