// Stand-in for the engine's art, sound, rendering and physics types. Art and sound are missing:
// textures are blank opaque white placeholders, sounds silent clips of a set length.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] source = new byte[0];
        public bool compressed;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Every pixel of a blank placeholder is opaque white.</summary>
        public Color GetPixel(int x, int y) => Color.white;
        public void Compress(bool highQuality) => compressed = true;
        public void Apply() { }
        /// <summary>
        /// Returns the bytes last given to LoadImage, or an empty array, while the engine encodes
        /// the texture's current pixels.
        /// </summary>
        public byte[] EncodeToPNG() => source;

        /// <summary>Takes the size from the PNG header; the pixels stay blank.</summary>
        public bool LoadImage(byte[] data)
        {
            source = data ?? new byte[0];
            // Only PNG is recognised here, so JPG data, which the engine also decodes, gives false
            // and an 8 by 8 size.
            bool png = source.Length >= 24 && source[1] == 'P' && source[2] == 'N' && source[3] == 'G';
            width = png ? BigEndian(source, 16) : 8;
            height = png ? BigEndian(source, 20) : 8;
            return png;
        }
        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public sealed class TextAsset : Object { public string text = ""; }

    public sealed class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1;
        internal bool awoken;
        float playingUntil = -1;

        public bool isPlaying => playingUntil >= 0 && (loop || Time.realtimeSinceStartup < playingUntil);
        public void Play() => playingUntil = Time.realtimeSinceStartup + (clip?.length ?? 0);
        public void Stop() => playingUntil = -1;
        public void PlayOneShot(AudioClip shot) => PlayOneShot(shot, 1);
        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            if (shot != null) playingUntil = Math.Max(playingUntil, Time.realtimeSinceStartup + shot.length);
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>The material as set; copies of an object share it.</summary>
        public Material sharedMaterial = new Material();
        bool own;
        /// <summary>The renderer's own material: on first use a copy of sharedMaterial, as in the engine.</summary>
        public Material material
        {
            get
            {
                if (!own) sharedMaterial = new Material { name = sharedMaterial.name, mainTexture = sharedMaterial.mainTexture, color = sharedMaterial.color };
                own = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = false; }
        }
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class MeshFilter : Component { }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Contains(Vector3 point) => false;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override bool Contains(Vector3 p)
        {
            Vector3 c = transform.position + center, s = transform.lossyScale;
            // Only x and y are tested and rotation is ignored, unlike the engine's rotated 3D box.
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        /// <summary>The enabled colliders of active objects under the ray's point, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) =>
            Engine.SceneObjects.Where(o => o.activeSelf && (layerMask & 1 << o.layer) != 0)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && c.Contains(ray.origin))
                .Select(c => new RaycastHit { collider = c, point = new Vector3(ray.origin.x, ray.origin.y, c.transform.position.z), distance = c.transform.position.z - ray.origin.z })
                .Where(h => h.distance >= 0 && h.distance <= distance).OrderBy(h => h.distance).ToArray();
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 240, depth;
        public bool orthographic = true;
        /// <summary>
        /// With no enabled camera tagged MainCamera this falls back to any enabled camera, where
        /// the engine gives null.
        /// </summary>
        public static Camera main =>
            Engine.SceneObjects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).Where(c => c && c.enabled)
                .OrderBy(c => c.tag == "MainCamera" ? 0 : 1).FirstOrDefault();
    }
}
