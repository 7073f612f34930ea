// Stand-in for the Unity engine, not the engine: only the members that this project's scripts, the
// start and the tests call, doing that work in plain C#. EngineLoop plays the engine's frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // The game object leaves the scene at the end of the frame and gets no more calls.
        public static void Destroy(Object obj)
        {
            // Only game objects can be passed here, and a component fails the cast; in Unity,
            // Destroy on a component removes just that component.
            EngineLoop.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool removed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && !removed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity, which calls OnDisable on each
        /// enabled script that goes inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                foreach (MonoBehaviour script in transform.GetComponentsInChildren<MonoBehaviour>())
                    EngineLoop.Send(script, "OnEnable");
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Adding a script sends no Awake here, unlike Unity, which calls Awake as the component is
        /// added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy)
                EngineLoop.Send(script, "OnEnable");
            return component;
        }

        // Calls the method of that name on each script of this object, as a button does.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                received |= EngineLoop.Send(script, methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        // The components on this object and on its active children, down the tree.
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = gameObject.components.OfType<T>().ToList();
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf)
                    found.AddRange(child.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get => parentTransform;
            // Setting the parent keeps the local position here, unlike Unity, where assigning
            // transform.parent keeps the world position and changes the local one.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        // The stand-in keeps no world rotation: forward follows this transform's own angles.
        public Vector3 forward
        {
            get
            {
                float pitch = localEulerAngles.x * System.MathF.PI / 180, yaw = localEulerAngles.y * System.MathF.PI / 180;
                return new Vector3(System.MathF.Cos(pitch) * System.MathF.Sin(yaw), -System.MathF.Sin(pitch), System.MathF.Cos(pitch) * System.MathF.Cos(yaw));
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs to the first yield at once; EngineLoop resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.Step(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.time + seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This is a fixed 0.02 with no setter, unlike Unity, where 0.02 is only the default and
        /// the value can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    // The engine's frame loop. Game time moves by a fixed frame step, so a run repeats.
    public static class EngineLoop
    {
        public const float FrameStep = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator body, int frame)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static int frame, fixedSteps;

        public static IEnumerable<GameObject> Objects => objects;

        // Empties the scene and sets the clock back, as a new scene does.
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            frame = fixedSteps = 0;
            Time.time = 0;
            SceneManager.requestedScene = -1;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / FrameStep); i++)
                RunFrame();
        }

        public static void RunFrame()
        {
            Time.time = frame * FrameStep;
            foreach (MonoBehaviour script in Scripts())
                if (!script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            Time.deltaTime = Time.fixedDeltaTime;
            for (; fixedSteps * (double)Time.fixedDeltaTime <= frame * (double)FrameStep; fixedSteps++)
                Each("FixedUpdate");
            Time.deltaTime = FrameStep;
            Each("Update");
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (var routine in routines.ToList())
                if (routine.frame < frame && (!(routine.body.Current is WaitForSeconds wait) || Time.time >= wait.until))
                {
                    routines.Remove(routine);
                    Step(routine.owner, routine.body);
                }
            Each("LateUpdate");
            destroyed.ForEach(Remove);
            destroyed.Clear();
            frame++;
        }

        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, frame));
        }

        // Calls a script's method by name, whatever its access; false when it has none.
        internal static bool Send(MonoBehaviour script, string message, object value = null)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour script in Scripts())
                if (script.started && script.gameObject.activeInHierarchy)
                    Send(script, message);
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.removed = true;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
                Remove(child.gameObject);
        }
    }
}
