// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity 4): no device; the player and the tests feed
// touches, the mouse and keys through StandIn (Tap, Drag, Key), one queued entry per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal sealed class FrameInput
        {
            internal TouchPhase? touch;
            internal Vector2 pos;
            internal bool mouseDown, mouseUp;
            internal KeyCode key;
        }

        static readonly Queue<FrameInput> queue = new Queue<FrameInput>();
        static Touch[] current = new Touch[0];
        static Vector2 lastTouch;
        static bool mouseHeld, mouseDown, mouseUp;
        static KeyCode keyDown;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool multiTouchEnabled { get; set; }

        /// <summary>
        /// Only button 0 is tracked; the right and middle buttons, which Unity reports, are always
        /// false here.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }
        /// <summary>
        /// True only on the frame the key was queued, since no key is ever held; Unity stays true
        /// for as long as the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        /// <summary>
        /// Always false; Unity gives true on the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyUp(string name) { return false; }
        public static bool anyKeyDown { get { return keyDown != KeyCode.None || mouseDown; } }
        public static bool anyKey { get { return keyDown != KeyCode.None || mouseHeld; } }
        /// <summary>
        /// Always 0; Unity returns the configured axis value.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        static KeyCode Parse(string name)
        {
            if (name == "escape") return KeyCode.Escape;
            return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        internal static void Queue(FrameInput f) { queue.Enqueue(f); }

        // Called once at the start of each frame: the next queued entry becomes this frame's input.
        internal static void NextFrame()
        {
            mouseDown = mouseUp = false;
            keyDown = KeyCode.None;
            current = new Touch[0];
            if (queue.Count == 0) return;
            FrameInput f = queue.Dequeue();
            keyDown = f.key;
            if (f.touch == null) return;
            TouchPhase phase = f.touch.Value;
            Vector2 delta = phase == TouchPhase.Began ? new Vector2(0f, 0f) : new Vector2(f.pos.x - lastTouch.x, f.pos.y - lastTouch.y);
            lastTouch = f.pos;
            current = new[] { new Touch { fingerId = 0, position = f.pos, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } };
            mousePosition = new Vector3(f.pos.x, f.pos.y, 0f);
            if (f.mouseDown) { mouseDown = true; mouseHeld = true; }
            if (f.mouseUp) { mouseUp = true; mouseHeld = false; }
        }
    }
}
