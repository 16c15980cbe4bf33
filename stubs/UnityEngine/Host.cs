// A stand-in for the Unity engine: the host's part, which Unity's player loop does. Host is this stand-in's own API,
// not Unity's: it runs one frame, presses a key for the next frame, and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();

        record Routine(MonoBehaviour owner, IEnumerator body, int frame, float until);

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            (down, pressed) = (pressed, down);
            foreach (var behaviour in Tree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (behaviour == null || !behaviour.gameObject.activeInHierarchy) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                // A routine goes on while its owner is not destroyed, even when the owner's
                // GameObject is inactive, whereas Unity stops a behaviour's coroutines when its
                // GameObject is deactivated.
                if (routine.owner != null && (routine.frame == Time.frameCount || Time.time < routine.until)) continue;
                routines.Remove(routine);
                if (routine.owner != null) Step(routine.owner, routine.body);
            }
            doomed.ForEach(Destroy);
            doomed.Clear();
            down.Clear();
        }

        public static void Clear()
        {
            roots.ToList().ForEach(t => Destroy(t.gameObject));
            doomed.Clear();
            routines.Clear();
            pressed.Clear();
            Time.timeScale = 1;
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Application.Clear();
        }

        internal static IEnumerable<GameObject> Tree() => roots.ToList().SelectMany(t => Tree(t.gameObject));

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            try
            {
                if (!body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            routines.Add(new Routine(owner, body, Time.frameCount, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (var component in gameObject.components.ToList().Where(c => !c.awake))
            {
                component.awake = true;
                Call(component, "Awake");
            }
            foreach (var child in gameObject.transform.children.ToList()) Wake(child.gameObject);
        }

        static void Call(Component component, string method)
        {
            try
            {
                component.GetType().GetMethod(method, Members, Type.EmptyTypes)?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var inner = new Dictionary<Object, Object>();
            var clone = Copy(original as GameObject ?? ((Component)original).gameObject, inner);
            clone.name += "(Clone)";
            foreach (var component in inner.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && inner.TryGetValue(value, out var copy))
                            field.SetValue(component, copy);
            clone.transform.position = position ?? clone.transform.position;
            clone.transform.rotation = rotation ?? clone.transform.rotation;
            Wake(clone);
            return inner[original];
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> inner)
        {
            var clone = new GameObject(original.name) { active = original.active };
            inner[original] = clone;
            inner[original.transform] = clone.transform;
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Skip(1))
            {
                var copy = component.Clone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                inner[component] = copy;
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, inner).transform.Attach(clone.transform);
            return clone;
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Only GameObjects are handled: a component passed to Object.Destroy fails this cast
            // at the end of the frame, whereas Unity removes just that component.
            var gameObject = (GameObject)obj;
            roots.Remove(gameObject.transform);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            // No OnDestroy is called, unlike Unity, which calls it on destroyed behaviours that
            // had been active.
            foreach (var part in Tree(gameObject))
            {
                part.destroyed = true;
                part.components.ForEach(c => c.destroyed = true);
            }
        }
    }
}
