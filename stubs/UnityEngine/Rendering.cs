// Stands in for the engine's rendering pieces, as plain state (nothing is drawn): Renderer,
// MeshRenderer, MeshFilter, Mesh, Material, Shader, RenderTexture, RenderSettings and
// QualitySettings.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		Material mInstance;

		// The renderer's own copy of its material, made on first use (a blank one if it has none).
		public Material material
		{
			get
			{
				if (mInstance == null || sharedMaterial != mInstance)
				{
					mInstance = sharedMaterial != null ? (Material)Instantiate(sharedMaterial) : new Material();
					sharedMaterial = mInstance;
				}
				return mInstance;
			}
			set { sharedMaterial = mInstance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class RenderTexture : Object
	{
	}

	public class Shader : Object
	{
		static readonly HashSet<string> sKeywords = new HashSet<string>();

		public static int globalMaximumLOD = int.MaxValue;

		public static void EnableKeyword(string keyword) { sKeywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { sKeywords.Remove(keyword); }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class QualitySettings
	{
		// The phone's quality level (of 0..5).
		public static int GetQualityLevel() { return 2; }
	}
}
