// Stand-in for the Unity engine, the host this game runs in. It is not Unity: it holds only the members that
// src/, the example and the tests call, and Host, the host's side that plays frames and empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            Host.scene.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public GameObject gameObject => this;
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Finds an active object by its name, or null.</summary>
        public static GameObject Find(string name) => Host.scene.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>Calls the method, public or not, on every component that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
                Host.Call(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>Each running coroutine and the scaled time at which it resumes.</summary>
        internal readonly Dictionary<IEnumerator, float> waits = new Dictionary<IEnumerator, float>();

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
        /// <summary>Drops this behaviour's coroutines; one that calls it runs on to its end.</summary>
        public void StopAllCoroutines() => waits.Clear();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        readonly List<Transform> children = new List<Transform>();

        /// <summary>This stand-in keeps no parent offsets, so the local position is the position.</summary>
        public Vector3 localPosition { get => position; set => position = value; }
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform parent) => parent.children.Add(this);

        /// <summary>Turns to face the target: yaw about y, pitch about x, no roll.</summary>
        public void LookAt(Transform target)
        {
            double dx = target.position.x - position.x, dy = target.position.y - position.y, dz = target.position.z - position.z;
            rotation = Quaternion.Euler(new Vector3(Degrees(-Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz))), Degrees(Math.Atan2(dx, dz)), 0));
        }

        static float Degrees(double radians) => (float)(radians * 180 / Math.PI);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component { }
    public class Camera : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>Keeps Euler angles in degrees, each within 0..360, where Unity keeps four components.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; private set; }

        public static Quaternion Euler(Vector3 euler) =>
            new Quaternion { eulerAngles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>Scaled seconds since the scene began.</summary>
        public static float time { get; internal set; }
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The host's side, not a Unity API: plays frames and empties the scene.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        /// <summary>
        /// Moves time by seconds × timeScale. On active objects each new behaviour gets Awake then Start once, each
        /// enabled behaviour gets Update, and coroutines whose wait is over resume.
        /// </summary>
        public static void PlayFrame(float seconds)
        {
            Time.time += seconds * Time.timeScale;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Awake");
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled))
                Call(behaviour, "Update");
            foreach (MonoBehaviour behaviour in Behaviours())
                foreach (IEnumerator routine in behaviour.waits.Where(w => w.Value <= Time.time).Select(w => w.Key).ToList())
                    if (behaviour.waits.ContainsKey(routine))
                        Resume(behaviour, routine);
        }

        /// <summary>Empties the scene and PlayerPrefs and sets time back, as a new start of the game.</summary>
        public static void Reset()
        {
            scene.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.timeScale = 1f;
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            owner.waits.Remove(routine);
            if (routine.MoveNext())
                owner.waits[routine] = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    /// <summary>Keeps its value within 0..1, as a default slider does.</summary>
    public class Slider : Behaviour
    {
        float current;
        public float value { get => current; set => current = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Empty: it only lets GameLogic's using directive compile.</summary>
    public static class SceneManager { }
}
