// Stand-in for the Unity engine's Input: keys and mouse buttons set by the host, with Down/Up edges for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        // Host: press or release a key; the Down/Up edge shows in the next Step.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key)) s_PendingDown.Add(key);
            if (!down && s_Held.Remove(key)) s_PendingUp.Add(key);
        }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

        internal static void BeginFrame()
        {
            s_Down = new HashSet<KeyCode>(s_PendingDown); s_Up = new HashSet<KeyCode>(s_PendingUp);
            s_PendingDown.Clear(); s_PendingUp.Clear();
        }
        internal static void Reset()
        {
            s_Held.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear(); s_Down.Clear(); s_Up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
