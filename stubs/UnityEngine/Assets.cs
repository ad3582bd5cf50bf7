// Stand-in for the Unity engine (not Unity itself): data-only parts. Nothing is drawn or heard; each part keeps
// what the scripts give it so that a test can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Texture : Object { }

    public enum FilterMode { Point, Bilinear }

    public class Texture2D : Texture
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public byte[] bytes;
        public bool compressed;

        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Keeps the bytes; a PNG's width and height are read from its header.
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            byte[] png = { 0x89, 0x50, 0x4E, 0x47 };
            if (data.Length < 24 || data[0] != png[0] || data[1] != png[1] || data[2] != png[2] || data[3] != png[3]) return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        public void Compress(bool highQuality) { compressed = true; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public float speed = 1;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        [NonSerialized] public bool isPlaying;
        // Every clip given to PlayOneShot, in order.
        [NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { if (clip != null) oneShots.Add(clip); }
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A perspective ray from the camera through a point of the screen (pixels from the bottom left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
