// Stand-in for Unity's renderers, materials, textures, particles, audio and animation: each keeps
// its state (enabled, materials, texture, colour, offset, playing, clip, volume, loop, mute,
// pitch) and nothing is drawn or heard. Animator plays the clip the host's controller gives a
// trigger and sends the clip's animation events to the object's scripts when their time comes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored in this stub; Unity's Texture2D is created with that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;

        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public Material[] sharedMaterials = new Material[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            // Gives the first shared material itself here, so a change to it shows on every
            // renderer that shares it; Unity's material getter hands the renderer its own copy.
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material[] materials
        {
            // The shared array itself in this stub; Unity returns copies of the materials.
            get { return sharedMaterials; }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        [NonSerialized] private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// Which clip each trigger plays.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public readonly Dictionary<string, AnimationClip> clipsByTrigger = new Dictionary<string, AnimationClip>();
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] private AnimationClip playing;
        [NonSerialized] private float clipTime;
        [NonSerialized] private string lastTrigger;

        /// <summary>
        /// The last trigger set, for the host to read.
        /// </summary>
        public string LastTrigger { get { return lastTrigger; } }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            AnimationClip clip = null;
            if (runtimeAnimatorController != null && runtimeAnimatorController.clipsByTrigger.TryGetValue(name, out clip))
            {
                playing = clip;
                clipTime = 0;
            }
        }

        internal void Tick(float deltaTime)
        {
            if (playing == null || !enabled)
            {
                return;
            }
            float before = clipTime;
            clipTime += deltaTime;
            AnimationClip clip = playing;
            foreach (AnimationEvent e in clip.events.Where(e => (e.time > before || (before == 0 && e.time == 0)) && e.time <= clipTime + 1e-6f))
            {
                gameObject.SendMessage(e.functionName, null);
            }
            if (ReferenceEquals(playing, clip) && clipTime >= clip.length)
            {
                playing = null;
            }
        }
    }
}
