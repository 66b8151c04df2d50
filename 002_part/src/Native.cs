/*
 * Bridges to the Android activity through JNI. Initialize finds the activity class and takes a
 * global reference to its static sInstance object. It also looks up the method IDs for the app
 * URL, reviews, banner ads and full-screen ads. The public static wrappers call these Java methods
 * with that reference and those IDs. The wrappers themselves don't check IsInitialize, so
 * Initialize must have succeeded first. sIsFullScreenAds is true from ShowFullScreenAds until
 * OnFinishFullScreenAds, and both report the change through Game.UpdateReleaseAd.
 */
using UnityEngine;

public class Native : EL_Singleton<Native>
{
	/*==============================================================================================*/
	/* Define Field																					*/
	/*==============================================================================================*/
	private const string ACTIVITY_PACKAGE = "com/summer/time/studio/AncientSurfer";
	private const string ACTIVITY_CLASS_NAME = "MainActivity";

	/// <summary>
	/// Shared argument array passed to every call here; each Java method looked up in Initialize
	/// takes no arguments.
	/// </summary>
	private static readonly jvalue[] NO_PARAMS = { new jvalue() };

	/// <summary>
	/// Set at the end of a successful Initialize and cleared by OnDestroyActivity; the other fields
	/// are left as they are when it is cleared.
	/// </summary>
	private static bool sIsInitialize = false;
	private static bool sIsFullScreenAds = false;
	/// <summary>
	/// Global reference to the activity instance, kept across frames so JNI calls stay valid.
	/// </summary>
	private static System.IntPtr sReference_Activity = System.IntPtr.Zero;
	private static System.IntPtr sFunction_GetApplicationURL = System.IntPtr.Zero;
	private static System.IntPtr sFunction_OpenReviews = System.IntPtr.Zero;
	private static System.IntPtr sFunction_InitializeAdView = System.IntPtr.Zero;
	private static System.IntPtr sFunction_TerminateAdView = System.IntPtr.Zero;
	private static System.IntPtr sFunction_ShowFullScreenAds = System.IntPtr.Zero;



	/*----------------------------------------------------------------------------------------------*/
	/* Check initialized																			*/
	/*----------------------------------------------------------------------------------------------*/
	public static bool IsInitialize()
	{
		return(sIsInitialize);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Check fullscreen ads is active																*/
	/*----------------------------------------------------------------------------------------------*/
	public static bool IsFullScreenAds()
	{
		return(sIsFullScreenAds);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Get application url																			*/
	/*----------------------------------------------------------------------------------------------*/
	public static string GetApplicationURL()
	{
		// Calls the looked-up GetApplicationURL method on the activity and returns its Java String
		// as a C# string.
		return(AndroidJNI.CallStringMethod(sReference_Activity, sFunction_GetApplicationURL, NO_PARAMS));
	}

	/*----------------------------------------------------------------------------------------------*/
	/* OpenReviews																					*/
	/*----------------------------------------------------------------------------------------------*/
	public static void OpenReviews()
	{
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_OpenReviews, NO_PARAMS);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Initialize advertisement																		*/
	/*----------------------------------------------------------------------------------------------*/
	public static void InitializeAdView()
	{
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_InitializeAdView, NO_PARAMS);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Terminate advertisement																		*/
	/*----------------------------------------------------------------------------------------------*/
	public static void TerminateAdView()
	{
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_TerminateAdView, NO_PARAMS);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Show full screen advertisement																*/
	/*----------------------------------------------------------------------------------------------*/
	public static void ShowFullScreenAds()
	{
		// The flag is set before Game.UpdateReleaseAd, so anything it reads through
		// IsFullScreenAds already sees the ad as active.
		sIsFullScreenAds = true;
		Game.UpdateReleaseAd();

		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_ShowFullScreenAds, NO_PARAMS);
	}



	/*----------------------------------------------------------------------------------------------*/
	/* Call when initialized																		*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void Initialize()
	{
		string myPackageName = CombinePackage(ACTIVITY_PACKAGE, ACTIVITY_CLASS_NAME);

		/* Get class */
		System.IntPtr myClass = AndroidJNI.FindClass(myPackageName);
		// If the class is not found, the pending Java exception is cleared and the method returns
		// with sIsInitialize still false.
		if(System.IntPtr.Zero.Equals(myClass) == true)
		{
			Debug.LogError(string.Format("Class \"{0}\" is not found.", myPackageName));
			AndroidJNI.ExceptionClear();
			return;
		}

		/* Get reference of MainActivity */
		System.IntPtr myField = AndroidJNI.GetStaticFieldID(myClass, "sInstance", EL_JNISignature.Class(myPackageName));
		System.IntPtr myInstance = AndroidJNI.GetStaticObjectField(myClass, myField);
		// Any reference from an earlier Initialize is released before a new one is made, so
		// re-initializing does not keep stale global references.
		if(System.IntPtr.Zero.Equals(sReference_Activity) == false)
		{
			AndroidJNI.DeleteGlobalRef(sReference_Activity);
		}
		sReference_Activity = AndroidJNI.NewGlobalRef(myInstance);

		/* Get functions */
		sFunction_GetApplicationURL = AndroidJNI.GetMethodID(myClass, "GetApplicationURL", EL_JNISignature.Function("Ljava/lang/String;"));
		sFunction_OpenReviews = AndroidJNI.GetMethodID(myClass, "OpenReviews", EL_JNISignature.Function("V"));
		sFunction_InitializeAdView = AndroidJNI.GetMethodID(myClass, "InitializeBanner", EL_JNISignature.Function("V"));
		sFunction_TerminateAdView = AndroidJNI.GetMethodID(myClass, "TerminateBanner", EL_JNISignature.Function("V"));
		sFunction_ShowFullScreenAds = AndroidJNI.GetMethodID(myClass, "ShowFullScreenAds", EL_JNISignature.Function("V"));

		sIsInitialize = true;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when create activity																	*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnCreateActivity()
	{
		// Runs Initialize again, so the reference and method IDs are fetched for the new activity.
		Initialize();
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when destroy activity																	*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnDestroyActivity()
	{
		sIsInitialize = false;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when advertisement is finished															*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnFinishFullScreenAds()
	{
		// Clears the flag before notifying Game, mirroring ShowFullScreenAds.
		sIsFullScreenAds = false;
		Game.UpdateReleaseAd();
	}



	/*==============================================================================================*/
	/* Define Method																				*/
	/*==============================================================================================*/

	/*----------------------------------------------------------------------------------------------*/
	/* Connect packages																				*/
	/*----------------------------------------------------------------------------------------------*/
	private static string CombinePackage(string iFirst, string iSecond)
	{
		// For example, "a/b" and "C" give "a/b/C".
		return(iFirst + "/" + iSecond);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Make JNI parameters																			*/
	/*----------------------------------------------------------------------------------------------*/
	private static jvalue[] MakeParams(params object[] iParams)
	{
		// Builds one jvalue per argument, with the member chosen by the runtime type of that
		// argument.
		jvalue[] myResult = new jvalue[iParams.Length];

		for(int i = 0; i < iParams.Length; i++)
		{
			myResult[i] = new jvalue();
			object myParam = iParams[i];
			System.Type myType = myParam.GetType();

			if(myType == typeof(bool))
			{
				myResult[i].z = (bool)myParam;
			}
			else if(myType == typeof(byte))
			{
				myResult[i].b = (byte)myParam;
			}
			else if(myType == typeof(char))
			{
				myResult[i].c = (char)myParam;
			}
			else if(myType == typeof(short))
			{
				myResult[i].s = (short)myParam;
			}
			else if(myType == typeof(int))
			{
				myResult[i].i = (int)myParam;
			}
			else if(myType == typeof(long))
			{
				myResult[i].j = (long)myParam;
			}
			else if(myType == typeof(float))
			{
				myResult[i].f = (float)myParam;
			}
			else if(myType == typeof(double))
			{
				myResult[i].d = (double)myParam;
			}
			else if(myType == typeof(string))
			{
				// Strings become new Java strings made with NewStringUTF and stored as object
				// references.
				myResult[i].l = AndroidJNI.NewStringUTF((string)myParam);
			}
			else
			{
				// Any other type is cast to IntPtr, so it must already be a raw JNI reference;
				// other types throw on the cast.
				myResult[i].l = (System.IntPtr)myParam;
			}
		}

		return(myResult);
	}
}
