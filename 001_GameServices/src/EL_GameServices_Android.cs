/*
 * Bridges sign-in, achievement, leaderboard and friend requests from Unity to a Java activity
 * through JNI. Initialize runs on Awake or OnSetupActivity. It finds the activity class, keeps a
 * global reference to that class's static sInstance object and caches the JNI method IDs. Each
 * public method checks mIsInitialize, and most also check IsLogin, before calling into Java.
 * Terminate releases the reference and zeroes every ID; it runs on OnDestroy, on OnDestroyActivity
 * and at the start of Initialize. The private string-argument handlers and
 * ReceiveOwnLeaderBoardState pass results on to EL_GameServices' static event methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EL_GameServices_Android : MonoBehaviour, IGameServices
{
	private const string ACTIVITY_PACKAGE = "com/summer/time/studio/EL/Unity";
	private const string ACTIVITY_CLASS_NAME = "UnityGameActivity";

	/// <summary>
	/// True only after Initialize has found the activity class and resolved every method ID;
	/// Terminate sets it back to false, and while it is false the methods below return false or
	/// null without touching JNI.
	/// </summary>
	private bool mIsInitialize;

	/// <summary>
	/// Global JNI reference to the Java activity instance, created in Initialize and released with
	/// DeleteGlobalRef in Terminate; IntPtr.Zero means none is held.
	/// </summary>
	private IntPtr mReference_Activity;
	/// <summary>
	/// JNI method IDs on the activity class, resolved in Initialize and zeroed by Terminate; each
	/// is valid only together with mReference_Activity.
	/// </summary>
	private IntPtr mFunction_IsSignedIn;
	private IntPtr mFunction_BeginUserInitiatedSignIn;
	private IntPtr mFunction_SignOut;
	private IntPtr mFunction_GetMyself;
	private IntPtr mFunction_LoadFriends;
	private IntPtr mFunction_ShowLeaderboard;
	private IntPtr mFunction_ShowAchievements;
	private IntPtr mFunction_ReportAchievement;
	private IntPtr mFunction_ReportScore;
	private IntPtr mFunction_LoadOwnState;

	// インターフェース
	public bool IsLogin() //{{{
	{
		// Checked first so no JNI call is made with a zero activity reference or method ID before
		// Initialize succeeds.
		if (!mIsInitialize) {
			return false;
		}

		// The Java method's signature is "()Z", so the single default jvalue in NO_PARAMS carries
		// no real argument.
		return AndroidJNI.CallBooleanMethod(mReference_Activity, mFunction_IsSignedIn, EL_JNIUtility.NO_PARAMS);
	} //}}}

	public GameServices.IUser GetMyself() //{{{
	{
		return null;
	} //}}}
	public GameServices.Friends GetFriends() //{{{
	{
		// 未実装
		return null;
	} //}}}

	/// <summary>
	/// Returns true both when already signed in and when sign-in has only been started, so the
	/// outcome is not known when this returns.
	/// </summary>
	public bool Login() //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		if (IsLogin()) {
			// 既にログイン済み
			return true; 
		}

		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_BeginUserInitiatedSignIn, EL_JNIUtility.NO_PARAMS);

		return true;
	} //}}}

	/// <summary>
	/// As with Login, true only means sign-out was not needed or was requested.
	/// </summary>
	public bool Logout() //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		if (!IsLogin()) {
			// 既にログアウト済み
			return true;
		}

		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_SignOut, EL_JNIUtility.NO_PARAMS);

		return true;
	} //}}}

	public string GetMyself_JSON() //{{{
	{
		// IsLogin already returns false before initialization, so this one check also covers the
		// uninitialized case.
		if (!IsLogin()) {
			return null;
		}

		return AndroidJNI.CallStringMethod(mReference_Activity, mFunction_GetMyself, EL_JNIUtility.NO_PARAMS);
	} //}}}

	public bool LoadFriends() //{{{
	{
		if (!IsLogin()) {
			return false;
		}

		// Nothing comes back from this call; OnLoadFriends below has an empty body.
		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_LoadFriends, EL_JNIUtility.NO_PARAMS);

		return true;
	} //}}}

	public bool InviteFriends(List<string> iFriendIDs) //{{{
	{
		return false;
	} //}}}

	public bool ReportAchievement(string iAchievementID, double iProgress) //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		if (!IsLogin()) {
			return false;
		}

		// MakeParams turns the string into a new Java string and the double into jvalue.d,
		// matching the "(Ljava/lang/String;D)V" signature resolved in Initialize.
		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_ReportAchievement, EL_JNIUtility.MakeParams(iAchievementID, iProgress));

		return true;
	} //}}}

	public bool ShowAchievements() //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		if (!IsLogin()) {
			return false;
		}

		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_ShowAchievements, EL_JNIUtility.NO_PARAMS);

		return true;
	} //}}}

	public bool ReportLeaderBoardScoreImmidiate(string iLeaderBoardID, long iReportValue) //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		if (!IsLogin()) {
			return false;
		}

		// The long is boxed and stored in jvalue.j, matching the J in the "(Ljava/lang/String;J)V"
		// signature.
		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_ReportScore, EL_JNIUtility.MakeParams(iLeaderBoardID, iReportValue));

		return true;
	} //}}}

	public bool ShowLeaderboards(string iLeaderboardID) //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		if (!IsLogin()) {
			return false;
		}

		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_ShowLeaderboard, EL_JNIUtility.MakeParams(iLeaderboardID));

		return true;
	} //}}}

	/// <summary>
	/// Forwards to ReceiveOwnLeaderBoardState, which parses the same JSON.
	/// </summary>
	public void OnReceiveFilteredRankFromLeaderboards(string iResultJson) {
		ReceiveOwnLeaderBoardState (iResultJson);
	}

	/// <summary>
	/// Only a "result" of "SUCCEED" reports success with Rank and Score. For example,
	/// {"result":"SUCCEED","Rank":3,"Score":1200} raises (true, 3, 1200), while "UNREGISTERED",
	/// "FAILED" or any other value raises (false, 0, 0). A JSON without a "result" key throws from
	/// the dictionary lookup inside EL_JSONParameters.
	/// </summary>
	public void ReceiveOwnLeaderBoardState(string iResultJson) //{{{
	{
		bool result = false;
		long ownRank = 0;
		long ownScore = 0;

		EL_JSONParameters parameters = new EL_JSONParameters ();
		parameters.SetParameters (iResultJson);

		string state = string.Empty;
		state = parameters.GetString ("result");

		switch (state)
		{
			case "SUCCEED" :
			result = true;
			ownRank = parameters.GetLong("Rank");
			ownScore = parameters.GetLong("Score");
			break;
		case "UNREGISTERED" :
			result = false;
			break;
		case "FAILED" :
			result = false;
			break;
			default :
			result = false;
			break;
		}
		EL_GameServices.ReceiveOwnReaderBoardEvent(result, ownRank, ownScore);
	} //}}}

	public bool RequestOwnLeaderBoardState(string iLeaderBoardID) //{{{
	{
		// Defaults to the ALLTIME time scope and the GLOBAL user scope.
		return RequestOwnLeaderBoardState (iLeaderBoardID, EL_GameServices.LeaderBoardTimeScope.ALLTIME, EL_GameServices.LeaderBoardUserScope.GLOBAL);
	} //}}}
	/// <summary>
	/// Unlike the other requests, this one checks only initialization and not sign-in; true means
	/// only that the request was sent.
	/// </summary>
	public bool RequestOwnLeaderBoardState(string iLeaderBoardID, EL_GameServices.LeaderBoardTimeScope iTimeScope, EL_GameServices.LeaderBoardUserScope iUserScope) //{{{
	{
		if (!mIsInitialize) {
			return false;
		}

		// Both enums are passed by name through ToString, for example "ALLTIME" and "GLOBAL", as
		// the two trailing Java string arguments.
		AndroidJNI.CallVoidMethod(mReference_Activity, mFunction_LoadOwnState, EL_JNIUtility.MakeParams(iLeaderBoardID, iTimeScope.ToString(), iUserScope.ToString()));
		return true;
	} //}}}
	// ----

	// コールバック
	private void OnSignInSucceeded(string iJSONParameters) //{{{
	{
		// The argument is not read; Initialize calls this with null when the user is already
		// signed in.
		EL_GameServices.SignInEvent(true);
	} //}}}
	/// <summary>
	/// The string argument is unused and exists only so every handler takes one string.
	/// </summary>
	private void OnSignInFailed(string iDummy) //{{{
	{
		EL_GameServices.SignInEvent(false);
	} //}}}
	private void OnSignOut(string iDummy) //{{{
	{
		EL_GameServices.SignOutEvent();
	} //}}}
	private void OnLoadFriends(string iJSONParameters) //{{{
	{
	} //}}}
	// ----

	// MonoBehaviour
	private void Initialize() //{{{
	{
		// Clears any earlier state first so a repeated Initialize, such as Awake followed by
		// OnSetupActivity, does not keep a second global reference.
		Terminate();

		string activityFullName = EL_JNIUtility.CombinePackage(ACTIVITY_PACKAGE, ACTIVITY_CLASS_NAME);
		IntPtr Class_Activity = EL_JNIUtility.GetClass(activityFullName);

		// If the class is missing, mIsInitialize stays false and every public method returns false
		// or null.
		if (IntPtr.Zero.Equals(Class_Activity)) {
			// Class=`activityName'が見つかりません
			return;
		}

		// The static field's signature is the activity's own class type, built as
		// "L<package>/<class>;".
		IntPtr fieldID_instance = AndroidJNI.GetStaticFieldID(Class_Activity, "sInstance", EL_JNISignature.Class(activityFullName));

		IntPtr reference_activity = AndroidJNI.GetStaticObjectField(Class_Activity, fieldID_instance);
		// GetStaticObjectField yields a local reference; NewGlobalRef keeps the object usable in
		// later calls after this method returns.
		mReference_Activity = AndroidJNI.NewGlobalRef(reference_activity);

		// Function("Z") builds "()Z", a method with no arguments returning boolean.
		mFunction_IsSignedIn
			= AndroidJNI.GetMethodID(Class_Activity, "IsSignedIn", EL_JNISignature.Function("Z"));
		mFunction_BeginUserInitiatedSignIn
			= AndroidJNI.GetMethodID(Class_Activity, "BeginUserInitiatedSignIn", EL_JNISignature.Function("V"));
		mFunction_SignOut
			= AndroidJNI.GetMethodID(Class_Activity, "SignOut", EL_JNISignature.Function("V"));
		mFunction_GetMyself
			= AndroidJNI.GetMethodID(Class_Activity, "GetMyself", EL_JNISignature.Function(EL_JNISignature.STRING));
		mFunction_LoadFriends
			= AndroidJNI.GetMethodID(Class_Activity, "LoadFriends", EL_JNISignature.Function("V"));
		
		// Function("V", STRING) builds "(Ljava/lang/String;)V".
		mFunction_ShowLeaderboard
			= AndroidJNI.GetMethodID(Class_Activity, "ShowLeaderboard", EL_JNISignature.Function("V", EL_JNISignature.STRING));
		mFunction_ReportAchievement
			= AndroidJNI.GetMethodID(Class_Activity, "ReportAchievement", EL_JNISignature.Function("V", EL_JNISignature.STRING, EL_JNISignature.DOUBLE));
		mFunction_ReportScore
			= AndroidJNI.GetMethodID (Class_Activity, "ReportScore", EL_JNISignature.Function ("V", EL_JNISignature.STRING, EL_JNISignature.LONG));
		mFunction_ShowAchievements
			= AndroidJNI.GetMethodID(Class_Activity, "ShowAchievements", EL_JNISignature.Function("V"));
		// Function("V", STRING, STRING, STRING) builds
		// "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", matching the three strings
		// passed in RequestOwnLeaderBoardState.
		mFunction_LoadOwnState
			= AndroidJNI.GetMethodID(Class_Activity, "RequestOwnLeaderBoardState", EL_JNISignature.Function("V", EL_JNISignature.STRING, EL_JNISignature.STRING, EL_JNISignature.STRING));

		// Must be set before the IsLogin check below, because IsLogin returns false while this
		// flag is unset.
		mIsInitialize = true;

		// If the user is already signed in at setup, the sign-in event is raised right away.
		if (IsLogin()) {
			OnSignInSucceeded(null);
		}
	} //}}}
	private void Terminate() //{{{
	{
		mIsInitialize
			= false;

		// Only a reference that was actually created is deleted.
		if (!IntPtr.Zero.Equals(mReference_Activity)) {
			AndroidJNI.DeleteGlobalRef(mReference_Activity);
		}
		mReference_Activity
			= IntPtr.Zero;

		mFunction_IsSignedIn
			= IntPtr.Zero;
		mFunction_BeginUserInitiatedSignIn
			= IntPtr.Zero;
		mFunction_SignOut
			= IntPtr.Zero;
		mFunction_GetMyself
			= IntPtr.Zero;
		mFunction_LoadFriends
			= IntPtr.Zero;

		mFunction_ShowLeaderboard
			= IntPtr.Zero;
		mFunction_ReportAchievement
			= IntPtr.Zero;
		mFunction_ReportScore
			= IntPtr.Zero;
		mFunction_ShowAchievements
			= IntPtr.Zero;
		mFunction_LoadOwnState
			= IntPtr.Zero;
	} //}}}
	private void Awake() //{{{
	{
		Initialize();
	} //}}}
	private void OnDestroy() //{{{
	{
		Terminate();
	} //}}}

	/// <summary>
	/// Same steps as Awake; the earlier state is released first by Initialize's own call to
	/// Terminate.
	/// </summary>
	private void OnSetupActivity() //{{{
	{
		Initialize();
	} //}}}
	private void OnDestroyActivity() //{{{
	{
		Terminate();
	} //}}}
	// ----
}
