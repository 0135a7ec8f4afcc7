// Stand-in for the Unity engine's player loop, scene loading, coroutines, input and 2D physics:
// what src/ needs to run, driven by the host (player/). No renderer. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: scenes are registered by index and name, each frame runs the
    /// scripts' messages in the engine's order, and input is fed in by the host.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60, FixedTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        internal static int levelToLoad = -1;
        internal static double time, fixedTime;
        internal static bool fire;
        internal static Vector2? click;
        static GameObject mouseTarget;

        /// <summary>What GUI.Button and GUI.Label drew in the last frame.</summary>
        public static readonly List<(Rect rect, string text, GUIStyle style, bool button)> drawn = new List<(Rect, string, GUIStyle, bool)>();

        public static int loadedLevel { get; private set; } = -1;

        public static string loadedLevelName { get; private set; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public bool endOfFrame;
        }

        public static void AddLevel(string name, Action build)
        {
            levels.Add((name, build));
        }

        /// <summary>Destroys every object and forgets the levels, the time and the saved prefs.</summary>
        public static void Reset()
        {
            foreach (var go in Roots().ToList())
                DestroyNow(go);
            levels.Clear();
            routines.Clear();
            invokes.Clear();
            destroying.Clear();
            contacts.Clear();
            drawn.Clear();
            PlayerPrefs.DeleteAll();
            time = fixedTime = 0;
            levelToLoad = loadedLevel = -1;
        }

        public static int LevelIndex(string name)
        {
            return levels.FindIndex(level => level.name == name);
        }

        /// <summary>
        /// Destroys what DontDestroyOnLoad did not keep, builds the level with its scripts asleep so
        /// that the builder can wire their fields, then wakes its active objects.
        /// </summary>
        public static void LoadLevel(int index)
        {
            foreach (var go in Roots().Where(go => !go.kept).ToList())
                DestroyNow(go);
            int first = objects.Count;
            building = true;
            try { levels[index].build(); }
            finally { building = false; }
            loadedLevel = index;
            loadedLevelName = levels[index].name;
            foreach (var go in objects.Skip(first).Where(go => go.transform.parent == null).ToList())
                Wake(go);
        }

        public static IEnumerable<GameObject> Active()
        {
            return objects.Where(go => go.activeInHierarchy).ToList();
        }

        /// <summary>The components of the active objects, in creation order.</summary>
        internal static List<Component> ActiveComponents()
        {
            return Active().SelectMany(go => go.components).ToList();
        }

        static IEnumerable<GameObject> Roots()
        {
            return objects.Where(go => go.transform.parent == null);
        }

        /// <summary>A tap or click: Input.GetButtonDown("Fire1") is true in the next frame.</summary>
        public static void Tap()
        {
            fire = true;
        }

        /// <summary>A click at a screen point (GUI coordinates) in the next frame.</summary>
        public static void Click(Vector2 point)
        {
            fire = true;
            click = point;
        }

        /// <summary>A tap on a sprite: mouse enter, over, up and exit on the object in the next frame.</summary>
        public static void Click(GameObject target)
        {
            fire = true;
            mouseTarget = target;
        }

        public static void Frame()
        {
            time += FrameTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (; fixedTime + FixedTime <= time + 1e-9; fixedTime += FixedTime)
            {
                Each("FixedUpdate");
                Physics();
            }
            if (mouseTarget != null)
                foreach (var message in new[] { "OnMouseEnter", "OnMouseOver", "OnMouseUp", "OnMouseExit" })
                    SendAll(mouseTarget, message);
            mouseTarget = null;
            Each("Update");
            RunRoutines(false);
            foreach (var call in invokes.ToList().Where(call => call.owner == null || time >= call.at - 1e-9))
            {
                invokes.Remove(call);
                if (call.owner != null)
                    Send(call.owner, call.method);
            }
            foreach (var animator in ActiveComponents().OfType<Animator>())
                if (animator.enabled && animator.Due())
                    SendAll(animator.gameObject, animator.eventName);
            drawn.Clear();
            Each("OnGUI");
            RunRoutines(true);
            foreach (var go in destroying.ToList())
                DestroyNow(go);
            destroying.Clear();
            fire = false;
            click = null;
            if (levelToLoad >= 0)
            {
                int index = levelToLoad;
                levelToLoad = -1;
                LoadLevel(index);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return ActiveComponents().OfType<MonoBehaviour>().Where(b => b.enabled && b.awake).ToList();
        }

        static void Each(string message)
        {
            foreach (var behaviour in Behaviours())
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out var found))
            {
                for (var t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message if the script has it, private ones of base classes too.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var method = Method(target.GetType(), message, args.Length);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, an exception in a script is logged and the frame goes on.
                Console.WriteLine("Exception in " + target.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, args);
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (var component in go.components.ToList())
            {
                if (!component.awake)
                    Wake(component);
                else if (component is Behaviour behaviour && behaviour.enabled)
                    Enable(behaviour, true);
            }
            foreach (var child in go.transform.children.ToList())
                Wake(child.gameObject);
        }

        internal static void Wake(Component component)
        {
            component.awake = true;
            Send(component, "Awake");
            if (component is Behaviour behaviour && behaviour.enabled)
                Enable(behaviour, true);
        }

        internal static void Enable(Behaviour behaviour, bool on)
        {
            Send(behaviour, on ? "OnEnable" : "OnDisable");
            if (on && behaviour is Animator animator)
                animator.Show();
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<Behaviour>().Where(b => b.awake && b.enabled).ToList())
                Enable(behaviour, false);
            foreach (var child in go.transform.children.Where(child => child.gameObject.active).ToList())
                Deactivate(child.gameObject);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                Deactivate(go);
            foreach (var child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            go.transform.Attach(null);
            go.destroyed = true;
            go.components.ForEach(component => component.destroyed = true);
            objects.Remove(go);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        /// <summary>Runs a coroutine to its next yield; false when it has ended.</summary>
        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            var yielded = routine.body.Current;
            routine.endOfFrame = yielded is WaitForEndOfFrame;
            routine.until = yielded is WaitForSeconds wait ? time + wait.seconds : routine.endOfFrame ? time : time + 1e-6;
            return true;
        }

        /// <summary>Coroutines stop when their object is destroyed or deactivated.</summary>
        static void RunRoutines(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.endOfFrame == endOfFrame && time >= routine.until - 1e-9 && !Step(routine))
                    routines.Remove(routine);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, time + delay));
        }

        /// <summary>
        /// One fixed step: gravity and velocity move each body, then each enabled box collider on a
        /// body that starts to overlap another enabled collider tells the body's scripts.
        /// </summary>
        static void Physics()
        {
            var active = ActiveComponents();
            var colliders = active.OfType<Collider2D>().ToList();
            foreach (var body in active.OfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * FixedTime;
                body.transform.position += (Vector3)(body.velocity * FixedTime);
                var own = body.GetComponent<Collider2D>();
                foreach (var other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    if (own == null || !own.enabled)
                        break;
                    if (!other.enabled || !own.Overlaps(other))
                        contacts.Remove((own, other));
                    else if (contacts.Add((own, other)))
                    {
                        if (other.isTrigger || own.isTrigger)
                            SendAll(body.gameObject, "OnTriggerEnter2D", other);
                        else
                            SendAll(body.gameObject, "OnCollisionEnter2D", new Collision2D { collider = other });
                    }
                }
            }
        }
    }
}
