// Stands in for the engine's UnityEngine.Camera (and TransparencySortMode): the view from its
// transform onto the whole Screen, perspective (vertical fieldOfView) or orthographic
// (orthographicSize = half the view height in world units). Nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TransparencySortMode
	{
		Orthographic
	}

	public class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;

		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public TransparencySortMode transparencySortMode;

		// Half the view height at distance 1 (perspective) or in world units (orthographic).
		float HalfHeight
		{
			get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		}

		// The ray from the near plane through a screen pixel (z is ignored).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float unit = HalfHeight / (Screen.height * 0.5f);
			Vector3 view = new Vector3((position.x - Screen.width * 0.5f) * unit, (position.y - Screen.height * 0.5f) * unit, 1f);
			Quaternion rotation = transform.rotation;
			if (orthographic)
			{
				view.z = NearClipPlane;
				return new Ray(transform.position + rotation * view, rotation * Vector3.forward);
			}
			return new Ray(transform.position + rotation * (view * NearClipPlane), rotation * view);
		}

		// The pixel a world point shows at; z is its distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height * 0.5f / (orthographic ? HalfHeight : HalfHeight * view.z);
			return new Vector3(view.x * scale + Screen.width * 0.5f, view.y * scale + Screen.height * 0.5f, view.z);
		}
	}
}
