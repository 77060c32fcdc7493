// Stand-in for Unity's scene objects (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, with Instantiate, Destroy, SendMessage, Invoke and
// coroutines. The frame itself runs in PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool destroyed;

        /// <summary>A component's name is its object's.</summary>
        public string name
        {
            get => this is Component c ? c.gameObject.name : mName;
            set { if (this is Component c) c.gameObject.name = value; else mName = value; }
        }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>Removed at the end of the frame, or after that many scaled seconds.</summary>
        public static void Destroy(Object obj, float seconds = 0) => PlayerLoop.Destroy(obj, seconds);
        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);
        /// <summary>The components of that type on active objects, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Marks any object, root or not. Unity applies DontDestroyOnLoad only to root objects and
        /// warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;

        /// <summary>Copies a GameObject with its components, their fields and its children; the copy
        /// keeps the original's active state.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            PlayerLoop.Building++;
            GameObject copy;
            try
            {
                copy = Clone(src, null, map);
                foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            }
            finally { PlayerLoop.Building--; }
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            PlayerLoop.Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        private static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name + (parent == null ? "(Clone)" : ""), src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            map[src] = go;
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            t.parent = parent;
            map[src.transform] = t;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = go;
                copy.awoken = copy.started = copy.enableSent = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) Clone(child.gameObject, t, map);
            return go;
        }

        /// <summary>Fields that point into the original's hierarchy point into the copy's.</summary>
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type != null; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy))
                        f.SetValue(c, copy);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a tag that is not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            All.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) PlayerLoop.Activate(this);
            else if (was && !activeInHierarchy) PlayerLoop.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) PlayerLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : class =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            SendMessage(methodName, null, options);

        internal void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                received |= PlayerLoop.Call(mb, methodName, value == null ? new object[0] : new[] { value });
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>The first active object with that tag.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => All.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started, enableSent;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public Component[] GetComponents(Type type) => gameObject.components.Where(type.IsInstanceOfType).ToArray();
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, options);
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                {
                    mb.enableSent = value;
                    PlayerLoop.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => PlayerLoop.Invokes.Add(new PlayerLoop.Invocation { Target = this, Method = methodName, Due = Time.Now + time });
        public void CancelInvoke(string methodName) => PlayerLoop.Invokes.RemoveAll(i => i.Target == this && i.Method == methodName);
        /// <summary>
        /// Returns nothing here, whereas Unity's StartCoroutine returns a Coroutine that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public void StartCoroutine(string methodName) => PlayerLoop.StartCoroutine(this, (IEnumerator)PlayerLoop.Find(GetType(), methodName, 0).Invoke(this, null));
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class Transform : Component
    {
        private Transform mParent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Host side, to build hierarchies.</summary>
        public Transform parent
        {
            get => mParent;
            // Keeps the local position, rotation and scale, so the world pose follows the new
            // parent. Unity's parent setter keeps the world position instead and adjusts the local
            // values.
            set
            {
                mParent?.children.Remove(this);
                mParent = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);

        private Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
            set
            {
                if (mParent == null) { localPosition = value; return; }
                var s = mParent.lossyScale;
                var p = mParent.rotation.Inverse * (value - mParent.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : mParent.rotation.Inverse * value;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    /// <summary>
    /// Only five keys, numbered 1 to 5 after None. Unity's KeyCode has many more, with Return 13,
    /// Escape 27 and Space 32.
    /// </summary>
    public enum KeyCode { None, Return, Escape, Space, LeftArrow, RightArrow }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are dropped. Unity's RangeAttribute keeps them as min and max fields for the
        /// inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent here adds no required component. Unity adds the
        /// missing one when a component with this attribute is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
