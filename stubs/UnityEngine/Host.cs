// Stand-in for Unity's UnityEngine: not Unity itself. Host is not a Unity API: it is the frame loop that
// the program's start and the tests call in place of the Unity player (scene building, prefabs, keys, time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroy_queue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> scene_loads = new List<AsyncOperation>();
        static int building;
        static float fixed_accumulator;

        // seconds of one frame, unscaled
        public static float frame_time = 1f / 60f;
        public static bool quit;
        // every line Debug printed since the last Reset
        public static readonly List<string> log = new List<string>();

        // forgets every object, scene, key and second: a new player
        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
            changed();
            destroy_queue.Clear();
            scenes.Clear();
            scene_loads.Clear();
            log.Clear();
            building = 0;
            fixed_accumulator = 0;
            quit = false;
            Time.reset();
            // Random gets the same seed of zero on every Reset, so runs repeat, whereas Unity
            // seeds its Random differently from one run to the next.
            Random.InitState(0);
            Input.reset();
            Physics2D.reset();
            LayerMask.reset();
            SceneManager.reset();
            Application.reset();
        }

        // builds objects as a scene or prefab holds them: Awake and OnEnable run once all is built
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                building--;
                if (building == 0)
                    foreach (var g in objects.ToList()) if (g.transform.parent == null) Refresh(g);
            }
        }

        // a prefab: an object that is not in the scene; Instantiate makes live copies of it
        public static GameObject Prefab(string name)
        {
            building++;
            var g = new GameObject(name) { asset = true };
            changed();
            building--;
            return g;
        }

        // registers the builder of a scene that SceneManager loads by name
        public static void Scene(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// Time moves on by the fixed frame_time on every Step, whatever the wall clock does,
        /// unlike Unity, which measures each frame's real duration.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = frame_time;
            Time.unscaledTime += frame_time;
            Time.deltaTime = frame_time * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.next_frame();

            start_new();
            fixed_accumulator += Time.deltaTime;
            float dt = Time.deltaTime;
            // Nothing caps how many fixed steps one frame may catch up, unlike Unity, which limits
            // a frame's time through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixed_accumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixed_accumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                each_running("FixedUpdate");
                Physics2D.simulate(Time.fixedDeltaTime);
                resume(Coroutine.Phase.Fixed);
            }
            Time.deltaTime = dt;
            start_new();
            each_running("Update");
            resume(Coroutine.Phase.Update);
            each_running("LateUpdate");
            load_scenes();
            resume(Coroutine.Phase.EndOfFrame);
            destroy_due();
        }

        // steps the loop for the given seconds, or until the program quits
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frame_time - 1e-4);
            for (int i = 0; i < frames && !quit; i++) Step();
        }

        public static void Hold(KeyCode key) => Input.held.Add(key);
        public static void Release(KeyCode key) => Input.held.Remove(key);
        public static void Press(KeyCode key, float seconds = 0)
        {
            Hold(key);
            Step();
            Run(seconds);
            Release(key);
            Step();
        }
        public static Vector3 mouse_position { get => Input.mousePosition; set => Input.mousePosition = value; }
        public static float scroll { get => Input.scroll; set => Input.scroll = value; }

        // ---- inside the stand-in ----

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            changed();
        }
        // the live objects of the scene, listed anew after any object comes, goes or changes parent
        static List<GameObject> scene_objects;
        internal static void changed() => scene_objects = null;
        internal static List<GameObject> SceneObjects() => scene_objects ??= objects.Where(g => !g.destroyed && g.in_scene).ToList();
        internal static bool is_building => building > 0;

        static List<MonoBehaviour> behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in SceneObjects())
                foreach (var c in g.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        // brings each script of the subtree to the state its object and flag ask for: Awake, OnEnable, OnDisable
        internal static void Refresh(GameObject g)
        {
            if (building > 0 || g.destroyed) return;
            foreach (var t in g.transform.subtree())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    refresh(mb);
        }

        static void refresh(MonoBehaviour mb)
        {
            var g = mb.gameObject;
            bool live = !mb.destroyed && g.in_scene && g.activeInHierarchy;
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                send(mb, "Awake");
            }
            bool run = !mb.destroyed && g.in_scene && g.activeInHierarchy && mb.enabled;
            if (run && !mb.running)
            {
                mb.running = true;
                send(mb, "OnEnable");
            }
            else if (!run && mb.running)
            {
                mb.running = false;
                send(mb, "OnDisable");
            }
            if (!g.activeInHierarchy || mb.destroyed) mb.StopAllCoroutines();
        }

        static MethodInfo find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsAbstract);
            return methods[(type, name)] = m;
        }

        // calls a message of a script, as Unity does, whatever the method's access
        internal static object send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = find(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void send_to_object(GameObject g, string name, object arg)
        {
            if (g.destroyed) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.awoken) send(mb, name, arg);
        }

        static void start_new()
        {
            foreach (var mb in behaviours())
                if (mb.running && !mb.started)
                {
                    mb.started = true;
                    if (send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
        }

        static void each_running(string message)
        {
            foreach (var mb in behaviours())
                if (mb.running && mb.started && !mb.destroyed) send(mb, message);
        }

        static void resume(Coroutine.Phase phase)
        {
            foreach (var c in behaviours().SelectMany(mb => mb.coroutines).ToList())
                if (c.ready(phase)) c.step();
        }

        internal static void Destroy(Object obj, float at)
        {
            // A GameObject destroyed while a Build or Instantiate is under way goes at once,
            // whereas Unity's Destroy always waits until after the current Update loop.
            if (building > 0 && obj is GameObject) destroy_now(obj);
            else destroy_queue.Add((obj, at));
        }

        static void destroy_due()
        {
            var due = destroy_queue.Where(d => d.at <= Time.time).ToList();
            destroy_queue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) destroy_now(d.obj);
        }

        internal static void destroy_now(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour mb) gone(new[] { mb });
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)obj;
            var all = g.transform.subtree().Select(t => t.gameObject).ToList();
            gone(all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList());
            Physics2D.forget(all.SelectMany(x => x.components.OfType<Collider2D>()).ToList());
            g.transform.SetParent(null, true);
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var comp in x.components) comp.destroyed = true;
                objects.Remove(x);
            }
            changed();
        }

        static void gone(IList<MonoBehaviour> list)
        {
            foreach (var mb in list)
                if (mb.running)
                {
                    mb.running = false;
                    send(mb, "OnDisable");
                }
            foreach (var mb in list)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) send(mb, "OnDestroy");
                mb.destroyed = true;
            }
        }

        static void load_scenes()
        {
            foreach (var op in scene_loads.ToList())
            {
                scene_loads.Remove(op);
                foreach (var g in SceneObjects().Where(g => g.transform.parent == null && !g.kept).ToList()) destroy_now(g);
                SceneManager.active = new Scene(op.scene);
                if (scenes.TryGetValue(op.scene, out var build)) Build(build);
                else Debug.Log($"Scene '{op.scene}' has no builder: it is empty");
                op.isDone = true;
                SceneManager.loaded(SceneManager.active);
            }
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Transform parent, bool placed, (Vector3 pos, Quaternion rot)? pose) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            building++;
            try
            {
                clone = copy_tree(src, map);
                // Only the serialized fields are copied here, with no call to OnBeforeSerialize or
                // OnAfterDeserialize, unlike Unity's Instantiate, which runs those
                // ISerializationCallbackReceiver callbacks.
                foreach (var pair in map.ToList())
                    if (pair.Key is MonoBehaviour) copy_fields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                clone.name = src.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                else
                {
                    clone.transform.position = src.transform.position;
                    clone.transform.rotation = src.transform.rotation;
                }
                if (placed)
                {
                    clone.transform.position = pose.Value.pos;
                    clone.transform.rotation = pose.Value.rot;
                }
            }
            finally { building--; }
            Refresh(clone);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject copy_tree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = src.tag, layer = src.layer, active_self = src.active_self };
            map[src] = g;
            foreach (var c in src.components.Where(c => !c.destroyed))
            {
                Component d;
                if (c is MonoBehaviour mb)
                {
                    d = (Component)Activator.CreateInstance(c.GetType(), true);
                    d.attach(g);
                    ((Behaviour)d).enabled = mb.enabled;
                }
                else d = c.copy_for(g);
                map[c] = d;
            }
            foreach (var child in src.transform.children)
                copy_tree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static readonly object skip = new object();

        static bool serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized;

        // Unity never leaves a serialized string, list, array or [Serializable] class empty: it makes one,
        // inside the [Serializable] classes that field initializers made too
        internal static void fill_serialized(object o, Type type, int depth)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serialized(f)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(o);
                    if (value != null)
                    {
                        if (depth < 7 && ft.IsClass && ft != typeof(string) && !ft.IsGenericType && ft.IsDefined(typeof(SerializableAttribute), false)
                            && !typeof(Object).IsAssignableFrom(ft)) fill_serialized(value, value.GetType(), depth + 1);
                        continue;
                    }
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (depth < 7 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                             && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var v = Activator.CreateInstance(ft);
                        fill_serialized(v, ft, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        static void copy_fields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serialized(f)) continue;
                    var v = copy_value(f.GetValue(src), f.FieldType, map, depth);
                    if (v != skip) f.SetValue(dst, v);
                }
        }

        // a serialized value as Unity copies it: references into the copied hierarchy point at the copies
        static object copy_value(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return v is Object o && o ? (map.TryGetValue(o, out var m) ? m : o) : null;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType && type.Namespace == "UnityEngine")
                return v;
            // Unity gives up at ten levels of nesting, but this copy stops sooner. A class field
            // nested past this depth keeps the value that the fresh copy's constructor gave it. A
            // list or array that holds such a value is skipped whole.
            if (depth > 7) return skip;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                if (v == null) return Array.CreateInstance(type.GetElementType(), 0);
                var a = (Array)v;
                var r = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = copy_value(a.GetValue(i), type.GetElementType(), map, depth + 1);
                    if (e == skip) return skip;
                    r.SetValue(e, i);
                }
                return r;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(type);
                if (v == null) return r;
                foreach (var x in (IList)v)
                {
                    var e = copy_value(x, type.GetGenericArguments()[0], map, depth + 1);
                    if (e == skip) return skip;
                    r.Add(e);
                }
                return r;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsInterface && !typeof(Delegate).IsAssignableFrom(type)
                && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                if (v == null && !type.IsValueType) v = Activator.CreateInstance(type, true);
                var r = type.IsValueType ? v : Activator.CreateInstance(type, true);
                object boxed = r;
                copy_fields(v, boxed, type, map, depth + 1);
                return boxed;
            }
            return skip;
        }
    }
}
