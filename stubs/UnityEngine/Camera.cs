// Stand-in for the Unity engine: an orthographic camera, one world unit per screen pixel on a 1366 x 768 screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal const float ScreenWidth = 1366f;
		internal const float ScreenHeight = 768f;
		private const float NearClipPlane = 0.3f;

		/// <summary>The enabled Camera on the first active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) {
						return camera;
					}
				}
				return null;
			}
		}

		public float aspect { get; set; } = ScreenWidth / ScreenHeight;

		/// <summary>Screen pixels (origin bottom left) to world; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 camera = transform.position;
			return new Vector3(camera.x + position.x - ScreenWidth / 2, camera.y + position.y - ScreenHeight / 2, camera.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 camera = transform.position;
			return new Vector3(position.x - camera.x + ScreenWidth / 2, position.y - camera.y + ScreenHeight / 2, position.z - camera.z);
		}

		/// <summary>A ray from the near plane at the screen point, looking along the camera's forward axis (+z).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane));
			return new Ray(origin, new Vector3(0, 0, 1));
		}
	}
}
