// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): plain C# objects with no native side. The lifecycle calls are made by
// Engine (Lifecycle.cs); Instantiate copies a GameObject tree the way Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum Space
    {
        World,
        Self
    }

    public class Object
    {
        string _name;
        /// <summary>
        /// A destroyed object here only compares equal to null, and its members keep working; Unity
        /// throws MissingReferenceException on engine members of a destroyed object, such as
        /// transform.
        /// </summary>
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        // Unity's rule: a destroyed object compares equal to null.
        static bool Same(Object a, Object b)
        {
            bool a_null = a is null, b_null = b is null;
            if (a_null && b_null) return true;
            if (b_null) return a.destroyed;
            if (a_null) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        static Object Clone(Object original)
        {
            if (original is null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                var copy = (Object)Serializer.CloneObject(original, new Dictionary<object, object>());
                copy.destroyed = false;
                return copy;
            }
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(root, null, map, pairs);
            foreach (var pair in pairs)
                Serializer.CopyFields(pair.Key, pair.Value, map);
            clone.name = root.name + "(Clone)";
            Engine.Activated(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active_self = source.active_self;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (var c in source.components)
            {
                Component d = c is Transform ? copy.transform : copy.AttachNew(c.GetType());
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            if (parent != null)
                parent.AttachChild(copy.transform, -1);
            foreach (var child in source.transform.children.ToArray())
                CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            // An asset GameObject, such as one made by CreatePrefab, is destroyed here too; Unity
            // refuses to destroy assets unless allowDestroyingAssets is passed.
            if (obj is GameObject g) g.DestroyNow();
            else if (obj is Component c) c.gameObject?.RemoveComponent(c);
            else if (!(obj is null)) obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var g in GameObject.all.ToArray())
            {
                if (g.destroyed || g.IsAsset || !g.activeInHierarchy) continue;
                if (g is T tg) found.Add(tg);
                foreach (var c in g.components)
                    if (c is T tc) found.Add(tc);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal bool asset;
        Transform _transform;

        /// <summary>
        /// Tag and layer are plain fields with no checks; Unity throws when an undefined tag is
        /// assigned and reports an error for a layer outside 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            _transform.owner = this;
            this.components.Add(_transform);
            all.Add(this);
            foreach (var t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
        }

        /// <summary>A GameObject held as an asset (a prefab): outside the scene until instantiated.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { asset = true };
        }

        internal bool IsAsset => transform.root.gameObject.asset;

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => active_self;
        public bool activeInHierarchy => !destroyed && active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.TakeOver(_transform);
                    components[components.IndexOf(_transform)] = rect;
                    _transform = rect;
                }
                return _transform;
            }
            // DisallowMultipleComponent is not checked, so a second such component is added; Unity
            // refuses it and adds nothing.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component c = AttachNew(type);
            if (!IsAsset && activeInHierarchy && c is MonoBehaviour m)
                Engine.Awaken(m);
            return c;
        }

        internal Component AttachNew(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.components.OfType<T>());
            foreach (var child in g.transform.children)
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            // Every object up the chain is searched, active or not; Unity's GetComponentInParent
            // skips inactive GameObjects unless includeInactive is true.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            var before = Subtree().Where(g => g.activeInHierarchy).ToList();
            active_self = value;
            if (value)
                Engine.Activated(this);
            else
                foreach (var g in before)
                    Engine.Deactivated(g);
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Subtree())
                    yield return g;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Components are searched even when the GameObject is inactive; Unity sends no message
            // to inactive objects.
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
            {
                for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                    if (method == null) continue;
                    received = true;
                    Engine.Call(m, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                    break;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void RemoveComponent(Component c)
        {
            // A Transform is left in place with no message; Unity logs an error when asked to
            // destroy a Transform component.
            if (c.destroyed || c is Transform) return;
            if (c is MonoBehaviour m)
                Engine.Destroying(m, activeInHierarchy && !IsAsset);
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            bool live = activeInHierarchy && !IsAsset;
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                Engine.Destroying(m, live);
            transform.parent?.children.Remove(transform);
            foreach (var c in components)
                c.destroyed = true;
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        internal override string GetName() => owner != null ? owner.name : base.GetName();
        internal override void SetName(string value)
        {
            if (owner != null) owner.name = value;
            else base.SetName(value);
        }

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour m && owner != null && !owner.IsAsset && owner.activeInHierarchy)
                    Engine.EnabledChanged(m, value);
            }
        }

        public bool isActiveAndEnabled => _enabled && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(x => x.method_name == methodName).ToArray())
                c.Stop();
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray())
                c.Stop();
        }

        public static void print(object message) => Debug.Log(message);
    }
}
