// Stand-in for the rest of the Unity engine that the game calls: attributes, ScriptableObject,
// Sprite, audio, particles, renderers, Debug, PlayerPrefs (kept in a file), Application, Input,
// Screen, ScreenCapture (writes a blank placeholder file), TextEditor and the clipboard. Plain.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The type is ignored here; Unity's AddComponent also adds the required component, this stub
    /// does not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class MeshRenderer : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in the file playerprefs.txt in the working folder; Save writes it.</summary>
    public static class PlayerPrefs
    {
        private const string Path = "playerprefs.txt";
        private static Dictionary<string, int> _values;

        private static Dictionary<string, int> Values => _values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
    }

    public enum SystemLanguage
    {
        English, Russian, Korean, Japanese, Unknown
    }

    public static class Application
    {
        /// <summary>Comes from the machine's culture.</summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "en" => SystemLanguage.English,
            "ru" => SystemLanguage.Russian,
            "ko" => SystemLanguage.Korean,
            "ja" => SystemLanguage.Japanese,
            _ => SystemLanguage.Unknown,
        };
    }

    public enum KeyCode
    {
        None, Space
    }

    public static class Input
    {
        /// <summary>True in the frame the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => PlayerLoop.keysDown.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// superSize is ignored in this stub; Unity scales the capture by it.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(filename)));
            File.WriteAllBytes(filename, new byte[0]);
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer;
    }

    public class TextEditor
    {
        public string text;
        private string _selected;

        public void SelectAll() => _selected = text;
        public void Copy() => GUIUtility.systemCopyBuffer = _selected;
    }
}
