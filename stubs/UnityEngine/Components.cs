// Stand-in for the Unity engine's cameras, colliders, meshes, renderers, materials, textures, audio
// and UI text: data and geometry only. Nothing is drawn, and the audio device is not rebuilt: each
// clip that a source starts is written to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Always orthographic: the ray starts on the camera's own plane at the screen point and
        /// runs along forward, whereas Unity casts a perspective ray unless the camera is set
        /// orthographic.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            var offset = new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (position.y / Screen.height * 2f - 1f) * orthographicSize, 0f);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }
    }

    public class Collider : Component
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Hits the collider's world bounds (slab test) within maxDistance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Tests only the axis-aligned world bounds and fills no hit data, whereas Unity tests
            // the collider's own shape and reports where it was hit.
            hitInfo = new RaycastHit();
            float near = 0f, far = maxDistance;
            var min = bounds.min;
            var max = bounds.max;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < low[axis] || origin[axis] > high[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (low[axis] - origin[axis]) / direction[axis], t2 = (high[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation and scale, unlike Unity's BoxCollider, which
        /// turns and scales with its object.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    /// <summary>Keeps copies of the arrays set, as Unity's mesh does.</summary>
    public class Mesh : Object
    {
        Vector3[] _vertices;
        Vector2[] _uv, _uv2;
        Color32[] _colors32;

        static T[] Copy<T>(T[] array) { return (T[])array?.Clone(); }

        public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); } }
        public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(_uv2); } set { _uv2 = Copy(value); } }
        public Color32[] colors32 { get { return Copy(_colors32); } set { _colors32 = Copy(value); } }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material _instance;

        /// <summary>The renderer's own copy of sharedMaterial, made on first read.</summary>
        public Material material
        {
            get
            {
                if (_instance == null || sharedMaterial != _instance)
                {
                    _instance = new Material(sharedMaterial);
                    sharedMaterial = _instance;
                }
                return _instance;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<int, object> _properties = new Dictionary<int, object>();

        /// <summary>A copy of source; a blank material when source is null.</summary>
        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                mainTexture = source.mainTexture;
                _properties = new Dictionary<int, object>(source._properties);
            }
        }

        public void SetVector(int nameID, Vector4 value) { _properties[nameID] = value; }
        public Vector4 GetVector(int nameID) { return _properties.TryGetValue(nameID, out var value) ? (Vector4)value : default(Vector4); }
        public void SetTexture(int nameID, Texture value) { _properties[nameID] = value; }
        public Texture GetTexture(int nameID) { return _properties.TryGetValue(nameID, out var value) ? (Texture)value : null; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        Color32[] _pixels, _applied;

        public Texture2D(int width, int height)
        {
            _pixels = new Color32[width * height];
            _applied = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors) { _pixels = (Color32[])colors.Clone(); }
        /// <summary>
        /// Returns the pixels as of the last Apply, unlike Unity, where GetPixels32 already sees
        /// SetPixels32 changes made before Apply.
        /// </summary>
        public Color32[] GetPixels32() { return (Color32[])_applied.Clone(); }
        public void Apply() { _applied = (Color32[])_pixels.Clone(); }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out var id))
            {
                _ids[name] = id = _ids.Count + 1;
            }
            return id;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        /// <summary>
        /// Stays true after a non-looping clip would have ended, until Stop is called; in Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Sound: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace Unity.IL2CPP.CompilerServices
{
    public enum Option
    {
        NullChecks = 1,
        ArrayBoundsChecks = 2,
        DivideByZeroChecks = 3
    }

    /// <summary>Tells the IL2CPP compiler which checks to leave out; nothing here reads it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class Il2CppSetOptionAttribute : Attribute
    {
        public Il2CppSetOptionAttribute(Option option, object value)
        {
        }
    }
}
