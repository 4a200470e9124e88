// Stand-in for the game engine's immediate-mode GUI (UnityEngine.GUI, GUILayout, skins, styles and
// textures). Nothing is rendered: each call of a pass is recorded as one line of text, and a button
// returns true once after the host clicks its text.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    // A blank placeholder of the given size.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum ScaleMode { StretchToFill, ScaleToFit }

    public class GUIContent
    {
        public string text = "";
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public string name = "";
        // A plain estimate: 20 px a line of about 8 px a character.
        public float CalcHeight(GUIContent content, float width)
        {
            int perLine = System.Math.Max(1, (int)(width / 8));
            return 20 * (1 + content.text.Length / perLine);
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUIStyle button = new GUIStyle { name = "button" };
    }

    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        static GUISkin current = new GUISkin();
        public static GUISkin skin { get { return current; } set { current = value ?? new GUISkin(); } }
        public static Color color = Color.white;
        public static int depth;

        internal static void Record(string kind, string text, Rect? rect)
        {
            Host.guiLines.Add(kind + " " + text + (rect.HasValue ? " " + rect.Value : "") + (color.a < 1 ? " a=" + color.a.ToString("0.00") : ""));
        }
        internal static bool Clicked(string text)
        {
            // The first Button call with the clicked text returns true, and that call comes in the
            // frame's first (layout) pass; Unity returns true only while it handles the mouse-up
            // event.
            return Host.pendingClicks.Remove(text);
        }

        public static void Box(Rect position, string text) { Record("Box", text, position); }
        public static bool Button(Rect position, string text) { Record("Button", text, position); return Clicked(text); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", content.text, position); }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", image ? image.name : "null", position); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
        /// <summary>
        /// Groups neither clip nor offset here, so rects inside a group are recorded as given;
        /// Unity places them relative to the group.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Record("Button", content.text + (style != GUI.skin.button ? " (" + style.name + ")" : ""), null);
            return GUI.Clicked(content.text);
        }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", text, null); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", text, null); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", content.text, null); }
    }
}
