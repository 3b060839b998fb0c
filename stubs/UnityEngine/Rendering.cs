// Stand-in for the parts of the Unity engine that only draw or play: renderers, materials,
// textures, sprites, lights, audio, animators, particles and line renderers hold their state and
// draw nothing; an animator plays the clips that its triggers name (a path and events). Cameras project for real (the game maps between world and screen), and
// GeometryUtility tests bounds against a camera's view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null when it finds no
        /// shader of that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only the shader and color are copied in this stub, while Unity's copy constructor copies
        /// all of the source's properties, including its texture and the values set by name.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; }
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetColor(string name, Color value) => props[name] = value;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Reads nothing in this stub, while Unity copies pixels from the active render target into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public byte[] EncodeToPNG() => BlankPng(width, height);

        /// <summary>A blank (black, greyscale) PNG image of the size: what is drawn is not kept here.</summary>
        internal static byte[] BlankPng(int width, int height)
        {
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                uint crc = 0xFFFFFFFF;
                foreach (byte b in body)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
                png.Write(BigEndian((uint)data.Length));
                png.Write(body);
                png.Write(BigEndian(~crc));
            }
            var pixels = new System.IO.MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Fastest))
                for (int row = 0; row < height; row++) zlib.Write(new byte[width + 1]);
            Chunk("IHDR", BigEndian((uint)width).Concat(BigEndian((uint)height)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
            Chunk("IDAT", pixels.ToArray());
            Chunk("IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture { width = width, height = height };
        public static void ReleaseTemporary(RenderTexture texture) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public Material material;
        /// <summary>The renderer's materials: here its one material, which Unity's array holds first.</summary>
        public Material[] materials
        {
            get => material != null ? new[] { material } : new Material[0];
            set => material = value.Length > 0 ? value[0] : null;
        }
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Without a collider this is a unit box at the object's position, where Unity gives the
        /// bounds of what the renderer draws; with a collider it is the collider's bounds.
        /// </summary>
        public Bounds bounds => GetComponent<Collider>()?.bounds ?? new Bounds(transform.position, Vector3.one);
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class Projector : Behaviour
    {
        public Material material;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float startedAt = -1;
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop, mute;
        /// <summary>
        /// Playback here is measured by Time.time against the clip's length, so pitch has no
        /// effect, unlike Unity, where pitch changes how long a clip plays.
        /// </summary>
        public bool isPlaying => startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length);
        public void Play() => startedAt = Time.time;
        public void Stop() => startedAt = -1;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1;
    }

    /// <summary>At its time in a clip, the function of that name is called on the animated object's scripts.</summary>
    public class AnimationEvent
    {
        public float time, floatParameter;
        public string functionName;
    }

    /// <summary>
    /// A clip as the animator plays it: its length, the local positions that it moves its object
    /// through (spread evenly over the length, in place of curves), and its events.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length;
        public Vector3[] localPositions = new Vector3[0];
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> playing = new List<Animator>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        /// <summary>The controller's clips: a trigger of a clip's name plays it once.</summary>
        public AnimationClip[] clips = new AnimationClip[0];
        AnimationClip clip;
        float clipTime;
        bool inPlayback;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            AnimationClip next = clips.FirstOrDefault(c => c.name == name);
            if (next == null) return;
            clip = next;
            clipTime = 0;
            if (!playing.Contains(this)) playing.Add(this);
        }
        public void SetLayerWeight(int layer, float weight) => parameters["layer" + layer] = weight;
        /// <summary>
        /// Only the state's name is recorded: unlike Unity, no state is entered and nothing moves,
        /// since clips here start only through SetTrigger.
        /// </summary>
        public void Play(string stateName) => parameters["state"] = stateName;
        public void Play(string stateName, int layer) => parameters["state"] = stateName;
        /// <summary>Holds the clip where it is until StopPlayback.</summary>
        public void StartPlayback() => inPlayback = true;
        public void StopPlayback() => inPlayback = false;

        /// <summary>Unity's animation step after Update: moves the object along the clip and calls the events passed.</summary>
        internal void Tick(float deltaTime)
        {
            if (destroyed) playing.Remove(this);
            if (destroyed || inPlayback || !isActiveAndEnabled) return;
            float before = clipTime;
            clipTime = Math.Min(clip.length, clipTime + deltaTime * speed);
            Vector3[] points = clip.localPositions;
            if (points.Length > 1)
            {
                float at = clipTime / clip.length * (points.Length - 1);
                int i = Math.Min((int)at, points.Length - 2);
                transform.localPosition = Vector3.Lerp(points[i], points[i + 1], at - i);
            }
            foreach (AnimationEvent e in clip.events.Where(e => e.time > before && e.time <= clipTime))
                foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) Lifecycle.Call(mb, e.functionName, e.floatParameter);
            if (clipTime >= clip.length) playing.Remove(this);
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Reports success and plays nothing, where Unity returns false when there is no clip to
        /// play.
        /// </summary>
        public bool Play() => true;
        public void Rewind() { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public float startSize = 1, startLifetime = 5, emissionRate = 10;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Pause() => playing = false;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        public RenderTexture targetTexture;
        public void Render() { }

        public Camera() { all.Add(this); }
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }
        /// <summary>
        /// Always the screen's ratio here, ignoring targetTexture, whereas Unity uses the size of
        /// the texture that a camera renders to.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Camera space: x right, y up, z forward (depth).</summary>
        Vector3 ToView(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 FromView(Vector3 view) => transform.position + transform.rotation * view;
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = ToView(world);
            float hh = HalfHeight(v.z), hw = hh * aspect;
            return new Vector3((v.x / hw + 1) / 2 * Screen.width, (v.y / hh + 1) / 2 * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float hh = HalfHeight(screen.z), hw = hh * aspect;
            return FromView(new Vector3((screen.x / Screen.width * 2 - 1) * hw, (screen.y / Screen.height * 2 - 1) * hh, screen.z));
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, farClipPlane));
            return new Ray(near, far - near);
        }

        /// <summary>The view's six planes, normals pointing inside: left, right, bottom, top, near, far.</summary>
        internal Plane[] FrustumPlanes()
        {
            Vector3 pos = transform.position, f = transform.forward, r = transform.right, u = transform.up;
            var planes = new List<Plane>();
            if (orthographic)
            {
                float hh = orthographicSize, hw = hh * aspect;
                planes.Add(new Plane(r, pos - r * hw));
                planes.Add(new Plane(-r, pos + r * hw));
                planes.Add(new Plane(u, pos - u * hh));
                planes.Add(new Plane(-u, pos + u * hh));
            }
            else
            {
                float th = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), tw = th * aspect;
                planes.Add(new Plane(Vector3.Cross(u, f - r * tw), pos));
                planes.Add(new Plane(Vector3.Cross(f + r * tw, u), pos));
                planes.Add(new Plane(Vector3.Cross(f - u * th, r), pos));
                planes.Add(new Plane(Vector3.Cross(r, f + u * th), pos));
            }
            planes.Add(new Plane(f, pos + f * nearClipPlane));
            planes.Add(new Plane(-f, pos + f * farClipPlane));
            return planes.ToArray();
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.FrustumPlanes();

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 farthest = bounds.center + Vector3.Scale(bounds.extents,
                    new Vector3(Math.Sign(p.normal.x), Math.Sign(p.normal.y), Math.Sign(p.normal.z)));
                if (p.GetDistanceToPoint(farthest) < 0) return false;
            }
            return true;
        }
    }
}
