// A plain stand-in for the Unity engine, not Unity itself: only the members that the game's scripts
// call, written from those calls. Engine runs the frames that Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();

        /// <summary>Runs frames of 0.02 real seconds: Start once for each new active script, then Update, Invoke and coroutines.</summary>
        public static void Run(float realSeconds)
        {
            for (int frame = 0; frame < Math.Round(realSeconds / 0.02f); frame++)
            {
                Time.deltaTime = 0.02f * Time.timeScale;
                List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour behaviour in live.Where(b => !b.started).ToList())
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                foreach (MonoBehaviour behaviour in live)
                {
                    Call(behaviour, "Update");
                    behaviour.Tick();
                }
                Input.pressed.Clear();
            }
        }

        public static void Reset()
        {
            objects.Clear();
            SceneManagement.SceneManager.active = default;
            Input.held.Clear();
            Input.pressed.Clear();
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
        }

        internal static object Call(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }
    }

    public class Object
    {
        public static void Destroy(Object obj)
        {
            // Removal happens at once here, where Unity waits until the end of the frame.
            // Destroying a GameObject here also leaves its children in the engine's list, where
            // Unity destroys them with it.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else
            {
                Engine.objects.Remove((GameObject)obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even when the object is inactive, unlike Unity, which waits until
            // the object first becomes active.
            Engine.Call(component, "Awake");
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no script handles is ignored here, where Unity by default logs an
            // error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>A pending Invoke (method set) or a coroutine waiting for its next step.</summary>
        class Timer
        {
            public string method;
            public IEnumerator routine;
            public float left;
        }

        List<Timer> timers = new List<Timer>();

        public void StartCoroutine(IEnumerator routine)
        {
            Step(new Timer { routine = routine });
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }

        public void Invoke(string methodName, float time)
        {
            timers.Add(new Timer { method = methodName, left = time });
        }

        public void CancelInvoke(string methodName)
        {
            timers.RemoveAll(t => t.method == methodName);
        }

        void Step(Timer timer)
        {
            timers.Remove(timer);
            if (timer.routine.MoveNext())
            {
                timer.left = (timer.routine.Current as WaitForSeconds)?.seconds ?? 0;
                timers.Add(timer);
            }
        }

        /// <summary>Counts the frame's scaled time off every timer, and runs those that are due.</summary>
        internal void Tick()
        {
            // Tick is called only for scripts on objects active in hierarchy, so deactivating an
            // object pauses its coroutines and they continue on reactivation, where Unity stops
            // them.
            foreach (Timer timer in timers.ToList())
            {
                if (timers.Contains(timer) && (timer.left -= Time.deltaTime) <= 0)
                {
                    if (timer.routine != null)
                    {
                        Step(timer);
                    }
                    else
                    {
                        timers.Remove(timer);
                        Engine.Call(this, timer.method);
                    }
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collider : Component
    {
    }

    public class Renderer : Component
    {
        public bool isVisible;
    }

    public class Rigidbody : Component
    {
        public bool useGravity;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, where Unity turns it false once the clip has
        /// finished.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            // Values are kept in memory for this process only, unlike Unity, which saves them to
            // disk.
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>True only in the first frame that the key is held.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        /// <summary>Stand-in only: holds a key down or lets it go.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (held.Add(key))
                {
                    pressed.Add(key);
                }
            }
            else
            {
                held.Remove(key);
            }
        }
    }

    public struct Color
    {
        public static Color black;
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.WriteLine("Movie would play: " + path);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening " + url);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        float fill = 1;

        /// <summary>Kept within 0 to 1, as Unity keeps it.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>Records and prints the scene asked for; there are no scene files to load.</summary>
    public static class SceneManager
    {
        internal static Scene active;

        public static void LoadScene(string sceneName)
        {
            // A scene asked for by name reports build index -1, and one asked for by index reports
            // a null name, where Unity reports both for a loaded scene.
            active = new Scene { name = sceneName, buildIndex = -1 };
            Console.WriteLine("Scene asked for: " + sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            active = new Scene { buildIndex = sceneBuildIndex };
            Console.WriteLine("Scene asked for: index " + sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }
    }
}
