// Stand-in for Unity's assets and media components: textures, sprites, fonts, audio, legacy Animation, Animator, Camera, Canvas (no rendering, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity textures, sprites, fonts, audio, animation, cameras and canvases as plain
    /// data, with no rendering or sound; audio and animation only track whether something counts as
    /// playing, based on elapsed time.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, ETC_RGB4 = 34 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    /// <summary>A blank texture of the given size; LoadImage reads a PNG's size.</summary>
    public class Texture2D : Texture
    {
        Color[] m_pPixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; } = TextureFormat.RGBA32;
        Color[] Pixels => m_pPixels != null && m_pPixels.Length == width * height ? m_pPixels : m_pPixels = new Color[width * height];
        public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors.Length == width * height) m_pPixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { this.width = width; this.height = height; return true; }
        /// <summary>
        /// Reads only the width and height from a PNG header and decodes no pixels; JPG data
        /// returns false, unlike Unity, which decodes both PNG and JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
        /// <summary>
        /// Returns an empty array, unlike Unity, which returns encoded PNG bytes.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize => 16;
    }
    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source?.name; color = source?.color ?? Color.white; }
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public sealed class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;
        public int samples => (int)(length * frequency);
    }

    /// <summary>Plays nothing: records what would play in AudioSource.Log; a non-looping clip counts as playing for its length (real time).</summary>
    public sealed class AudioSource : Behaviour
    {
        /// <summary>Stand-in's own: "Play clip", "PlayOneShot clip", "Stop clip" lines since the last EngineLoop.Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;
        bool m_bPlaying;
        float m_fEnd;
        static string N(AudioClip c) => c == null ? "(none)" : c.name;
        public bool isPlaying => m_bPlaying && clip != null && (loop || Time.realtimeSinceStartup < m_fEnd);
        public void Play() { m_bPlaying = true; m_fEnd = Time.realtimeSinceStartup + (clip != null ? clip.length : 0); Log.Add("Play " + N(clip)); }
        /// <summary>
        /// Both delayed overloads ignore the delay and start at once, unlike Unity.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Stop() { if (m_bPlaying) Log.Add("Stop " + N(clip)); m_bPlaying = false; }
        public void Pause() => m_bPlaying = false;
        public void UnPause() => m_bPlaying = true;
        public void PlayOneShot(AudioClip clip) => Log.Add("PlayOneShot " + N(clip));
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);
        /// <summary>
        /// Only logs: no temporary object is created, unlike Unity.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Log.Add("PlayOneShot " + N(clip));
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => PlayClipAtPoint(clip, position);
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public bool legacy = true;
        public WrapMode wrapMode;
    }

    /// <summary>Legacy animation: Play marks the clip playing for its length (1 s unless the clip says otherwise); the default clip plays on every enable.</summary>
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationClip> m_pClips = new Dictionary<string, AnimationClip>();
        string m_strCurrent;
        float m_fEnd;

        void OnEnable() { if (playAutomatically) Play(); }
        public bool isPlaying => m_strCurrent != null && Time.time < m_fEnd;
        public bool IsPlaying(string name) => isPlaying && m_strCurrent == name;
        public bool Play() => Play(clip != null ? clip.name : "");
        /// <summary>
        /// Returns true and plays for 1 s even for a name with no clip, unlike Unity, which returns
        /// false when nothing can be played.
        /// </summary>
        public bool Play(string animation)
        {
            m_pClips.TryGetValue(animation ?? "", out AnimationClip c);
            if (c == null && clip != null && clip.name == animation) c = clip;
            m_strCurrent = animation ?? "";
            m_fEnd = Time.time + (c != null ? c.length : 1f);
            return true;
        }
        public bool CrossFade(string animation) => Play(animation);
        public bool CrossFade(string animation, float fadeLength) => Play(animation);
        public void Stop() => m_strCurrent = null;
        public void Stop(string name) { if (m_strCurrent == name) m_strCurrent = null; }
        public void Rewind() { }
        public void Sample() { }
        public void AddClip(AnimationClip clip, string newName) => m_pClips[newName] = clip;
        public AnimationClip GetClip(string name) => m_pClips.TryGetValue(name, out AnimationClip c) ? c : null;
        public int GetClipCount() => m_pClips.Count;
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Always empty, unlike Unity, which lists the controller's clips.
        /// </summary>
        public AnimationClip[] animationClips => new AnimationClip[0];
    }
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_pOverrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get => m_pOverrides.TryGetValue(name, out AnimationClip c) ? c : null; set => m_pOverrides[name] = value; }
        public int overridesCount => m_pOverrides.Count;
    }

    public struct AnimatorStateInfo
    {
        internal string m_strName;
        internal float m_fStart;
        public bool IsName(string name) => m_strName == name || (m_strName != null && m_strName.EndsWith("." + name));
        /// <summary>
        /// Seconds since the state started, with length fixed at 1, whereas Unity measures
        /// normalized time against the state's real length.
        /// </summary>
        public float normalizedTime => Time.time - m_fStart;
        public float length => 1f;
        /// <summary>
        /// Uses string.GetHashCode, not Animator.StringToHash, so values differ from Unity's, and
        /// the short-name hash equals the full-path hash.
        /// </summary>
        public int fullPathHash => (m_strName ?? "").GetHashCode();
        public int shortNameHash => fullPathHash;
    }

    /// <summary>Records parameters and the state played on each layer.</summary>
    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        readonly Dictionary<string, object> m_pParams = new Dictionary<string, object>();
        readonly Dictionary<int, AnimatorStateInfo> m_pStates = new Dictionary<int, AnimatorStateInfo>();
        T Get<T>(string name) => m_pParams.TryGetValue(name, out object v) && v is T t ? t : default(T);

        public void SetInteger(string name, int value) => m_pParams[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetBool(string name, bool value) => m_pParams[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => m_pParams[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetTrigger(string name) => m_pParams[name] = true;
        public void ResetTrigger(string name) => m_pParams[name] = false;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_pStates[Math.Max(layer, 0)] = new AnimatorStateInfo { m_strName = stateName, m_fStart = Time.time - normalizedTime };
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_pStates.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : default(AnimatorStateInfo);
        public void Rebind() { m_pParams.Clear(); m_pStates.Clear(); }
    }

    /// <summary>main = the first enabled camera on an active object tagged "MainCamera"; projections are orthographic around the camera's position.</summary>
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineLoop.s_pObjects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.Peek(typeof(Camera)) is Camera c && c.enabled) return c;
                return null;
            }
        }
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Always orthographic, even when orthographic is false, so fieldOfView has no effect,
        /// unlike Unity.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect + c.x, (v.y - 0.5f) * 2 * orthographicSize + c.y, v.z + c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f, scaleFactor = 1f;
        public int sortingOrder;
        public bool overrideSorting, pixelPerfect;
        public string sortingLayerName = "Default";
    }
}
