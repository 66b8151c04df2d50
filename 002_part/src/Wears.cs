/*
 * Keeps the wear list imported from XML and an ID map built from it in Initialize, which GetWear
 * relies on. Names, descriptions and resource paths all come from a wear ID formatted to three
 * digits.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wears : EL_XMLImportSingleton<Wears>
{
    /// <summary>
    /// {0:000} pads the ID, so ID 7 gives the key Wear_Name_007 and the path Wears/Wear_007.
    /// </summary>
    private const string NAME_FORMAT = "Wear_Name_{0:000}";
    private const string DESCRIPTION_FORMAT = "Wear_Description_{0:000}";
    private const string RESOURCE_PATH_FORMAT = "Wears/Wear_{0:000}";

    public Wear[] List;
    private EL_IDMap<int, Wear> mWearMap;

    public Wear[] GetWears()
    {
        return List;
    }

    public Wear GetWear(int iWearID)
    {
        // Returns null for an unknown ID.
        return (mWearMap.ContainsKey(iWearID)) ? mWearMap[iWearID] : null;
    }

    public static string GetName(int iID)
    {
        return GameStrings.GetString(string.Format(NAME_FORMAT, iID));
    }

    public static string GetDescription(int iID)
    {
        return GameStrings.GetString(string.Format(DESCRIPTION_FORMAT, iID));
    }

    public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : Object
    {
        return Resources.Load(GetResourcePath(iID), typeof(T_TYPE)) as T_TYPE;
    }

    public static string GetResourcePath(int iID)
    {
        return string.Format(RESOURCE_PATH_FORMAT, iID);
    }

    protected override void Initialize()
    {
        mWearMap = new EL_IDMap<int, Wear>(List, 0);
    }
}
