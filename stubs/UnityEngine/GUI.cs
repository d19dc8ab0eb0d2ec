// Stand-in for the Unity engine's immediate GUI (GUI, GUILayout). Nothing is drawn: each Label and
// Button adds its text and rectangle (GUI space, y from the top) to EngineHost.GuiItems, and a
// Button is pressed in the frame the pointer goes down inside it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public string tooltip;
    }

    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();
        internal static Vector2 offset;

        public static GUISkin skin;

        public static void BeginGroup(Rect position)
        {
            groups.Push(offset);
            offset = new Vector2(offset.x + position.x, offset.y + position.y);
        }

        public static void EndGroup()
        {
            offset = groups.Pop();
        }

        public static void Label(Rect position, GUIContent content)
        {
            add(position, content.text);
        }

        public static bool Button(Rect position, string text)
        {
            Rect onScreen = add(position, text);
            Vector2 pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            return Input.GetMouseButtonDown(0) && onScreen.Contains(pointer);
        }

        private static Rect add(Rect position, string text)
        {
            Rect onScreen = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
            EngineHost.GuiItems.Add(new KeyValuePair<string, Rect>(text, onScreen));
            return onScreen;
        }
    }

    /// <summary>
    /// Places each item on its own row, one under another, inside the current area.
    /// </summary>
    public static class GUILayout
    {
        private const float rowHeight = 30f;
        private static Rect area;
        private static float nextRow;

        public static void BeginArea(Rect screenRect)
        {
            area = screenRect;
            nextRow = 0;
            GUI.BeginGroup(screenRect);
        }

        public static void EndArea()
        {
            GUI.EndGroup();
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            nextRow = -scrollPosition.y;
            return scrollPosition;
        }

        /// <summary>
        /// Nothing is ended or clipped here, unlike Unity's scroll view, which clips its content to
        /// the view.
        /// </summary>
        public static void EndScrollView()
        {
        }

        /// <summary>
        /// Width and Height ignore their argument and return an empty option, so no size is
        /// applied; in Unity these options size the layout element.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static void Space(float pixels)
        {
            nextRow += pixels;
        }

        public static void Label(string text)
        {
            GUI.Label(row(), new GUIContent { text = text });
        }

        public static void Label(Texture image)
        {
            GUI.Label(row(), new GUIContent { text = image ? image.name : string.Empty });
        }

        public static bool Button(string text)
        {
            return GUI.Button(row(), text);
        }

        private static Rect row()
        {
            Rect r = new Rect(0, nextRow, area.width, rowHeight);
            nextRow += rowHeight;
            return r;
        }
    }
}
