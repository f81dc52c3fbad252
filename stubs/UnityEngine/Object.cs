// Stand-in for Unity's UnityEngine: not Unity itself. Objects, game objects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        internal bool destroyed;
        int id = ++next_id;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;
        internal void renew() => id = ++next_id;

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed, b_null = b is null || b.destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Host.Clone(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Host.Clone(original, parent, true, (position, rotation));

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Host.Destroy(obj, Time.time + t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
            => Host.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => typeof(T) == typeof(GameObject) ? new Object[] { g } : g.components.ToArray())
                .OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true, kept, asset;
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag that is not
        /// defined is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.attach(this);
            Host.Register(this);
            foreach (var c in components) if (c != t.GetType()) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active_self;
        public bool activeInHierarchy => !destroyed && active_self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool in_scene => !transform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            active_self = value;
            Host.Refresh(this);
        }
        /// <summary>
        /// A tag that is not defined just gives false here, while Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.become_rect();
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour) Host.fill_serialized(c, type, 0);
            c.attach(this);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
            => transform.subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        /// <summary>
        /// Game objects are searched here even when inactive, while Unity's GetComponentInParent
        /// without includeInactive skips inactive game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            // Trimming the slashes means a leading '/' does not limit the match to root objects
            // here, unlike Unity, where "/name" only finds a root object.
            var parts = name.Trim('/').Split('/');
            foreach (var g in Host.SceneObjects())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                var t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives an empty array here, and null from FindWithTag, while
        /// Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => Host.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        GameObject _game_object;
        public GameObject gameObject => _game_object;
        public Transform transform => _game_object.transform;
        public override string name { get => _game_object.name; set => _game_object.name = value; }
        public string tag { get => _game_object.tag; set => _game_object.tag = value; }

        internal virtual void attach(GameObject go)
        {
            _game_object = go;
            go.components.Add(this);
        }
        internal void set_game_object(GameObject go) => _game_object = go;
        // the stand-in's own components copy their state when a hierarchy is cloned
        internal virtual Component copy_for(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.renew();
            c.after_copy();
            c.attach(go);
            return c;
        }
        internal virtual void after_copy() { }

        public bool CompareTag(string t) => _game_object.tag == t;
        public T GetComponent<T>() => _game_object.GetComponent<T>();
        public Component GetComponent(Type type) => _game_object.GetComponent(type);
        public Component GetComponent(string type) => _game_object.GetComponent(type);
        public T[] GetComponents<T>() => _game_object.GetComponents<T>();
        public T GetComponentInChildren<T>() => _game_object.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _game_object.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _game_object.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _game_object.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour) Host.Refresh(gameObject);
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, running, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) => routine?.stop();
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray()) if (c.root == routine) c.stop();
        }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.stop();
        }
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local_position, local_scale = Vector3.one;
        Quaternion local_rotation = Quaternion.identity;

        // a UI object's RectTransform takes the place of its Transform
        internal RectTransform become_rect()
        {
            var rt = new RectTransform();
            rt.copy_local(this);
            gameObject.components[0] = rt;
            rt.set_game_object(gameObject);
            rt._parent = _parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = rt;
            rt.children.AddRange(children);
            foreach (var c in children) c._parent = rt;
            return rt;
        }
        void copy_local(Transform from)
        {
            local_position = from.local_position;
            local_rotation = from.local_rotation;
            local_scale = from.local_scale;
        }

        internal override Component copy_for(GameObject go)
        {
            var t = (Transform)go.components[0];
            t.copy_local(this);
            return t;
        }

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent is null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.subtree()));

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            Host.changed();
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                local_scale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
            }
            Host.Refresh(gameObject);
        }
        static float div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get => local_position; set => local_position = value; }
        public Quaternion localRotation { get => local_rotation; set => local_rotation = value; }
        public Vector3 localScale { get => local_scale; set => local_scale = value; }
        public Vector3 localEulerAngles { get => local_rotation.eulerAngles; set => local_rotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent == null ? local_position : _parent.TransformPoint(local_position);
            set => local_position = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? local_rotation : _parent.rotation * local_rotation;
            set => local_rotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? local_scale : Vector3.Scale(_parent.lossyScale, local_scale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 x = local_position + local_rotation * Vector3.Scale(local_scale, p);
            return _parent == null ? x : _parent.TransformPoint(x);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 x = _parent == null ? w : _parent.InverseTransformPoint(w);
            x = Quaternion.Inverse(local_rotation) * (x - local_position);
            return new Vector3(div(x.x, local_scale.x), div(x.y, local_scale.y), div(x.z, local_scale.z));
        }
    }
}
