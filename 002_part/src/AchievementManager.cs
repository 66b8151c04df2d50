/*
 * Bridges game-service calls from Unity to a Java activity through raw JNI. Initialize finds the
 * activity class, keeps a global reference to its static sInstance object and caches method IDs.
 * The public methods then pack their arguments with MakeParams and call those methods on that
 * object. Results come back as JSON text through ReceiveOwnLeaderBoardState, which parses it and
 * raises ReceiveOwnReaderBoardEvent. Initialize must have run, and found the class, before any
 * call, because every call uses the cached reference and IDs as they stand.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One achievement entry, serializable so it can be filled from data. Type picks how Achievements
/// measures progress, and Parameter is that type's target count or, for UNLOCK, the stage passed to
/// GetStage.
/// </summary>
[System.Serializable]
public class Achievement
{
	//data
	public string ID;
	public string GameServiceID;
	public AchievementType Type;
	public int Parameter;
	
	public Achievement()
	{
	}
	
	/// <summary>
	/// Reports go out under GameServiceID, not ID, so that field must hold the service's
	/// identifier.
	/// </summary>
	public string GetReportID()
	{
		return GameServiceID;
	}
}


public class AchievementManager: EL_Singleton<AchievementManager>
{
	public enum LeaderBoardUserScope
	{
		GLOBAL,
		FRIEND,
	}
	
	public enum LeaderBoardTimeScope
	{
		DAILY,
		WEEKLY,
		ALLTIME,
	}
	
	
	private const string ACTIVITY_PACKAGE = "com/summer/time/studio/AncientSurfer";
	private const string ACTIVITY_CLASS_NAME = "MainActivity";
	
	/// <summary>
	/// A single zeroed argument slot passed to the Java methods that take no arguments.
	/// </summary>
	private static readonly jvalue[] NO_PARAMS              = new jvalue[]{ new jvalue() };
	
	private static IntPtr sReference_Activity = IntPtr.Zero;
	private static IntPtr sFunction_Authenticate = IntPtr.Zero;
	private static IntPtr sFunction_IsAuthenticated = IntPtr.Zero;
	private static IntPtr sFunction_UnlockAchievement = IntPtr.Zero;
	private static IntPtr sFunction_ShowAchievementUI = IntPtr.Zero;
	private static IntPtr sFunction_SubmitScore = IntPtr.Zero;
	private static IntPtr sFunction_LoadOwnState = IntPtr.Zero;
	private static IntPtr sFunction_ShowLeaderBoardUI = IntPtr.Zero;
	
	
	private static EL_Event<bool, long, long> sLeaderBoardEvent;
	private static Dictionary<string, int> sAchievementTable;
	
	private static bool sIsAuthenticated = false;
	private static EL_JSONParameters sJsonParameter = null;
		
	/// <summary>
	/// Starts with a no-op handler; listeners get the success flag, rank and score from
	/// ReceiveOwnLeaderBoardState.
	/// </summary>
	public static EL_Event<bool, long, long> ReceiveOwnReaderBoardEvent = 
		new EL_Event<bool, long, long>( (bool iResult, long iRank, long iScore) => {});

	// Init inner objects
	override protected void Initialize()
	{
		string nClassName = CombinePackage(ACTIVITY_PACKAGE, ACTIVITY_CLASS_NAME);
		
		//[ Class ]
		IntPtr nClass = AndroidJNI.FindClass( nClassName );
        // If the class is missing, the pending Java exception is cleared and setup stops. The
        // activity reference and every method ID then stay at IntPtr.Zero, and sJsonParameter
        // stays null.
        if (IntPtr.Zero.Equals(nClass))
        {
            Debug.LogError(string.Format("Class \"{0}\" is not found.", nClassName));
            AndroidJNI.ExceptionClear();
            return;
        }
        
		//[ Singleton activity ]
		IntPtr nFieldActivityReference = AndroidJNI.GetStaticFieldID(
                                                  nClass,
                                                  "sInstance",
                                                  EL_JNISignature.Class( nClassName )
                                              );

		//[ Activity reference ]
		IntPtr nObjectReference = AndroidJNI.GetStaticObjectField( nClass, nFieldActivityReference );
        // A global reference keeps the activity object usable across later JNI calls, after the
        // local reference from GetStaticObjectField stops being valid.
        sReference_Activity = AndroidJNI.NewGlobalRef( nObjectReference );

		//[ Call method ]
		sFunction_Authenticate = AndroidJNI.GetMethodID(
		                                  nClass,
		                                  "Authenticate",
		                                  EL_JNISignature.Function("V")
		                              );
		
		sFunction_IsAuthenticated = AndroidJNI.GetMethodID(
		                                    nClass,
		                                    "IsAuthenticated",
		                                    EL_JNISignature.Function("Z")
		                                );
		
		// The JNI signature takes a String and a double (D) and returns void, so progress must
		// reach MakeParams as a double to fill the matching jvalue field.
		sFunction_UnlockAchievement = AndroidJNI.GetMethodID(
		                                    nClass,
		                                    "ReportAchievementProgressImmidiate",
		                                    EL_JNISignature.Function("V", "Ljava/lang/String;", "D")
		                                );
		
		sFunction_ShowAchievementUI = AndroidJNI.GetMethodID(
		                                      nClass,
		                                      "ShowAchievementUI",
		                                      EL_JNISignature.Function("V")
		                                  );
		
		// Takes a String and a long (J), matching the long score passed by
		// ReportLeaderBoardScoreImmidiate.
		sFunction_SubmitScore = AndroidJNI.GetMethodID(
		                              nClass,
		                              "ReportLeaderBoardScoreImmidiate",
		                              EL_JNISignature.Function("V", "Ljava/lang/String;", "J")
		                          );
		
		// Takes three String arguments; RequestOwnLeaderBoardState fills them with the board ID,
		// the user scope name and the time scope name, in that order.
		sFunction_LoadOwnState = AndroidJNI.GetMethodID(
		                              nClass,
		                              "RequestOwnLeaderBoardState",
		                              EL_JNISignature.Function("V", "Ljava/lang/String;", "Ljava/lang/String;", "Ljava/lang/String;")
		                          );
		
		sFunction_ShowLeaderBoardUI = AndroidJNI.GetMethodID(
                                              nClass,
                                              "ShowLeaderBoardUI",
		                                      EL_JNISignature.Function("V", "Ljava/lang/String;")
                                          );
	
		
		sJsonParameter = new EL_JSONParameters();
	}

	
	public void ReportAchievementProgressImmidiate(string iID, double iProgress)
	{		
		AndroidJNI.CallVoidMethod(
		    sReference_Activity,
		    sFunction_UnlockAchievement,
		    MakeParams(iID, iProgress)
		);
	}
	
	public static void ShowAchievementsUI()
	{
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_ShowAchievementUI, NO_PARAMS);
	}
	
	public static void RequestOwnLeaderBoardState(string iLeaderBoardID)
	{
		RequestOwnLeaderBoardState(iLeaderBoardID, LeaderBoardTimeScope.ALLTIME, LeaderBoardUserScope.GLOBAL);
	}
	
	/// <summary>
	/// The scopes reach Java as enum names from ToString, such as "GLOBAL" and "ALLTIME". User
	/// scope is sent before time scope, even though this method lists the time scope parameter
	/// first.
	/// </summary>
	public static void RequestOwnLeaderBoardState(string iLeaderBoardID, LeaderBoardTimeScope iTimeScope, LeaderBoardUserScope iUserScope)
	{	
		AndroidJNI.CallVoidMethod(
		    sReference_Activity,
		    sFunction_LoadOwnState,
		    MakeParams(iLeaderBoardID, iUserScope.ToString(), iTimeScope.ToString())
		);
	}
	
	public void OnReceiveFilteredRankFromLeaderboards(string iResultJson)
	{
		ReceiveOwnLeaderBoardState(iResultJson);
	}
	
	/// <summary>
	/// Parses the JSON reply and raises the event once per call. Only a "SUCCEED" result reads rank
	/// and score; "UNREGISTERED", "FAILED" or any other value reports false with rank and score 0.
	/// </summary>
	public void ReceiveOwnLeaderBoardState(string iResultJson)
	{
		bool nResult = false;
		long nRank = 0L;
		long nScore = 0L;
		
		sJsonParameter.SetParameters( iResultJson );
		
		string nJsonResult = string.Empty;
		nJsonResult = sJsonParameter.GetString( "result" );
		switch( nJsonResult )
		{
		case "SUCCEED":
			nResult = true;
			nRank  = sJsonParameter.GetLong( "rank" );
			nScore = sJsonParameter.GetLong( "score" );
			break;
		case "UNREGISTERED":
			nResult = false;
			break;
		case "FAILED":
			nResult = false;
			break;
		}
		
		ReceiveOwnReaderBoardEvent.Invoke( nResult, nRank, nScore );
	}
	
	public static void ReportLeaderBoardScoreImmidiate(string iLeaderBoardID, long iReportValue)
	{		
		AndroidJNI.CallVoidMethod(
		    sReference_Activity,
		    sFunction_SubmitScore,
		    MakeParams(iLeaderBoardID, iReportValue)
		);
	}
	
	public static void ShowLeaderBoardUI(string iLeaderBoardID)
	{
		AndroidJNI.CallVoidMethod(
		    sReference_Activity,
		    sFunction_ShowLeaderBoardUI,
		    MakeParams(iLeaderBoardID)
		);
	}
	
	
	private static string CombinePackage(string iFirst, string iSecond)
	{
		return iFirst + "/" + iSecond;
	}
	
	
	/// <summary>
	/// Converts each boxed argument to a jvalue by its exact runtime type: an int fills i, a long
	/// fills j and a double fills d, so an int passed where Java expects J lands in the wrong
	/// field. Strings become new Java strings through NewStringUTF. Any other type must be a boxed
	/// IntPtr or the cast throws, and a null argument throws at GetType.
	/// </summary>
	private static jvalue[] MakeParams(params object[] iParams)
	{
		jvalue[] nResult = new jvalue[iParams.Length];
		for (int nI = 0; nI < iParams.Length; ++ nI)
		{
			jvalue nParam = new jvalue();
			
			//based on AndroidJNIHelper's parameter conversion
			object nParameter = iParams[nI];
			System.Type nType = nParameter.GetType();
			
			if (nType == typeof(bool))
            	nParam.z = (bool)nParameter;
			else if (nType == typeof(byte))
				nParam.b = (byte)nParameter;
			else if (nType == typeof(char))
				nParam.c = (char)nParameter;
			else if (nType == typeof(short))
				nParam.s = (short)nParameter;
			else if (nType == typeof(int))
				nParam.i = (int)nParameter;
			else if (nType == typeof(long))
				nParam.j = (long)nParameter;
			else if (nType == typeof(float))
				nParam.f = (float)nParameter;
			else if (nType == typeof(double))
				nParam.d = (double)nParameter;
			else if (nType == typeof(string))
				nParam.l = AndroidJNI.NewStringUTF((string)nParameter);
			else
				nParam.l = (IntPtr)nParameter;
			
			nResult[nI] = nParam;
		}
		
		return nResult;
	}
}
