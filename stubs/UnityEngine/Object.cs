// A stand-in for the Unity engine: objects, components, the scene's hierarchy and the behaviours' life cycle.
// Positions are kept in world space: a parent's move does not carry its children along, which the game never needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // as in Unity, == takes a destroyed object as null
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation);

        public static void Destroy(Object obj) => Host.doomed.Add(obj);

        public static void DestroyImmediate(Object obj) => Host.Destroy(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            var transform = new Transform { gameObject = this };
            components.Add(transform);
            transform.Attach(null);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Activation runs only Awake; Unity also calls OnEnable and OnDisable, which never run
            // here.
            active = value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            Host.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone()
        {
            var copy = (Component)MemberwiseClone();
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);

        public void StartCoroutine(string methodName, object value) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Host.Members).Invoke(this, new[] { value }));
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            // Keeps only the heading in the x-z plane and drops any vertical part, unlike Unity,
            // which turns the forward axis to the full vector.
            set => rotation = Quaternion.AngleAxis((float)(Math.Atan2(value.x, value.z) * 180 / Math.PI), Vector3.up);
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        /// <summary>
        /// worldPositionStays is ignored, so the world position never changes, unlike Unity with
        /// false, which keeps the local position instead.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Attach(parent);
            Host.Wake(gameObject);
        }

        internal void Attach(Transform parent)
        {
            (parentTransform?.children ?? Host.roots).Remove(this);
            parentTransform = parent;
            (parent?.children ?? Host.roots).Add(this);
        }

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
