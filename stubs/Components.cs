// Stand-in of the Unity engine (not the engine): the components, assets, input and application
// members that the game's scripts, the example and the tests call.
using System;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        // A force acts for one physics step of EngineHost.Step on a body of mass 1.
        public void AddForce(Vector3 force) => velocity += force * EngineHost.Step;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays for its clip's length; no sound is made.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        float playEnds = float.NegativeInfinity;
        public bool isPlaying => clip != null && Time.time < playEnds;
        public void Play() => playEnds = Time.time + (clip != null ? clip.length : 0);
        public void Stop() => playEnds = float.NegativeInfinity;
        internal override void OnActivate() { if (playOnAwake) Play(); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        public Color color;
        public Texture mainTexture;
    }

    public static class Resources
    {
        // A registered prefab (see EngineHost.Register), or null for an unknown path.
        public static Object Load(string path, Type systemTypeType)
        {
            if (!EngineHost.assets.TryGetValue(path, out var prefab)) return null;
            return typeof(Component).IsAssignableFrom(systemTypeType) ? prefab.GetComponent(systemTypeType) : prefab;
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => EngineHost.keysUp.Contains(key);
    }

    public static class Application
    {
        public static void Quit() => EngineHost.HasQuit = true;
    }
}
