// A stand-in for the Unity engine, not the engine: Unity can't be had here. It holds only the
// members that src/ calls, plus the few the example needs as the host (GameObject's constructor,
// AddComponent, Transform.SetParent, and Engine, the player loop). Nothing is drawn and no sound
// is played: AudioSource prints one line for each Play and Stop instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Audio { }

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order) { }
    }

    public enum KeyCode { RightArrow, D, LeftArrow, A, UpArrow, W, DownArrow, S }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float width;
        public float height;
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        /// <summary>True only for the key pressed in the frame that Engine.Frame runs.</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    /// <summary>
    /// Kept in a file beside the program, a "key=value" line each, so values last from one run to
    /// the next.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => !File.Exists(path) ? new Dictionary<string, int>()
            : File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        /// <summary>The stand-in has one scene: the one Engine.Load built last.</summary>
        public static int loadedLevel => 0;

        public static void LoadLevel(int index) => Engine.Load(Engine.scene);

        /// <summary>Ends the host's loop, not the process.</summary>
        public static void Quit() => Engine.quit = true;
    }

    public class Object
    {
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Components of active objects only.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>Every object gets a RectTransform, as a UI object does.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object first, then its children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        /// <summary>A direct child by name, or null.</summary>
        public Transform Find(string name) => children.FirstOrDefault(child => child.gameObject.name == name);

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>Set by the host; Unity works it out from anchors and sizes.</summary>
        public Rect rect;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    /// <summary>The speaker's stand-in: prints what the source does. A clip never ends here.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("(sound) " + gameObject.name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("(sound) " + gameObject.name + " stops");
        }
    }

    /// <summary>
    /// The host's side, what Unity's player does: loads a scene and runs frames. Awake, Start and
    /// Update are private in the scripts, so they are called by name, as Unity does.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static Action scene;
        internal static KeyCode? keyDown;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>
        /// Drops every object and builds the scene, then calls Awake on every script of an active
        /// object, Start on each enabled one, and runs a layout pass.
        /// </summary>
        public static void Load(Action build)
        {
            objects.Clear();
            scene = build;
            quit = false;
            build();
            Call("Awake", true);
            Call("Start", false);
            foreach (UI.GridLayoutGroup layout in Object.FindObjectsOfType<UI.GridLayoutGroup>())
            {
                layout.CalculateLayoutInputHorizontal();
            }
        }

        /// <summary>One frame with key down in it: Update on each enabled script of an active object.</summary>
        public static void Frame(KeyCode key)
        {
            keyDown = key;
            Call("Update", false);
            keyDown = null;
        }

        static void Call(string message, bool disabledToo)
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => disabledToo || s.enabled))
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color32 color;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic { }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
        public RectOffset padding = new RectOffset();

        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>Unity works out the group's horizontal sizes here; nothing in the game reads them.</summary>
        public virtual void CalculateLayoutInputHorizontal() { }
    }
}
