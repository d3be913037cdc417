// Stand-in for the Unity engine: the cursor, the screen and the graphics device the game asks about.
namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType
	{
		Direct3D11 = 2,
		Null = 4,
		OpenGLES2 = 8,
		OpenGLES3 = 11,
		Metal = 16,
		OpenGLCore = 17,
		Direct3D12 = 18,
		Vulkan = 21
	}
}

namespace UnityEngine
{
	public enum CursorMode
	{
		Auto,
		ForceSoftware
	}

	public static class Cursor
	{
		/// <summary>The custom cursor texture, or null for the system's default cursor.</summary>
		internal static Texture2D current;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			current = texture;
		}
	}

	public static class Screen
	{
		internal const int DefaultWidth = 1366;
		internal const int DefaultHeight = 768;

		public static int width { get; private set; } = DefaultWidth;

		public static int height { get; private set; } = DefaultHeight;

		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			width = DefaultWidth;
			height = DefaultHeight;
			fullScreen = false;
		}
	}

	/// <summary>An OpenGL device with shader model 5.0, so not Direct3D.</summary>
	public static class SystemInfo
	{
		public static Rendering.GraphicsDeviceType graphicsDeviceType
		{
			get { return Rendering.GraphicsDeviceType.OpenGLCore; }
		}

		public static int graphicsShaderLevel
		{
			get { return 50; }
		}
	}
}
