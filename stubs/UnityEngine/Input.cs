// A stand-in for the Unity engine, not Unity itself: the input device, which the host presses
// between frames, and the camera that maps the screen to the world.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> heldLastFrame = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The pointer in pixels; the host moves it.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown => held.Any(name => !heldLastFrame.Contains(name));

        public static bool GetButtonDown(string buttonName) => Down(buttonName);

        public static bool GetMouseButtonDown(int button) => Down(MouseButton(button));

        public static bool GetMouseButtonUp(int button) => !held.Contains(MouseButton(button)) && heldLastFrame.Contains(MouseButton(button));

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        /// <summary>Host side: holds or releases a key or named button (a press counts as Down on the next frame only).</summary>
        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld) held.Add(name);
            else held.Remove(name);
        }

        public static void SetMouseButton(int button, bool isHeld) => SetButton(MouseButton(button), isHeld);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        static string MouseButton(int button) => "mouse " + button;

        static bool Down(string name) => held.Contains(name) && !heldLastFrame.Contains(name);

        internal static void EndFrame() => heldLastFrame = new HashSet<string>(held);

        internal static void Clear()
        {
            held.Clear();
            heldLastFrame.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// An orthographic camera over a 1280 x 640 pixel screen (1/64 unit a pixel at the default size): the screen's centre is the camera's
    /// position, and its height spans twice orthographicSize world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth => 1280;
        public int pixelHeight => 640;

        /// <summary>The first enabled, active camera tagged "MainCamera".</summary>
        public static Camera main =>
            PlayerLoop.components.OfType<Camera>().FirstOrDefault(camera => camera.isActiveAndEnabled && camera.CompareTag("MainCamera"));

        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(
            transform.position.x + (position.x - pixelWidth / 2f) * UnitsPerPixel,
            transform.position.y + (position.y - pixelHeight / 2f) * UnitsPerPixel,
            transform.position.z + position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(
            (position.x - transform.position.x) / UnitsPerPixel + pixelWidth / 2f,
            (position.y - transform.position.y) / UnitsPerPixel + pixelHeight / 2f,
            position.z - transform.position.z);
    }
}
