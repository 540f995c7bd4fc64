// Stand-in for the Unity engine's object model: objects, game objects, components and transforms,
// with Instantiate's copy, destruction at the end of the frame and Awake as Unity sends it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            // Places the copy, with no parent, at the original's local position and rotation;
            // Unity's Instantiate without a position uses the original's world pose, so the two
            // differ when the original has a parent.
            return Clone(original, source.transform.localPosition, source.transform.localRotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        /// <summary>
        /// Copies the hierarchy: each component is a new instance that takes the original's public
        /// fields, with references inside the hierarchy pointing at their copies.
        /// </summary>
        static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<object, object>();
            Player.deferAwake++;
            var root = CopyHierarchy(source.transform, copies);
            foreach (var pair in copies.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            Player.deferAwake--;
            Player.AwakeHierarchy(root);
            return (T)copies[original];
        }

        static GameObject CopyHierarchy(Transform source, Dictionary<object, object> copies)
        {
            var go = new GameObject(source.gameObject.name);
            go.activeSelfValue = source.gameObject.activeSelf;
            copies[source.gameObject] = go;
            copies[source] = go.transform;
            foreach (var component in source.gameObject.components.Where(c => !(c is Transform)))
            {
                copies[component] = go.AddComponent(component.GetType());
            }
            foreach (var child in source.children)
            {
                CopyHierarchy(child, copies).transform.SetParent(go.transform);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> copies)
        {
            // Only public fields are copied; Unity's copy also takes private fields marked
            // SerializeField.
            foreach (var field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsDefined(typeof(NonSerializedAttribute)))
                {
                    field.SetValue(target, CopyValue(field.GetValue(source), copies));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value is Object o)
            {
                return copies.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return copy;
            }
            var type = value?.GetType();
            // List<T> comes from the same assembly as string, so a list field is shared by the
            // original and the copy, unlike Unity, which gives the copy its own list.
            if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(string).Assembly)
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(value, copy, copies);
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            Player.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Player.kept.Add(target as GameObject ?? ((Component)target).gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Player.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activeSelfValue = value;
            Player.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Player.AwakeHierarchy(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Components on this object and its active descendants.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    /// <summary>Local pose as fields; the world pose is composed through the parents.</summary>
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            return Divide(Quaternion.Inverse(rotation) * vector, lossyScale);
        }

        /// <summary>Setting it keeps the world pose.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                var worldScale = lossyScale;
                SetParent(value);
                position = worldPosition;
                rotation = worldRotation;
                localScale = value == null ? worldScale : Divide(worldScale, value.lossyScale);
            }
        }

        internal void SetParent(Transform value)
        {
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
        }
    }
}
