// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform. Not Unity's code: a plain scene tree
// that the frame loop in Engine.cs drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed one is false and equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get => m_name;
            set => m_name = value;
        }
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = a;
            bool aliveB = b;
            return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>
        /// A GameObject goes at the end of the frame, with its children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.__QueueDestroy(obj);
        }
        public static Object Instantiate(Object original)
        {
            return __Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return __Clone(original, parent, true, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)__Clone(original, parent, true, position, rotation);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)__Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        internal Object __Copy()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Clones a GameObject with its tree into the scene; a zero rotation counts as none, as Unity
        /// normalises it.
        /// </summary>
        private static Object __Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject can be cloned here; a component original throws
            // InvalidCastException, where Unity clones its object and returns the matching
            // component.
            var source = (GameObject)original;
            var clone = source.__CloneTree(parent);
            clone.name = source.name + "(Clone)";
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation.w == 0 && rotation.x == 0 && rotation.y == 0 && rotation.z == 0 ? Quaternion.identity : rotation;
            }
            Engine.__WakeTree(clone);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly bool m_isAsset;
        internal readonly List<Component> m_listComponent = new List<Component>();
        private bool m_active = true;

        public Transform transform { get; private set; }

        /// <summary>
        /// RectTransform among the types makes it the object's transform, as for UI objects.
        /// </summary>
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            m_isAsset = Engine.m_buildingAsset;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            __Attach(transform);
            Engine.__AddRoot(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Activating wakes the behaviours below that never woke.
        /// </summary>
        public void SetActive(bool value)
        {
            m_active = value;
            // Unlike Unity, no OnEnable or OnDisable is sent on either change.
            if (value)
            {
                Engine.__WakeTree(this);
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }
        public T[] GetComponents<T>()
        {
            return m_listComponent.OfType<T>().ToArray();
        }
        public Component GetComponent(Type type)
        {
            return m_listComponent.Find(c => type.IsInstanceOfType(c));
        }
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }
        /// <summary>
        /// Awake runs at once when the object is in the scene and active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            return __AddComponent(type);
        }

        private Component __AddComponent(Type type)
        {
            var com = (Component)Activator.CreateInstance(type);
            __Attach(com);
            Engine.__WakeTree(this);
            return com;
        }

        internal void __Attach(Component com)
        {
            com.m_gameObject = this;
            m_listComponent.Add(com);
            if (com is MonoBehaviour mono && !m_isAsset)
            {
                Engine.m_listBehaviour.Add(mono);
            }
        }

        /// <summary>
        /// Copies this object and its children with their components; lists and events are copied
        /// too, so a clone never shares them with its original.
        /// </summary>
        internal GameObject __CloneTree(Transform parent)
        {
            var clone = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            clone.m_active = m_active;
            clone.tag = tag;
            var tran = clone.transform;
            tran.localPosition = transform.localPosition;
            tran.localRotation = transform.localRotation;
            tran.localScale = transform.localScale;
            if (transform is RectTransform rect)
            {
                ((RectTransform)tran).anchoredPosition = rect.anchoredPosition;
                ((RectTransform)tran).sizeDelta = rect.sizeDelta;
            }
            tran.SetParent(parent, false);
            foreach (var com in m_listComponent)
            {
                if (com is Transform)
                {
                    continue;
                }
                // Fields are shallow copies: references to other objects, ones inside the cloned
                // tree included, still point at the original's, where Unity redirects them to the
                // copies.
                var copy = (Component)com.__Copy();
                copy.m_destroyed = false;
                if (copy is MonoBehaviour mono)
                {
                    mono.m_awoken = false;
                    mono.m_started = false;
                }
                for (var type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value is IList list && !field.FieldType.IsArray)
                        {
                            // Lists get a new list with the same items; arrays stay shared with
                            // the original, unlike Unity, which copies them.
                            field.SetValue(copy, Activator.CreateInstance(field.FieldType, list));
                        }
                        else if (value is Events.UnityEventBase)
                        {
                            // UnityEvent fields become new empty events, so listeners on the
                            // original, persistent ones too, are dropped, where Unity's clone
                            // keeps them.
                            field.SetValue(copy, Activator.CreateInstance(field.FieldType));
                        }
                    }
                }
                clone.__Attach(copy);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.__CloneTree(tran);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public override string name
        {
            get => m_gameObject.name;
            set => m_gameObject.name = value;
        }
        public Transform transform => m_gameObject.transform;
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: toggling it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Its Awake, Start, Update, OnDestroy and OnApplicationQuit are found by name, private ones too.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent, and the ordered children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        private Transform m_parent;
        private readonly List<Transform> m_listChild = new List<Transform>();

        public Transform parent => m_parent;
        public int childCount => m_listChild.Count;
        public Transform GetChild(int index) => m_listChild[index];
        public IEnumerator GetEnumerator() => new List<Transform>(m_listChild).GetEnumerator();

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(localRotation) * ((m_parent == null ? point : m_parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        /// <summary>
        /// Moves this object under the parent (null: the scene root), at the end of its children.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            __SetParent(parent, worldPositionStays);
        }

        /// <summary>
        /// A path of child names split by '/', searched among inactive children too.
        /// </summary>
        public Transform Find(string path)
        {
            return __Find(path);
        }

        private void __SetParent(Transform parent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            if (m_parent != null)
            {
                m_parent.m_listChild.Remove(this);
            }
            else
            {
                Engine.__RemoveRoot(gameObject);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_listChild.Add(this);
            }
            else
            {
                Engine.__AddRoot(gameObject);
            }
            // Only position and rotation are kept; localScale is left as it was, where Unity also
            // adjusts it to keep the world scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        private Transform __Find(string path)
        {
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                cur = cur.m_listChild.Find(t => t.name == part);
                if (cur == null)
                {
                    return null;
                }
            }
            return cur;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
