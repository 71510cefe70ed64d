// Plain stand-ins for the parts of Unity that are not rebuilt: cameras, renderers, sprites and
// textures (pixels kept, PNG through StbImageWriteSharp), sound timing, gravity for Rigidbody2D,
// the device cameras, WWW, terrain alphamaps and the Java bridge, which prints each call.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Ignores enabled, where Unity's Camera.main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// A zero-size box at the position, where Unity gives the world-space box around what is
        /// drawn.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        /// <summary>
        /// Centred on the position, ignoring pivot, rotation and scale, unlike Unity's world-space
        /// box.
        /// </summary>
        public override Bounds bounds => sprite == null ? base.bounds
            : new Bounds(transform.position, new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit));
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// Drops pivot, which Unity's Sprite keeps.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Rows run from the bottom up, as in Unity.
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) =>
            Enumerable.Range(0, blockWidth * blockHeight).Select(i => pixels[(y + i / blockWidth) * width + x + i % blockWidth]).ToArray();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        /// <summary>
        /// Does nothing, as Unity's Apply uploads to the GPU and the pixels here are read directly.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var rgba = Enumerable.Range(0, pixels.Length).SelectMany(i =>
            {
                Color32 c = pixels[(height - 1 - i / width) * width + i % width];
                return new[] { c.r, c.g, c.b, c.a };
            }).ToArray();
            using var png = new MemoryStream();
            new ImageWriter().WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    /// <summary>Draws nothing: it counts as playing for duration seconds after Play.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 0.5f;
        double played = double.NegativeInfinity;
        public bool isPlaying => Time.now - played < duration;
        public void Play() => played = Time.now;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing: a clip counts as playing until its length has passed, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        bool playing;
        double start;

        public bool isPlaying => playing && clip != null && (loop || Time.now - start < clip.length);
        public float time { get => playing ? (float)(Time.now - start) : 0; set => start = Time.now - value; }

        public void Play()
        {
            playing = true;
            start = Time.now;
        }
        public void Stop() => playing = false;
        /// <summary>
        /// Same as Stop here, so time reads 0 afterwards, where Unity keeps the paused position.
        /// </summary>
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip oneShot) { }
    }

    /// <summary>Gravity only: no collisions.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        void FixedUpdate()
        {
            velocity.y -= 9.81f * gravityScale * Time.fixedDeltaTime;
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
        }

        void OnDisable() => velocity = default;
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>One back and one front camera; the feed is as requested, else 640 by 480, upright and not mirrored.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[]
        {
            new WebCamDevice { name = "Back Camera" },
            new WebCamDevice { name = "Front Camera", isFrontFacing = true }
        };

        public string deviceName { get; private set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;

        public WebCamTexture() : this(devices[0].name, 640, 480, 30) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = string.IsNullOrEmpty(deviceName) ? devices[0].name : deviceName;
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    /// <summary>A GET through HttpClient; error is set when it fails.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<HttpResponseMessage> request;

        public WWW(string url) => request = new HttpClient().GetAsync(url);

        public override bool keepWaiting => !request.IsCompleted;
        public string error => request.IsFaulted ? request.Exception.InnerException.Message
            : request.IsCompleted && !request.Result.IsSuccessStatusCode ? request.Result.ReasonPhrase : null;
    }

    public class TerrainData : Object
    {
        float[,,] alphamaps;

        public int alphamapResolution { get; set; } = 16;
        public int alphamapLayers { get; set; } = 1;
        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;

        float[,,] Maps => alphamaps ??= new float[alphamapWidth, alphamapHeight, alphamapLayers];

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            // Indexed [x, y, layer], where Unity's alphamaps are [y, x, layer], so the two are
            // transposed.
            var part = new float[width, height, alphamapLayers];
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                    for (int l = 0; l < alphamapLayers; l++) part[i, j, l] = Maps[x + i, y + j, l];
            return part;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int l = 0; l < alphamapLayers; l++) Maps[x + i, y + j, l] = map[i, j, l];
        }
    }

    /// <summary>No Java here: each call prints Class.Method(args).</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) => this.className = className;

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine($"{className}.{methodName}({string.Join(", ", args)})");

        /// <summary>
        /// Fits only a T that AndroidJavaObject casts to; any other T throws InvalidCastException,
        /// where Unity reads the field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);
    }
}
