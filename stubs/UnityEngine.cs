// Stand-in for the Unity engine, which can't be had here: not the engine, only the members that the
// scripts call, and Engine, a small frame loop that does the engine's part of running scripts.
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

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is taken as a tag here, as the bullet tag is; Unity throws when a tag is set
        /// that the project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Unity calls Awake on an active object as soon as the component is added; here Awake
        /// waits for the next Engine.Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, a method that no component has is skipped silently, with no error logged;
        /// as in Unity, an inactive object gets nothing and disabled scripts still get the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (activeSelf)
            {
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Call(behaviour, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Unlike Unity, the child is not removed from an old parent, and its position and rotation
        /// stay its own instead of following the parent.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);

        public Transform GetChild(int index) => children[index];

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 down => new Vector3(0f, -1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Turns about z, then x, then y, as the engine does.
        public static Quaternion Euler(Vector3 euler)
        {
            double hx = euler.x * Math.PI / 360.0, hy = euler.y * Math.PI / 360.0, hz = euler.z * Math.PI / 360.0;
            double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
        }

        // The degrees, 0 to 360, that Euler turns back into this.
        public Vector3 eulerAngles => new Vector3(Degrees(Math.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f))),
            Degrees(Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))), Degrees(Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));

        private static float Degrees(double radians) => (float)((radians * 180.0 / Math.PI + 360.0) % 360.0);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode
    {
        T
    }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Texture : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class CharacterController : Component
    {
        public bool enabled = true;

        // As in the engine, a disabled controller does not move.
        public void Move(Vector3 motion)
        {
            if (enabled)
            {
                // Unity's Move also stops at colliders; here the motion is added as given.
                transform.position += motion;
            }
        }
    }

    // Plays nothing: it keeps the last state played and its bools, for a caller to see.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string lastPlayed;

        public void Play(string stateName) => lastPlayed = stateName;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;
    }

    // The engine's part: fixed frames on game time, each sending Awake once, Start once and Update to the
    // enabled MonoBehaviours of active objects, then resuming the coroutines due. A script's exception is
    // written out and the loop goes on.
    public static class Engine
    {
        public const float frameLength = 0.02f;
        private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();
        private static int frames;

        public static void Reset()
        {
            GameObject.all.Clear();
            awoken.Clear();
            started.Clear();
            routines.Clear();
            PlayerPrefs.ints.Clear();
            frames = 0;
            Time.time = 0f;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameLength); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Press(KeyCode key)
        {
            Input.down = key;
            Frame();
            Input.down = null;
        }

        public static void Frame()
        {
            Time.deltaTime = frameLength;
            Time.time = ++frames * frameLength;
            foreach (var behaviour in Behaviours().Where(awoken.Add))
            {
                Call(behaviour, "Awake", null);
            }
            foreach (var behaviour in Behaviours().Where(b => awoken.Contains(b) && started.Add(b)))
            {
                Call(behaviour, "Start", null);
            }
            foreach (var behaviour in Behaviours().Where(started.Contains))
            {
                Call(behaviour, "Update", null);
            }
            foreach (var routine in routines.Where(r => Time.time + 0.0001f >= r.Value).Select(r => r.Key).ToList())
            {
                Step(routine);
            }
        }

        private static List<MonoBehaviour> Behaviours() =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static void Call(MonoBehaviour behaviour, string methodName, object value)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetBaseException());
            }
        }

        // Runs the routine to its next yield: a WaitForSeconds resumes it that much later, others next frame.
        internal static void Step(IEnumerator routine)
        {
            routines.Remove(routine);
            try
            {
                if (routine.MoveNext())
                {
                    routines[routine] = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : frameLength / 2f);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetBaseException());
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Text : Component
    {
        public string text;
    }
}
