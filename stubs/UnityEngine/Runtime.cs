// A plain stand-in for Unity's time, input, levels, log and immediate-mode GUI, written for this project: not Unity.
// Nothing is drawn: each frame's draws, buttons and labels are kept in Engine.Drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime { get { return Engine.Step; } }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    // Fed by the host frame by frame: keys and buttons are down for one frame, axes stay as set
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector2? click;

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool anyKeyDown { get { return keys.Count > 0 || buttons.Count > 0 || click != null; } }

        internal static void Clear()
        {
            keys.Clear();
            buttons.Clear();
            click = null;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static bool isEditor { get { return false; } }

        // The level loads at the end of the frame
        public static void LoadLevel(int index) { Engine.RequestLevel(index); }

        // The share of the level streamed by the engine clock, in the seconds the host set for it;
        // a level with none set is all there, as in a standalone player
        public static float GetStreamProgressForLevel(int levelIndex)
        {
            return Engine.StreamSeconds.TryGetValue(levelIndex, out float seconds) ? Mathf.Min(1f, Time.time / seconds) : 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Keep(message); }
        public static void LogError(object message) { Keep("Error: " + message); }
        public static void Break() { }

        static void Keep(object message)
        {
            Engine.Logs.Add("" + message);
            Console.WriteLine(message);
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture2D image)
        {
            Draw("texture", position, image == null ? "(none)" : image.name);
        }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, Texture2D image, GUIStyle style)
        {
            return Button(position, image == null ? "" : image.name, style);
        }

        // A click in the rect makes the first button that holds it return true in that frame
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw("button", position, text);
            if (Input.click == null || !position.Contains(Input.click.Value))
                return false;
            Input.click = null;
            return true;
        }

        public static void Label(Rect position, string text) { Draw("label", position, text); }

        public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("label", position, content.text); }

        static void Draw(string kind, Rect rect, string text)
        {
            Engine.Drawn.Add(new Drawn { Kind = kind, Rect = rect, Text = text });
        }
    }

    public class GUIStyle
    {
        // A fixed-width font: 8 pixels a character, 16 a line
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = ("" + content.text).Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Math.Max(longest, line.Length);
            return new Vector2(8 * longest, 16 * lines.Length);
        }
    }

    public class GUIContent
    {
        public string text;
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
