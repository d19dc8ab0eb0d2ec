// Stand-in for the Unity engine: components and assets that draw, sound or collide in the engine.
// Nothing is drawn or played. Most keep their values; these compute: Collider.bounds (the
// transform's position and scale), AudioSource (records its one-shots), Camera.pixelRect (rect
// times the screen), Camera.WorldToScreenPoint (returns its input: world units are pixels),
// Texture2D.EncodeToPNG (the bytes LoadImage kept) and GUITexture.HitTest (its screen rectangle).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private byte[] data = new byte[0];

        public Texture2D(int width, int height)
        {
        }

        /// <summary>Keeps the file's bytes; nothing is decoded.</summary>
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return data;
        }
    }

    public class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public int renderQueue;
    }

    public class AudioClip : Object
    {
    }

    public class GUISkin : Object
    {
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public abstract class Collider : Component
    {
        /// <summary>Centred on the transform, as large as its scale.</summary>
        public Bounds bounds
        {
            get { return new Bounds { center = transform.position, size = transform.localScale }; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>
    /// Keeps its volume and clip; nothing is played, and each PlayOneShot is recorded.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public readonly List<AudioClip> oneShotsPlayed = new List<AudioClip>();

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { oneShotsPlayed.Add(clip); }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public float orthographicSize = 1f;

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go ? go.camera : null;
            }
        }

        public static Camera mainCamera { get { return main; } }
        public static Camera current { get { return null; } }

        public void Render()
        {
        }

        /// <summary>World units are screen pixels here.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Font font;
        public Material material;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = Color.gray;
        public Rect pixelInset;

        /// <summary>
        /// Its rectangle on screen is the position (0 to 1 of the screen) and scale in screen parts,
        /// plus the pixel inset; a hidden or disabled texture is never hit.
        /// </summary>
        public bool HitTest(Vector3 screenPosition, Camera camera = null)
        {
            if (!enabled || !gameObject.active) return false;
            Vector3 p = transform.position, s = transform.localScale;
            Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y,
                              s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
            return r.Contains(screenPosition);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
