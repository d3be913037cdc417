// Stand-in for the Unity engine: what the console player resets of the UI, cursor, screen and sound state at the start of a run.
namespace UnityEngine
{
	internal static class LeafSupport
	{
		/// <summary>No focused input field, the default cursor, a 1366 x 768 window, full listener volume.</summary>
		internal static void Reset()
		{
			UI.InputField.focused = null;
			Cursor.current = null;
			Screen.Reset();
			AudioListener.volume = 1f;
		}
	}
}
