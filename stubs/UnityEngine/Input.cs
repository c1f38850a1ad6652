// Stand-in for UnityEngine's touch and mouse input (Input, Touch): no devices, the host
// program sets Input.touches and Input.mousePosition to press fingers and move the pointer.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static Touch[] current = new Touch[0];

        // Set by the host; null means no fingers down.
        public static Touch[] touches
        {
            get => current;
            set => current = value ?? new Touch[0];
        }

        public static int touchCount => current.Length;

        public static Vector3 mousePosition { get; set; }
    }
}
