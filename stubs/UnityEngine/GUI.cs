// Stand-in for the Unity engine's immediate-mode GUI: controls answer the mouse (GUI space: y from the top of the screen).
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        static Vector2 s_Offset;

        static bool Inside(Rect r)
        {
            Vector3 m = Input.mousePosition;
            return new Rect(r.x + s_Offset.x, r.y + s_Offset.y, r.width, r.height).Contains(new Vector2(m.x, Screen.height - m.y));
        }
        static bool Clicked(Rect r) { return Input.GetMouseButtonUp(0) && Inside(r); }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which renders the text.
        /// </summary>
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return Clicked(position); }
        public static bool Toggle(Rect position, bool value, string text) { return Clicked(position) ? !value : value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (!Input.GetMouseButton(0) || !Inside(position)) return value;
            float t = Mathf.Clamp01((Input.mousePosition.x - s_Offset.x - position.x) / position.width);
            return leftValue + (rightValue - leftValue) * t;
        }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Vector2 old = s_Offset;
            s_Offset = new Vector2(clientRect.x, clientRect.y);
            try { func(id); }
            finally { s_Offset = old; }
            return clientRect;
        }
    }
}
