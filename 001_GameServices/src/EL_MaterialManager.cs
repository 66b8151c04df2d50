/*
 * Shares materials loaded from Resources under "Materials/" among all callers through a static map
 * keyed by path, counting references per path. Two Loads of "Foo" cost one Resources.Load and
 * leave a count of 2. The first Unload lowers it to 1. The second unloads the asset and removes
 * the entry, and any further Unload of "Foo" is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

/*
	@brief マテリアルを管理するクラス
*/
public class EL_MaterialManager
{
	//! @brief リソースのパスフォーマット
	private const string MATERIAL_RESOURCE_PATH_FORMAT = "Materials/{0}";

	//! @brief マテリアル情報クラス
	private class MaterialInformation
	{
		public string Path;
		public int ReferenceCount;
		public Material Material;
	}
	//-----

	private static Dictionary<string, MaterialInformation> sMaterialMap
		= new Dictionary<string, MaterialInformation>();

	//! @brief マテリアルを取得する
	public static Material Load(string iMaterialPath) //{{{
	{
		MaterialInformation materialInfo = null;
		if (sMaterialMap.ContainsKey(iMaterialPath)) {
			materialInfo = sMaterialMap[iMaterialPath];
		}
		else {
			materialInfo = new MaterialInformation();
			materialInfo.Path = iMaterialPath;
			materialInfo.ReferenceCount = 0;
			// Cached and counted even if no asset was found, in which case Material is null.
			materialInfo.Material = LoadResource(iMaterialPath);

			sMaterialMap.Add(iMaterialPath, materialInfo);
		}

		++materialInfo.ReferenceCount;

		return materialInfo.Material;
	} //}}}
	//! @brief マテリアルを解放する
	public static void Unload(string iMaterialPath) //{{{
	{
		if (!sMaterialMap.ContainsKey(iMaterialPath)) {
			return;
		}

		MaterialInformation materialInfo
			= sMaterialMap[iMaterialPath];

		// Decrements before comparing, so the asset is released when the last holder unloads.
		if (--materialInfo.ReferenceCount <= 0) {
			UnloadResource(materialInfo.Material);
			materialInfo.Material = null;
			sMaterialMap.Remove(iMaterialPath);
		}
	} //}}}

	// リソースの読み書き
	private static Material LoadResource(string iMaterialPath) //{{{
	{
		// "Foo/Bar" becomes the Resources path "Materials/Foo/Bar".
		string materialResourcePath = string.Format(MATERIAL_RESOURCE_PATH_FORMAT, iMaterialPath);
		return (Material)Resources.Load(materialResourcePath, typeof(Material));
	} //}}}
	private static void UnloadResource(Material iResource) //{{{
	{
		Resources.UnloadAsset(iResource);
	} //}}}
	// ----
}
