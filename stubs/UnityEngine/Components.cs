// Plain stand-in for the Unity engine's camera, rendering and sound components: they keep their values; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> Orthographic: the view is 2 * orthographicSize high and aspect times as wide. </summary>
    public class Camera : Behaviour
    {
        public static Camera main { get; internal set; }

        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 16f / 9f;
        public float nearClipPlane { get; set; } = 0.3f;

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (viewport.x - 0.5f) * 2 * orthographicSize * aspect,
                               p.y + (viewport.y - 0.5f) * 2 * orthographicSize,
                               p.z + viewport.z);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color { get; set; } = Color.white;

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class TrailRenderer : Component
    {
        public bool emit { get; set; } = true;

        /// <summary>
        /// Clear does nothing in this stub, where Unity's removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool b;
            return bools.TryGetValue(name, out b) && b;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// There is no sound device: what would be heard is printed, with the volume it would have.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public AudioClip clip { get; set; }
        public string lastPlayed { get; private set; }

        public void Play()
        {
            if (clip != null) Played(clip, 1);
        }

        /// <summary>
        /// Stop does nothing in this stub, where Unity's stops the clip that is playing.
        /// </summary>
        public void Stop() { }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null) Played(clip, volumeScale);
        }

        void Played(AudioClip played, float volumeScale)
        {
            lastPlayed = played.name;
            Console.WriteLine("sound: {0} (volume {1:F2})", played.name, volume * volumeScale);
        }
    }
}
