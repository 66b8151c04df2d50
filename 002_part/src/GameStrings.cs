using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム内で使用する文字列一個分.
/// </summary>
[System.Serializable]
public class GameString : Localize.String, EL_IDMapValue<string>
{
    public string ID = null;
    
    
    /// <summary>
    /// 一意のIDの取得.
    /// </summary>
    /// <returns></returns>
    public string GetID(){  return ID; }
}


/// <summary>
/// ゲーム文字列.
/// UIのメニューから使用したりする.
/// </summary>
public class GameStrings : XMLImportSingleton<GameStrings>
{
    #region インスペクタで設定した情報.

    /// <summary>
    /// 文字列リスト.
    /// </summary>
    public GameString[] List;

    #endregion

    #region static public 変数.

    /// <summary>
    /// 文字列のIDマップ.
    /// </summary>
    private static EL_IDMap<string, GameString> sGameStringMap = null;

    #region public 関数.

    /// <summary>
    /// 文字列を取得.
    /// </summary>
    /// <param name="iID">文字列のID.</param>
    /// <returns></returns>
    public static string GetString(string iID)
    {
        return GetGameString(iID);
    }
    /// <summary>
    /// 文字列にパラメータを差し込んで取得.
    /// </summary>
    /// <param name="iID">文字列のID.</param>
    /// <param name="iParams">文字列を構築するためのパラメータ.</param>
    /// <returns></returns>
    public static string GetString(string iID, params object[] iParams)
    {
        return string.Format(GetString(iID), iParams);
    }
    /// <summary>
    /// 文字列配列を取得.
    /// </summary>
    /// <returns></returns>
    public static GameString[] GetGameStrings()
    {
        return sGameStrings;
    }
    /// <summary>
    /// 文字列を取得.
    /// </summary>
    /// <param name="iID">文字列のID.</param>
    /// <returns></returns>
    public static GameString GetGameString(string iID)
    {
        return (sGameStringMap.ContainsKey(iID))? sGameStringMap[iID] : null;
    }

    #endregion
    private static GameString[] sGameStrings = null;

    #endregion
    #region protected 関数.

    protected override void Initialize()
    {
        //配列に追加、辞書に追加.
        sGameStrings = List;
        sGameStringMap = new EL_IDMap<string, GameString>(List, null);
    }

    #endregion
}
