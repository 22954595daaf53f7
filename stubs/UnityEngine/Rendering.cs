// Stand-in for Unity's engine (not available here): cameras, renderers, textures, sprites, animation; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
        internal int m_Width = 2, m_Height = 2;
        public int width => m_Width;
        public int height => m_Height;
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum TextureFormat { RGB24 = 3 }

    public sealed class Texture2D : Texture
    {
        // A 1x1 PNG: the stand-in keeps no pixels.
        static readonly byte[] s_Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal Texture2D() { }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// Unity encodes the texture's own pixels; this always returns a copy of the same 1x1 PNG,
        /// whatever the texture's size or content.
        /// </summary>
        public byte[] EncodeToPNG() => (byte[])s_Png.Clone();
        /// <summary>
        /// Unity returns JPEG data here; this returns the same PNG bytes as EncodeToPNG.
        /// </summary>
        public byte[] EncodeToJPG() => (byte[])s_Png.Clone();

        // Reads the size from a PNG or JPEG header; no pixels are kept.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = BE(data, 16, 4);
                m_Height = BE(data, 20, 4);
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) return false;
                int marker = data[i + 1], len = BE(data, i + 2, 2);
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    m_Height = BE(data, i + 5, 2);
                    m_Width = BE(data, i + 7, 2);
                    return true;
                }
                i += 2 + len;
            }
            return false;
        }

        static int BE(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { m_Name = texture ? texture.name : "" };
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Play(bool withChildren) { }
    }

    public class Collider : Component { }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    // Keys are joined by straight lines (no tangents).
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_Time;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public float normalizedTime => m_Time;
    }

    // Blank art has no clips: a played state ends on the next frame.
    public class Animator : Behaviour
    {
        int m_State, m_Frame;
        public float speed { get; set; } = 1;

        /// <summary>
        /// Unity's hash is the same in every run, but string.GetHashCode on .NET Core is randomized
        /// per process, so a hash saved as a constant will not match what Play or IsName compute
        /// after a restart.
        /// </summary>
        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode(StringComparison.Ordinal);
        public void Play(string stateName) => Play(StringToHash(stateName), -1, 0);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_State = stateNameHash;
            m_Frame = Time.frameCount;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_Hash = m_State, m_Time = Time.frameCount > m_Frame ? 1 : 0 };
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin { get; set; }
        /// <summary>
        /// Unity's GUI.Button draws a button and returns true on the frame it is clicked; this
        /// draws nothing and never reports a click.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public string text => new System.IO.StreamReader(new System.IO.MemoryStream(m_Bytes), System.Text.Encoding.UTF8, true).ReadToEnd();
        public byte[] bytes => m_Bytes;
    }
}
