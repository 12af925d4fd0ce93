// Stand-in for the game engine's API (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), not the
// engine: only the members that the scripts in src/ and the example host call, written from those callers.
// EngineLoop plays the engine's part: it keeps the scene's objects and steps frames.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineLoop.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public GameObject parent;
        public bool activeSelf = true;
        public List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            EngineLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        /// <summary>
        /// Only sets the flag here; in Unity, SetActive also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            EngineLoop.components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>"/Name" finds a root object, "Name" a child of this one.</summary>
        public Transform Find(string path)
        {
            bool root = path.StartsWith("/");
            GameObject found = EngineLoop.objects.FirstOrDefault(o =>
                o.parent == (root ? null : gameObject) && o.name == path.TrimStart('/'));
            return found?.transform;
        }
    }

    public class MonoBehaviour : Component
    {
        public bool started;

        private List<IEnumerator> routines = new List<IEnumerator>();
        private Dictionary<IEnumerator, float> waits = new Dictionary<IEnumerator, float>();

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            routines.Add(routine);
            MoveOn(routine);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
            waits.Clear();
        }

        private void MoveOn(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waits[routine] = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
            }
            else
            {
                routines.Remove(routine);
                waits.Remove(routine);
            }
        }

        public void StepCoroutines(float seconds)
        {
            foreach (IEnumerator routine in routines.ToArray())
            {
                if (routines.Contains(routine) && (waits[routine] -= seconds) <= 0)
                {
                    MoveOn(routine);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The engine's part: the scene's objects, one frame a step, scripts called by name.</summary>
    public static class EngineLoop
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static List<Component> components = new List<Component>();

        public static void Clear()
        {
            objects.Clear();
            components.Clear();
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (string method in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
                {
                    Call(behaviour, method);
                }
            }
            // Coroutines advance here on every script, active or not; in Unity, deactivating a
            // GameObject stops the coroutines running on its scripts.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.StepCoroutines(seconds);
            }

            Input.mouseButton = false;
            Input.touches.Clear();
            Input.keyDown = KeyCode.None;

            if (SceneManager.loading != null)
            {
                Clear();
                string scene = SceneManager.loading;
                SceneManager.loading = null;
                SceneManager.scenes[scene]();
            }
        }

        /// <summary>Calls a script's method by name; as in the engine, what it throws is logged.</summary>
        public static void Call(Component component, string method, params object[] args)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * System.Math.Clamp(t, 0, 1);
        }
    }

    public enum KeyCode { None, Escape, Space }

    public enum TouchPhase { Began, Stationary }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>What the host sets for one frame.</summary>
    public static class Input
    {
        public static bool mouseButton;
        public static Vector3 mousePosition;
        public static List<Touch> touches = new List<Touch>();
        public static KeyCode keyDown;

        public static bool GetMouseButton(int button) => button == 0 && mouseButton;

        /// <summary>
        /// The same as GetMouseButton in this stub, true whenever the host set the button; in Unity
        /// GetMouseButtonDown is true only in the frame the press begins.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton;

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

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

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public class Camera : Component
    {
        /// <summary>
        /// Any active Camera here; Unity's Camera.main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        /// <summary>
        /// Returns the point unchanged, so screen and world positions coincide; Unity converts
        /// screen pixels to world space through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point) => point;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Only the point test: the active collider whose box around its object holds origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D
            {
                collider = EngineLoop.components.OfType<Collider2D>().FirstOrDefault(c => c.gameObject.activeInHierarchy
                    && System.Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2
                    && System.Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
            };
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);

        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;

        /// <summary>
        /// A settable field here, which the save tests redirect; in Unity persistentDataPath is a
        /// read-only property.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "StoryGame")).FullName;

        public static void Quit()
        {
            // Only sets the flag the host's loop checks; Unity's Application.Quit closes the
            // player and is ignored in the Editor.
            hasQuit = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);

        public void PlayOneShot(AudioClip oneShot, float volumeScale) => played.Add(oneShot);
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

        public static Color white => new Color(1, 1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host registers each scene's builder under its name.</summary>
        public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        public static string loading;

        /// <summary>As in the engine, the scene changes once the frame is over.</summary>
        public static void LoadScene(string name)
        {
            loading = name;
        }
    }
}
