// Plain stand-in of the Unity engine: objects, components and their messages (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects form trees of GameObjects, each holding its RectTransform first and then its other
    /// components, with root objects listed in Engine.Roots. Activation, destruction and
    /// re-parenting walk the tree and send Awake, OnEnable, OnDisable and OnDestroy to
    /// MonoBehaviours by name through reflection. Destroy only queues objects in pendingDestroy,
    /// while DestroyNow does the teardown. Invoke and StartCoroutine hand their work to the
    /// engine's Timers and Coroutines lists.
    /// </summary>
    public class Object
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal bool destroyed;
        string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed;
            bool bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj)
            {
                return;
            }
            if (t > 0)
            {
                Engine.Timers.Add(new Timer { at = Time.time + t, action = () => Destroy(obj) });
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity only accepts root objects here; in this stub, a child marks its root's whole
            // tree as kept.
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, Vector3.zero, Quaternion.identity, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, Vector3.zero, Quaternion.identity, parent, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null, true);
        }

        /// <summary>Copies the object with its children and components; references inside the copy point at the copies.</summary>
        static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent, bool placed)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = source.CloneTree(map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (FieldInfo f in Reflect.Fields(pair.Key.GetType()))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            if (placed)
            {
                copy.transform.localPosition = position;
                copy.transform.rotation = rotation;
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                Engine.Roots.Add(copy);
                if (copy.activeInHierarchy)
                {
                    copy.Activate();
                }
            }
            return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value != null && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Events.UnityEvent)
            {
                // A copy has its own event: listeners added with AddListener are not copied.
                return new Events.UnityEvent();
            }
            if (value is IList && !(value is string))
            {
                IList list = (IList)value;
                IList copy = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (value is Array)
                    {
                        copy[i] = Remap(list[i], map);
                    }
                    else
                    {
                        copy.Add(Remap(list[i], map));
                    }
                }
                return copy;
            }
            return value;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.AllBehaviours().OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform where Unity gives a plain Transform, and
            // CloneTree relies on that cast.
            components.Add(new RectTransform { gameObject = this });
            Engine.Roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return _activeSelf && !destroyed && (parent == null ? !isAsset : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Activate();
            }
            else if (was && !activeInHierarchy)
            {
                Deactivate();
            }
        }

        internal void Activate()
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                mb.Wake();
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf && activeInHierarchy)
                {
                    child.gameObject.Activate();
                }
            }
        }

        internal void Deactivate()
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                mb.StopAllCoroutines();
                if (mb.awoken && mb.enabled)
                {
                    mb.Call("OnDisable");
                }
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        internal IEnumerable<GameObject> AllInTree()
        {
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (GameObject g in child.gameObject.AllInTree())
                {
                    yield return g;
                }
            }
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name);
            Engine.Roots.Remove(copy);
            copy._activeSelf = _activeSelf;
            map[this] = copy;
            RectTransform from = (RectTransform)transform;
            RectTransform to = (RectTransform)copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.euler = from.euler;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform)
            {
                GameObject cc = child.gameObject.CloneTree(map);
                cc.transform._parent = to;
                to.children.Add(cc.transform);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Deactivate();
            }
            foreach (GameObject g in AllInTree().ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                {
                    if (mb.awoken)
                    {
                        mb.Call("OnDestroy");
                    }
                    mb.CancelInvoke();
                    mb.destroyed = true;
                }
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            transform.Detach();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && activeInHierarchy)
            {
                ((MonoBehaviour)c).Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault(c => (Component)(object)c);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return AllInTree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            // Unlike Unity's default, which logs an error when no component has the method, a
            // missing receiver is passed over silently here.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                mb.Call(methodName, value);
            }
        }

        /// <summary>Finds an active object by name, or by a path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.Roots.ToList())
            {
                if (!root.activeInHierarchy)
                {
                    continue;
                }
                if (name.Contains("/"))
                {
                    string first = name.Substring(0, name.IndexOf('/'));
                    Transform t = root.name == first ? root.transform.Find(name.Substring(first.Length + 1)) : null;
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                    continue;
                }
                GameObject found = root.AllInTree().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            // Unlike Unity, destroying a single MonoBehaviour here sends OnDisable but never
            // OnDestroy.
            if (this is MonoBehaviour && ((MonoBehaviour)this).Alive())
            {
                ((MonoBehaviour)this).Call("OnDisable");
            }
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && gameObject.activeInHierarchy)
                {
                    mb.Call(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal bool Alive()
        {
            return !destroyed && awoken && enabled && gameObject.activeInHierarchy;
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeInHierarchy && !destroyed)
            {
                Call("OnEnable");
            }
        }

        internal void Call(string method, params object[] args)
        {
            MethodInfo m = Reflect.Method(GetType(), method);
            if (m == null)
            {
                return;
            }
            object[] pass = m.GetParameters().Length == 0 ? null : (args.Length > 0 ? args : new object[] { null });
            try
            {
                m.Invoke(this, pass);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Timers.Add(new Timer { at = Time.time + time, owner = this, name = methodName, action = () => Call(methodName) });
        }

        public void CancelInvoke()
        {
            Engine.Timers.RemoveAll(t => t.owner == (object)this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Timers.RemoveAll(t => t.owner == (object)this && t.name == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.Timers.Any(t => t.owner == (object)this && t.name == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.Coroutines.Where(c => c.owner == (object)this).ToList())
            {
                c.Stop();
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 euler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            // Only the parents' positions add up. Unlike Unity, parent rotation and scale play no
            // part in the world position.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = Quaternion.Euler(value.x, value.y, value.z).eulerAngles; }
        }

        /// <summary>
        /// Local and world angles are the same value here, where Unity makes them differ under a
        /// rotated parent.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return eulerAngles; }
            set { eulerAngles = value; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
            set { euler = value.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// The axis times the angle is added to the Euler angles, and relativeTo is ignored. This
        /// matches Unity only for turns about a single axis: for example, axis (0,0,1) with angle
        /// 90 adds 90 to z.
        /// </summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            eulerAngles = euler + axis * angle;
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = euler + eulers;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name, or a path "a/b" below this one; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            Detach();
            _parent = newParent;
            if (newParent == null)
            {
                Engine.Roots.Add(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            // Unlike Unity, keeping world values keeps only the position here; rotation and scale
            // stay local.
            if (worldPositionStays)
            {
                position = world;
            }
            if (!was && gameObject.activeInHierarchy)
            {
                gameObject.Activate();
            }
            else if (was && !gameObject.activeInHierarchy)
            {
                gameObject.Deactivate();
            }
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            else
            {
                Engine.Roots.Remove(gameObject);
            }
            _parent = null;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The rectangle is centred on the position, as with Unity's default centre pivot, whatever
        /// the anchors.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, around the position.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // Unlike Unity, the corners take no rotation and only the object's own scale. For
            // example, a sizeDelta of (100,50) at scale 1 gives corners at x ±50 and y ±25 from
            // the position.
            Vector3 p = position;
            float w = sizeDelta.x * localScale.x / 2;
            float h = sizeDelta.y * localScale.y / 2;
            corners[0] = p + new Vector3(-w, -h, 0);
            corners[1] = p + new Vector3(-w, h, 0);
            corners[2] = p + new Vector3(w, h, 0);
            corners[3] = p + new Vector3(w, -h, 0);
        }
    }
}
