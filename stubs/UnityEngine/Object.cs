// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members that src/ and the player call. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>As in the engine, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject can be passed here; Unity also copies a single component, which this
        /// cast rejects.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var source = (GameObject)original;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>
        /// Copies a GameObject with its children and components, naming the copy "Name(Clone)".
        /// References between the copied parts point at the copies.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, null, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in copies.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var mapped))
                            field.SetValue(component, mapped);
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (var component in source.components.Skip(1))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>Destroys a GameObject, or removes a component, at the end of the frame; an asset such as a texture at once.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed here takes its whole GameObject with it, unlike Unity, which
            // removes only that component.
            if (obj is Component component)
                obj = component.gameObject;
            if (obj is GameObject go)
                Engine.destroying.Add(go);
            else
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        /// <summary>Activating wakes the components that are not awake yet and enables the rest.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            if (!value && was)
                Engine.Deactivate(this);
            active = value;
            if (value && !was && activeInHierarchy)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.building && activeInHierarchy)
                Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(go => go.name == name);
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            clone.awake = clone.started = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy)
                    Engine.Enable(this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Position is in world space, through the parents (their offsets, not their scale or rotation).
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Kept per transform and not combined with the parent's, unlike Unity's world rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                Attach(value);
                position = world;
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }
}
