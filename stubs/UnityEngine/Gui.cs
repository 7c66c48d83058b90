// Stand-in for the engine's immediate-mode GUI (what OnGUI draws is recorded for the host's `show`;
// GUI.Button answers true once for the label the host's `gui` clicked), the on-screen keyboard and
// the Java bridge through which the ad plug-in is reached (each call printed as `ads: ...`).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GUIStyleState { public Color textColor = Color.black; }

    public sealed class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public float fixedHeight, fixedWidth;
        public int fontSize;
        public bool wordWrap;
    }

    public static class GUI
    {
        static readonly List<string> drawing = new List<string>();
        /// <summary>What OnGUI drew in the last frame: "label: ...", "text: ...", "button: ...".</summary>
        public static IReadOnlyList<string> LastFrame { get; private set; } = new List<string>();
        static string click;

        /// <summary>Clicks the button with this label the next time OnGUI draws it.</summary>
        public static void Click(string label) => click = label;
        internal static void Reset() { drawing.Clear(); LastFrame = new List<string>(); click = null; }
        internal static void BeginFrame() => drawing.Clear();
        internal static void EndFrame() => LastFrame = drawing.ToList();

        public static void Label(Rect position, string text) => drawing.Add("label: " + text);
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
        public static string TextArea(Rect position, string text) { drawing.Add("text: " + text); return text; }
        public static bool Button(Rect position, string text)
        {
            drawing.Add("button: " + text);
            if (click != text) return false;
            click = null;
            return true;
        }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public sealed class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;
        public string text;
        public bool active = true, done;
        TouchScreenKeyboard(string text) { this.text = text; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true,
            bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "") => last = new TouchScreenKeyboard(text);
        /// <summary>Types into the keyboard opened last (the host's `type`); false when none is open.</summary>
        public static bool Type(string text)
        {
            if (last == null || !last.active) return false;
            last.text = text;
            return true;
        }
    }

    public class AndroidJavaClass : IDisposable
    {
        internal static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) =>
            Engine.Print("ads: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public void SetStatic<T>(string fieldName, T value)
        {
            Engine.Print("ads: " + className + "." + fieldName + " = " + value);
            statics[className + "." + fieldName] = value;
        }
        public T GetStatic<T>(string fieldName) =>
            statics.TryGetValue(className + "." + fieldName, out object v) ? (T)Convert.ChangeType(v, typeof(T)) : default;
        public void Dispose() { }
    }
}
