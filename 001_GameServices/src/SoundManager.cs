/*
 * Provides static music and effect playback on a singleton whose Initialize creates two holder
 * objects, BGM and SE; these must exist before any other call. Sounds are prefabs loaded from
 * Resources by a path built from the enum's number, cloned under the matching holder and given a
 * Sound component. Each category's effective master volume is its volume setting, or zero when its
 * switch is off. It is set on each new sound and pushed to every child when a setting changes.
 * Only one BGM is tracked as current, and effects remove themselves after their clip length.
 */
using UnityEngine;

public class SoundManager : EL_Singleton<SoundManager>
{
	/// <summary>
	/// {0:000} pads the enum's integer value to three digits, so value 7 loads Sounds/BGM_007.
	/// </summary>
	private const string RESOURCE_PATH_FORMAT_BGM = "Sounds/BGM_{0:000}";
	private const string RESOURCE_PATH_FORMAT_SE = "Sounds/SE_{0:000}";

	// BGMを再生するか.
	private static bool sIsBGM;

	// SEを再生するか.
	private static bool sIsSE;

	// BGMのボリューム設定.
	private static float sVolumeBGM = 1.0f;

	// SEのボリューム設定.
	private static float sVolumeSE = 1.0f;

	// BGMトランスフォーム.
	private static Transform sBGMs;

	// SEトランスフォーム.
	private static Transform sSEs;

	// 再生中のBGM.
	private static BGM sCurrentBGM;

	// BGMサウンド.
	private static Sound sCurrentBGMSound;

	// 初期化.
	protected override void Initialize()
	{
		sIsBGM = true;
		sIsSE = true;
		sVolumeBGM = 1.0f;
		sVolumeSE = 1.0f;
		sBGMs = new GameObject().transform;
		sSEs = new GameObject().transform;
		sCurrentBGM = BGM.NONE;
		sCurrentBGMSound = null;

		sBGMs.name = "BGM";
		sSEs.name = "SE";
		sBGMs.parent = transform;
		sSEs.parent = transform;
	}

	// BGMを再生するか確認.
	public static bool IsBGM()
	{
		return sIsBGM;
	}

	// BGMを再生するか設定.
	public static void SetIsBGM(bool iIs)
	{
		sIsBGM = iIs;
		UpdateMasterVolumeBGM();
	}

	// SEを再生するか確認.
	public static bool IsSE()
	{
		return sIsSE;
	}

	// SEを再生するか設定.
	public static void SetIsSE(bool iIs)
	{
		sIsSE = iIs;
		UpdateMasterVolumeSE();
	}

	// BGMのボリューム設定を取得.
	public static float GetVolumeBGM()
	{
		return sVolumeBGM;
	}

	// BGMのボリューム設定.
	public static void SetVolumeBGM(float iVolume)
	{
		sVolumeBGM = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		UpdateMasterVolumeBGM();
	}

	// SEのボリューム設定を取得.
	public static float GetVolumeSE()
	{
		return sVolumeSE;
	}

	// SE再生ボリューム設定.
	public static void SetVolumeSE(float iVolume)
	{
		sVolumeSE = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		UpdateMasterVolumeSE();
	}

	// BGMのマスターボリューム取得.
	public static float GetMasterVolumeBGM()
	{
		return sIsBGM ? sVolumeBGM : 0.0f;
	}

	// SEのマスターボリューム取得.
	public static float GetMasterVolumeSE()
	{
		return sIsSE ? sVolumeSE : 0.0f;
	}

	// 現在のBGMを取得.
	public static BGM GetCurrentBGM()
	{
		return sCurrentBGM;
	}

	// BGMを再生中か確認.
	public static bool IsPlayingBGM()
	{
		// Counts child objects rather than checking sCurrentBGM, so a BGM still fading out after
		// Stop reports true until its object is removed.
		return sBGMs.childCount > 0;
	}

	// BGM再生.
	public static void Play(BGM iBGM)
	{
		Play(iBGM, 0.0f);
	}
	
	// BGM再生.
	// iSeconds フェードイン秒数.
	public static void Play(BGM iBGM, float iSeconds)
	{
		// すでに再生中
		if (iBGM == sCurrentBGM) {
			// Requesting the current BGM again leaves it playing without restarting or refading.
			return;
		}

		// 全BGM停止.
		Stop();

		// BGMを再生.
		sCurrentBGMSound = Load(sBGMs, GetResourcePath(iBGM));
		// If the resource is missing, the old BGM has already been stopped and sCurrentBGM stays
		// NONE.
		if (sCurrentBGMSound == null) {
			return;
		}
		// マスターボリューム調整.
		sCurrentBGMSound.SetMasterVolume(GetMasterVolumeBGM());
		// 再生.
		sCurrentBGMSound.Play(1.0f, iSeconds);

		// 再生中のBGM更新.
		sCurrentBGM = iBGM;
	}

	// BGM停止.
	public static void Stop()
	{
		Stop(0.0f);
	}
	
	// BGM停止.
	// iSeconds フェードアウト秒数.
	public static void Stop(float iSeconds)
	{
		// BGM停止.
		if (sCurrentBGMSound != null) {
			sCurrentBGMSound.Stop(iSeconds);
			sCurrentBGMSound.Destroy(iSeconds);
			// The stopped sound stays under sBGMs until it is removed, so volume changes still
			// reach it while it fades.
			sCurrentBGMSound = null;
		}

		// 再生中のBGM更新.
		sCurrentBGM = BGM.NONE;
	}
	
	// 現在のBGMをフェードアウトしつつ、次のBGMをフェードインで再生.
	public static void CrossFade(BGM iBGM, float iSeconds)
	{
		// すでに再生中
		if (iBGM == sCurrentBGM) {
			return;
		}

		// The old track fades out and is removed over iSeconds while Play fades the new one in
		// over the same span.
		Stop(iSeconds);
		Play(iBGM, iSeconds);
	}

	// SE再生.
	public static void Play(SE iSE)
	{
		var lSound = PlayGetSound(iSE);
		if (lSound == null) {
			return;
		}
		// Removal is scheduled at the clip length; Sound.Update also removes a non-looping sound
		// when playback ends, whichever comes first.
		lSound.Destroy(lSound.GetLength());
	}

	// SE再生.
	public static Sound PlayGetSound(SE iSE)
	{
		// SEを再生.
		var lSound = Load(sSEs, GetResourcePath(iSE));
		if (lSound == null) {
			return null;
		}
		// マスターボリューム調整.
		lSound.SetMasterVolume(GetMasterVolumeSE());
		// 再生.
		lSound.Play();
		return lSound;
	}

	// BGMのマスターボリュームを更新.
	private static void UpdateMasterVolumeBGM()
	{
		UpdateMasterVolume(sBGMs, GetMasterVolumeBGM());
	}

	// SEのマスターボリュームを更新.
	private static void UpdateMasterVolumeSE()
	{
		UpdateMasterVolume(sSEs, GetMasterVolumeSE());
	}
	
	// サウンドのマスターボリュームを更新.
	private static void UpdateMasterVolume(Transform iSounds, float iVolume)
	{
		// Applies to every Sound below the holder, including fading-out BGMs and SEs returned by
		// PlayGetSound.
		var lSounds = iSounds.GetComponentsInChildren<Sound>();
		foreach (var lSound in lSounds) {
			lSound.SetMasterVolume(iVolume);
		}
	}

	// サウンドを読み込み.
	// 通常非推奨、SoundManager以外で使用しない.
	private static Sound Load(Transform iParent, string iResourcePath)
	{
		Transform lResource = GetResource<Transform>(iResourcePath);
		if (lResource == null) {
			return null;
		}

		var lTransform = (Transform)Instantiate(lResource);
		lTransform.parent = iParent;
		lResource = null;

		// サウンドコンポーネント取得.
		var lSound = lTransform.GetComponent<Sound>();
		if (lSound == null) {
			// Prefabs without a Sound get one added here, so every loaded resource can be driven
			// the same way.
			lSound = lTransform.gameObject.AddComponent<Sound>();
		}
		return lSound;
	}
	
	// リソース読み込み.
	private static T_TYPE GetResource<T_TYPE>(string iResourcePath) where T_TYPE : Component
	{
		return (T_TYPE)Resources.Load(iResourcePath, typeof(T_TYPE));
	}

	// リソースパス取得.
	private static string GetResourcePath(BGM iBGM)
	{
		return string.Format(RESOURCE_PATH_FORMAT_BGM, (int)iBGM);
	}

	// リソースパス取得.
	private static string GetResourcePath(SE iSE)
	{
		return string.Format(RESOURCE_PATH_FORMAT_SE, (int)iSE);
	}
}
