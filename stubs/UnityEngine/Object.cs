// Stands in for Unity's engine, which is not on this machine: only the members the game's scripts
// call, written from those callers. Objects, components and game objects live in plain memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        private bool destroyed;

        /// <summary>
        /// Takes a game object out of its parent's children; from then on it compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            (obj as GameObject)?.transform.SetParent(null);
        }

        /// <summary>
        /// Copies the object with its children and components under the parent, keeping their local
        /// position, rotation and scale (the scripts pass instantiateInWorldSpace false). References
        /// into the copied hierarchy, [Serializable] entries included, point at the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool instantiateInWorldSpace)
        {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = original.Copy(copies);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            foreach (var pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), copies);
                }
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> copies)
        {
            for (; type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), copies));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value is Object)
            {
                return copies.TryGetValue(value, out var copy) ? copy : value;
            }
            Type type = value?.GetType();
            if (value is IList list)
            {
                var copy = (IList)(type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : Activator.CreateInstance(type));
                for (int i = 0; i < list.Count; i++)
                {
                    if (type.IsArray) copy[i] = CopyValue(list[i], copies);
                    else copy.Add(CopyValue(list[i], copies));
                }
                return copy;
            }
            // The game's [Serializable] classes are copied by value, as Unity's serialisation does.
            if (type != null && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, copies);
                return copy;
            }
            return value;
        }

        private static bool IsNull(Object obj) => (object)obj == null || obj.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object obj && this == obj;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() =>
            gameObject.components.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Adds the component without calling its Awake; SendMessage("Awake") plays that.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, private ones included, on each component that has one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToArray())
            {
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                    ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal GameObject Copy(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Where(c => c != transform))
            {
                Component componentCopy = component.Copy();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }
}
