/*
 * Holds the help data. Each Help has an integer ID, a localized name and a sequence of localized
 * pages. Helps exposes the inspector-assigned List through static accessors. Initialize copies the
 * list into a static field and builds an ID map from it, so the static accessors can only be used
 * after it has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ヘルプマスター.
/// </summary>
[System.Serializable]
public class Help : EL_IDMapValue<int>
{
    #region インスペクタで設定した変数.

    //共用.
    public int ID = 0;
    public Localize.String Name = null;

    /// <summary>
    /// ページ.
    /// </summary>
    [System.Serializable]
    public class Page
    {
        public Localize.String Description = null;
    }
    /// <summary>
    /// Each page holds one localized description; a help's pages are kept in array order.
    /// </summary>
    public Page[] Pages = null;

    #endregion

    #region public 関数.

    /// <summary>
    /// IDマップとして一意の値を取得する.
    /// </summary>
    /// <returns></returns>
    public int GetID()
    {
        // Used as the key when the ID map is built in Helps.Initialize.
        return ID;
    }

    #endregion
}






/// <summary>
/// ヘルプ一覧.
/// </summary>
public class Helps : EL_XMLImportSingleton<Helps>
{
    #region インスペクタで設定した変数.

    /// <summary>
    /// ヘルプ情報.
    /// </summary>
	public Help[] List = null;

    #endregion

    #region public 関数.

    /// <summary>
    /// ヘルプの尾配列取得.
    /// </summary>
    /// <returns></returns>
    public static Help[] GetHelps()
    {
        return sHelps;
    }
    /// <summary>
    /// ヘルプ情報の取得.
    /// </summary>
    /// <param name="iHelpID"></param>
    /// <returns></returns>
    public static Help GetHelp(int iHelpID)
    {
        // Returns null for an ID that isn't in the map.
        return (sHelpMap.ContainsKey(iHelpID))? sHelpMap[iHelpID] : null;
    }

    #endregion

    #region private 関数.

    private static EL_IDMap<int, Help>  sHelpMap= null;     //ヘルプ情報のマップ.

    #endregion

    #region static private 変数.
    private static Help[] sHelps = null;
    #endregion

    #region protected 関数.

    /// <summary>
    /// 起動時に実行しているスクリプトの初期化.
    /// </summary>
    protected override void Initialize()
    {
        // The static array refers to the inspector List, so GetHelps hands back that same array.
        sHelps = List;
        sHelpMap = new EL_IDMap<int, Help>(List, 0);
    }

    #endregion
}
