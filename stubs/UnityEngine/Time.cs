// Stand-in for the Unity engine: Time, game time in fixed frames of 0.02 s (nothing waits in real time).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 0.02f;
        internal static int frame;

        public static float time { get { return (float)(frame * 0.02); } }
        public static float deltaTime { get { return FrameLength; } }
    }
}
