// Stand-in for UnityEngine's Time, Input, Touch, KeyCode, Screen and TouchScreenKeyboard (engine not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _t, _dt, _rt, _scale = 1f;
        internal static int _frame;
        public static float time => _t;
        public static float deltaTime => _dt;
        public static float realtimeSinceStartup => _rt;
        public static float timeScale { get => _scale; set => _scale = value; }
        public static int frameCount => _frame;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly List<Touch> _touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        internal static string _str = "";
        internal static Vector3 _mouse;

        public static string inputString => _str;
        public static Vector3 mousePosition => _mouse;
        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
        public static Touch[] touches => _touches.ToArray();

        internal static void Apply((TouchPhase phase, Vector2 pos) e)
        {
            // Only finger 0 is tracked, so there is never more than one touch; Unity lists each
            // finger separately.
            int i = _touches.FindIndex(t => t.fingerId == 0);
            var t = i >= 0 && e.phase != TouchPhase.Began ? _touches[i] : new Touch { position = e.pos };
            t.position = e.pos;
            t.phase = e.phase;
            if (i >= 0) _touches[i] = t; else _touches.Add(t);
            _mouse = new Vector3(e.pos.x, e.pos.y, 0f);
        }

        internal static void EndFrame()
        {
            _keys.Clear();
            _str = "";
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                var t = _touches[i];
                t.phase = TouchPhase.Stationary;
                _touches[i] = t;
            }
        }

        internal static void Clear() { _touches.Clear(); _keys.Clear(); _str = ""; _mouse = default; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
        /// <summary>
        /// The size changes at once and fullscreen is ignored; Unity applies the change after the
        /// current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard _open;
        bool _pending;

        public string text { get; set; }
        public bool done { get; private set; }

        public static TouchScreenKeyboard Open(string text) => _open = new TouchScreenKeyboard { text = text ?? "" };

        // Typed text reaches the open keyboard before the frame's GUI events; it reports done from the second one on.
        internal static void Feed(string typed)
        {
            var k = _open;
            if (k == null || typed == null) return;
            foreach (char c in typed)
                k.text = c == '\b' ? (k.text.Length > 0 ? k.text.Substring(0, k.text.Length - 1) : "") : k.text + c;
            k._pending = true;
        }

        internal static void Done()
        {
            if (_open == null || !_open._pending) return;
            _open.done = true;
            _open = null;
        }
    }
}
