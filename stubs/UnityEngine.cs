// A stand-in for the Unity engine (namespace UnityEngine), not Unity's code: only the members that the
// game's scripts and the example start call, doing their work on plain .NET: objects and components,
// the frame loop with coroutines, 2D raycasts and trigger messages, and prefs saved to a file. There is
// no renderer, window or sound device: the host reads the objects to print a screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>The components of this type on objects active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A new object in the loaded scene; with typeof(RectTransform) among the components it
        /// is a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                Attach((Component)Activator.CreateInstance(type));
            PlayerLoop.objects.Add(this);
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        /// <summary>The first object of that name that is active in the hierarchy, or null.</summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the named method of this script up to its first yield, then resumes it each time
        /// its wait is over.</summary>
        public void StartCoroutine(string methodName) => PlayerLoop.Resume((IEnumerator)PlayerLoop.Call(this, methodName));
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; private set; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        /// <summary>The child of that name, active or not, or null.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Rotate(Vector3 axis, float angle) =>
            eulerAngles = new Vector3(eulerAngles.x + axis.x * angle, eulerAngles.y + axis.y * angle, eulerAngles.z + axis.z * angle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        /// <summary>current moved towards target by at most maxDistanceDelta.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta) return target;
            float f = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * f, current.y + (target.y - current.y) * f, current.z + (target.z - current.z) * f);
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>A blank placeholder: it has only its name.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>There is no sound device: Play only counts, for the screen to show.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>How many times any source has played.</summary>
        public static int played { get; private set; }

        public void Play() => played++;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>A box centred on its object.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other) =>
            Math.Abs(transform.position.x - other.transform.position.x) * 2 < size.x + other.size.x
            && Math.Abs(transform.position.y - other.transform.position.y) * 2 < size.y + other.size.y;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The nearest active, solid collider that the segment meets, leaving out one that it
        /// starts inside (triggers and start-in-collider queries are off).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float length = Vector2.Distance(direction, new Vector2(0, 0)), nearest = distance;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled && !c.isTrigger))
            {
                Vector3 at = box.transform.position;
                float halfX = box.size.x / 2, halfY = box.size.y / 2, near = 0, far = nearest;
                if (Math.Abs(origin.x - at.x) < halfX && Math.Abs(origin.y - at.y) < halfY) continue;
                if (Slab(origin.x, direction.x / length, at.x - halfX, at.x + halfX, ref near, ref far)
                    && Slab(origin.y, direction.y / length, at.y - halfY, at.y + halfY, ref near, ref far))
                {
                    nearest = near;
                    hit.collider = box;
                }
            }
            return hit;
        }

        /// <summary>Narrows near..far to the part of the ray between lo and hi on one axis.</summary>
        static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
        {
            if (direction == 0) return origin >= lo && origin <= hi;
            float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public enum KeyCode { None, A, D, R, S, T, W }

    public static class Input
    {
        internal static KeyCode down;
        public static int touchCount { get; internal set; }

        /// <summary>True only in the frame that the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == down;
    }

    /// <summary>Saved in a file beside the running program, written at each change.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> saved;

        static Dictionary<string, string> Saved => saved ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static string GetString(string key) => Saved.TryGetValue(key, out var value) ? value : "";
        public static bool HasKey(string key) => Saved.ContainsKey(key);
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Saved[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            Saved.Clear();
            Write();
        }

        static void Write() => File.WriteAllLines(file, Saved.Select(p => p.Key + "\t" + p.Value));
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

        /// <summary>Set by Quit: the host's loop ends.</summary>
        public static bool hasQuit { get; private set; }

        public static void Quit() => hasQuit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The frame loop, which the host calls once a frame; the game clock moves by frameTime a
    /// frame.</summary>
    public static class PlayerLoop
    {
        public const float frameTime = 1f / 64;
        static double time;
        /// <summary>False from a scene load until that scene's first frame has run its Starts.</summary>
        public static bool sceneStarted { get; private set; }
        internal static bool inFrame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, double at)> waiting = new List<(IEnumerator, double)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>One frame, with that key down, that many touches and a click on that button.</summary>
        public static void Frame(KeyCode key = KeyCode.None, Button click = null, int touches = 0)
        {
            Input.down = key;
            Input.touchCount = touches;
            inFrame = true;
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            sceneStarted = true;
            Triggers();
            click?.onClick.Invoke();
            foreach (var script in Scripts())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy) Call(script, "Update");
            foreach (var wait in waiting.Where(w => time >= w.at).ToArray())
            {
                waiting.Remove(wait);
                Resume(wait.routine);
            }
            inFrame = false;
            Input.down = KeyCode.None;
            Input.touchCount = 0;
            time += frameTime;
            SceneManager.LoadPending();
        }

        /// <summary>Drops the objects, coroutines and contacts of the old scene.</summary>
        internal static void Clear()
        {
            objects.Clear();
            waiting.Clear();
            contacts.Clear();
            sceneStarted = false;
        }

        static MonoBehaviour[] Scripts() => Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToArray();

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) waiting.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
        }

        /// <summary>Calls a script's method by name, public or not, if it has one.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(target, args);
        }

        /// <summary>Enter on the first frame two boxes overlap, at least one a trigger, Stay each frame,
        /// Exit when they part, to the scripts of both objects.</summary>
        static void Triggers()
        {
            var boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach (var pair in now)
            {
                if (!contacts.Contains(pair)) Send("OnTriggerEnter2D", pair);
                Send("OnTriggerStay2D", pair);
            }
            foreach (var pair in contacts.Where(p => !now.Contains(p))) Send("OnTriggerExit2D", pair);
            contacts = now;
        }

        static void Send(string message, (BoxCollider2D a, BoxCollider2D b) pair)
        {
            foreach (var script in pair.a.gameObject.components.OfType<MonoBehaviour>()) Call(script, message, pair.b);
            foreach (var script in pair.b.gameObject.components.OfType<MonoBehaviour>()) Call(script, message, pair.a);
        }
    }
}
