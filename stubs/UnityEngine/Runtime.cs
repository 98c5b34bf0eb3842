// Stands in for the Unity engine: camera, 2D physics, input, logging, audio and sprites. Nothing is
// drawn and no sound is made; AudioSource records what is playing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera at the origin: a screen point is the same world point.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, new Vector3(0f, 0f, 1f));
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float DistanceTo(Vector3 point) =>
            (float)Math.Sqrt(Math.Pow(point.x - this.transform.position.x, 2) + Math.Pow(point.y - this.transform.position.y, 2));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>
    /// Raycast here ignores its direction and tests only circle colliders, unlike Unity, which
    /// casts along the direction against every 2D collider.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>The nearest enabled collider whose circle holds the ray's origin.</summary>
        public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction) => new RaycastHit2D
        {
            collider = Object.FindObjectsOfType<CircleCollider2D>()
                .Where(c => c.enabled && c.DistanceTo(origin) <= c.radius)
                .OrderBy(c => c.DistanceTo(origin))
                .FirstOrDefault()
        };
    }

    public enum KeyCode
    {
        Escape,
        I,
    }

    public static class Input
    {
        public static Vector3 mousePosition => EngineHost.MousePosition;
        /// <summary>
        /// Only the left button (0) is ever reported here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineHost.MouseButtonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && EngineHost.MouseButtonUp;
        public static bool GetKeyUp(KeyCode key) => EngineHost.KeyUp == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void Log(object message, Object context) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;

        public bool isPlaying { get; private set; }
        public List<AudioClip> oneShots { get; } = new List<AudioClip>();

        public void Play() => this.isPlaying = this.clip != null;
        public void Stop() => this.isPlaying = false;
        public void PlayOneShot(AudioClip clip) => this.oneShots.Add(clip);
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
