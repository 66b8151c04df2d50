// Stands in for the game engine's Resources: loads from the game's Resources folder
// (EngineLoop.ResourcesRoot). path.prefab gives a prefab (see PrefabLoader), path.xml or path.txt
// a TextAsset; art with no file (clips, materials, textures, meshes...) is a blank placeholder
// named after the path; anything else is null. Loaded assets are kept per path and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> sAssets = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string file = Path.Combine(EngineLoop.ResourcesRoot, path);
			if (File.Exists(file + ".prefab"))
			{
				GameObject prefab = PrefabLoader.Get(path, file + ".prefab");
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
			}

			Object asset;
			if (sAssets.TryGetValue((path, type), out asset)) return asset;
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && (File.Exists(file + ".xml") || File.Exists(file + ".txt")))
			{
				asset = new TextAsset(File.ReadAllText(File.Exists(file + ".xml") ? file + ".xml" : file + ".txt"));
			}
			else if (IsArt(type))
			{
				asset = (Object)Activator.CreateInstance(type, true);
			}
			else return null;
			asset.name = name;
			sAssets[(path, type)] = asset;
			return asset;
		}

		// An asset type other than objects, components and text, that can be made blank.
		static bool IsArt(Type type)
		{
			return typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !type.IsAbstract
				&& type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type) && type != typeof(TextAsset)
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// The next Load of that path makes it anew.
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<(string, Type), Object> pair in new List<KeyValuePair<(string, Type), Object>>(sAssets))
			{
				if ((object)pair.Value == assetToUnload) sAssets.Remove(pair.Key);
			}
		}

		// Nothing to free here; the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
