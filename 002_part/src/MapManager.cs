/*
 * Keeps the loaded map scene under this singleton's transform. Load only reactivates the existing
 * children when the ID matches the last map. Otherwise it destroys them, loads Map_### additively
 * and adopts its root objects. Release only deactivates the children, so reloading the same map is
 * cheap. During the swap the main camera is hidden and then moved to the pose of any camera the
 * new scene brings.
 */
using UnityEngine;
using System.Collections;

public class MapManager : EL_Singleton<MapManager>
{
	// Public
	public const int ID_TITLE = 101;
	public const int ID_CREDIT = 101;
	public const int ID_ITEM_SELECT = 102;
	public const int ID_STAGE_SELECT = 103;
	
	// Private
	private static int sCurrentMapID = 0;
	private static Transform sTransform = null;
	private static BoxCollider sCameraArea = null;
	
	public static YieldInstruction Load(int iMapID)
	{
		return EL_Singleton<MapManager>.GetInstance().StartCoroutine(EL_Singleton<MapManager>.GetInstance().LoadProcess(iMapID));
	}
	
	public static YieldInstruction Release()
	{
		return EL_Singleton<MapManager>.GetInstance().StartCoroutine(EL_Singleton<MapManager>.GetInstance().ReleaseProcess());
	}
	
	public static BoxCollider GetCameraArea()
	{
		return sCameraArea;
	}
	
	protected override void Initialize()
	{
		sTransform = transform;
		sCurrentMapID = 0;
	}
	
	private IEnumerator LoadProcess(int iMapID)
	{
		if (iMapID == sCurrentMapID)
		{
			foreach (Transform aTransform in sTransform)
			{
				aTransform.gameObject.SetActive(true);
				yield return null;
			}
		}
		else
		{
			yield return ChangeMap(iMapID);
		}
	}
	
	private IEnumerator ReleaseProcess()
	{
		foreach (Transform aTransform in sTransform)
		{
			aTransform.gameObject.SetActive(false);
			yield return null;
		}
	}
	
	public YieldInstruction ChangeMap(int iMapID)
	{
		return StartCoroutine(ChangeMapProcess(iMapID));
	}
	
	private IEnumerator ChangeMapProcess(int iMapID)
	{
		sCameraArea = null;
		
		while (sTransform.childCount > 0)
		{
			Destroy(sTransform.GetChild(0).gameObject);
			yield return null;
		}
		
		Transform aMainCamera = CameraController.GetInstance().transform;
		aMainCamera.gameObject.SetActive(false);
		yield return null;
		
		// Existing roots other than the main camera are parked under a temporary root, so the next
		// pass can tell the new scene's parentless roots from objects that already existed.
		Transform aSceneRoot = new GameObject("SceneRoot").transform;
		Object.DontDestroyOnLoad(aSceneRoot.gameObject);
		
		yield return null;
		
		foreach (Transform aTransform in Object.FindObjectsOfType(typeof(Transform)))
		{
			if (aTransform == aMainCamera)
			{
				continue;
			}
			
			if (aTransform.parent == null)
			{
				aTransform.parent = aSceneRoot;
			}
		}
		
		yield return null;

		// The ID is padded to three digits, e.g. 103 loads Map_103.
		string aSceneName = string.Format("Map_{0:000}", iMapID);
		yield return Application.LoadLevelAdditiveAsync(aSceneName);
		
        foreach (GameObject aCamera in GameObject.FindGameObjectsWithTag("MainCamera"))
        {
            if (aCamera == aMainCamera.gameObject)
			{
				continue;
			}
			
			// The main camera takes each loaded camera's world pose but keeps its own parent, and
			// the loaded camera is destroyed.
			Transform aParent = aMainCamera.parent;
			aMainCamera.parent = aCamera.transform;
			aMainCamera.localPosition = Vector3.zero;
			aMainCamera.localRotation = Quaternion.identity;
			aMainCamera.parent = aParent;
			
			GameObject.Destroy(aCamera);
			
			yield return null;
		}
		
		yield return null;
		
		// New roots move under this manager, and parked objects return to the root before the
		// temporary root is destroyed.
		foreach (Transform aTransform in Object.FindObjectsOfType(typeof(Transform)))
		{
			if (aTransform.parent == null)
			{
				aTransform.parent = sTransform;
			}
			else if (aTransform.parent == aSceneRoot)
			{
				aTransform.parent = null;
			}
		}
		
		yield return null;
		
		Object.Destroy(aSceneRoot.gameObject);
		yield return null;

		// Only the first Transform named CameraArea is used; if there is none, GetCameraArea stays
		// null.
		foreach (Transform aTransform in sTransform.GetComponentsInChildren<Transform>())
		{
			if (aTransform.name == @"CameraArea")
			{
				sCameraArea = aTransform.GetComponent<BoxCollider>();
				break;
			}
		}
		yield return null;
		
		aMainCamera.gameObject.SetActive(true);
		aMainCamera = null;
		yield return null;
		
		// Set only after the whole swap completes.
		sCurrentMapID = iMapID;
	}
}
