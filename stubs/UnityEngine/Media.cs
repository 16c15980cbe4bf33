// A stand-in for the Unity engine's renderer and sound device: nothing is drawn, and each sound that starts prints a line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main => Host.Tree().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material instance;

        public Material material => instance ??= new Material { color = sharedMaterial.color };
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class ParticleSystem : Component
    {
        float made;

        void Awake() => made = Time.time;

        /// <summary>
        /// Alive for one second after Awake whatever was emitted, while Unity's answer depends on
        /// the live particles.
        /// </summary>
        public bool IsAlive() => Time.time < made + 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        /// <summary>
        /// Stays true until Stop, unlike Unity, where it turns false once the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => Sound(clip);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Sound(clip);

        static void Sound(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }
}
