// Stand-in for Unity's built-in components and assets (UnityEngine): textures, renderers, the
// trigger collider, audio, ScriptableObject and the inspector attributes. Nothing is drawn or
// played: each keeps the state that a renderer or a sound device would show. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder picture: every pixel is white.</summary>
    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Color GetPixel(int x, int y)
        {
            return new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>Per-renderer shader values, copied in and out of a renderer.</summary>
    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : new Color();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        [SerializeField] private Dictionary<string, Color> properties = new Dictionary<string, Color>();

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.colors = new Dictionary<string, Color>(properties);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            this.properties = new Dictionary<string, Color>(properties.colors);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>A trigger box of the given size around the object's world position.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2 < size.x * sa.x + other.size.x * sb.x
                && Math.Abs(a.y - b.y) * 2 < size.y * sa.y + other.size.y * sb.y
                && Math.Abs(a.z - b.z) * 2 < size.z * sa.z + other.size.z * sb.z;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing: keeps isPlaying and writes each play and stop to the log.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[SOUND] play " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[SOUND] stop " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("[SOUND] one shot " + clip?.name);
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
