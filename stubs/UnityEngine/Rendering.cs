// Stand-in for Unity's UnityEngine: not Unity itself. Rendering as state only: nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Both sizes are fixed numbers that code can overwrite here, unlike Unity, where they are
        /// read-only and follow the real window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        // each renderer gets its own copy of its material the first time it is asked for
        public Material material
        {
            get
            {
                if (_material == null) _material = new Material();
                else if (!own) _material = new Material(_material);
                own = true;
                return _material;
            }
            set { _material = value; own = false; }
        }
        bool own;
        public Material sharedMaterial { get => _material; set => material = value; }
        internal override void after_copy() => own = false;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        /// <summary>
        /// The box is a unit square scaled by the transform and ignores the sprite, unlike Unity,
        /// where a sprite renderer's bounds come from the sprite's size.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(Vector3.one, transform.lossyScale));
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        internal override void after_copy()
        {
            base.after_copy();
            positions = (Vector3[])positions.Clone();
        }
        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] list)
        {
            positionCount = list.Length;
            list.CopyTo(positions, 0);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Orthographic math is used even when orthographic is false, unlike Unity, which
            // projects through the field of view for a perspective camera.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string layer_name, state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => name == state || name == layer_name + "." + state;
    }

    // no clips exist: a state lasts one second of normalized time and fires no events
    public class Animator : Behaviour
    {
        // layers by index; a name's layer is told by its "Layer.state" path, "Base Layer" being 0
        List<string> layer_names = new List<string> { "Base Layer" };
        Dictionary<int, (string state, float started)> layers = new Dictionary<int, (string, float)>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;

        internal override void after_copy()
        {
            layer_names = new List<string>(layer_names);
            layers = new Dictionary<int, (string, float)>(layers);
            parameters = new Dictionary<string, object>(parameters);
        }

        public void Play(string state) => Play(state, -1, 0);
        public void Play(string state, int layer) => Play(state, layer, 0);
        public void Play(string state, int layer, float normalizedTime)
        {
            int dot = state.IndexOf('.');
            if (dot >= 0)
            {
                string layer_name = state.Substring(0, dot);
                if (!layer_names.Contains(layer_name)) layer_names.Add(layer_name);
                if (layer < 0) layer = layer_names.IndexOf(layer_name);
                state = state.Substring(dot + 1);
            }
            if (layer < 0) layer = 0;
            layers[layer] = (state, Time.time - normalizedTime / (speed == 0 ? 1 : speed));
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            string layer_name = layer < layer_names.Count ? layer_names[layer] : "Layer " + layer;
            if (!layers.TryGetValue(layer, out var s)) return new AnimatorStateInfo { layer_name = layer_name, state = "" };
            return new AnimatorStateInfo { layer_name = layer_name, state = s.state, normalizedTime = (Time.time - s.started) * speed };
        }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class GUI
    {
        public static string TextArea(Rect position, string text) => text;
    }
}
