// Stand-in for UnityEngine's audio, animation, GUI, rendering, light and particle components and
// assets. They play nothing: each keeps what was done to it, so a run can read it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        public List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true once set; Unity clears it when the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { oneShots.Add(clip); }
        internal override Component Clone() { AudioSource a = (AudioSource)base.Clone(); a.oneShots = new List<AudioClip>(); return a; }
    }

    public class AnimationState
    {
        public int layer;
        public float weight;
        internal bool enabled;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get { if (!states.ContainsKey(name)) states[name] = new AnimationState(); return states[name]; }
        }

        public bool IsPlaying(string name) { return this[name].enabled; }

        public void Play(string name)
        {
            int layer = this[name].layer;
            foreach (AnimationState s in states.Values.Where(s => s.layer == layer)) s.enabled = false;
            Blend(name, 1);
        }

        /// <summary>
        /// No fade: the state switches at once as in Play, while Unity blends it in over time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }

        public void Blend(string name, float targetWeight)
        {
            this[name].weight = targetWeight;
            this[name].enabled = targetWeight > 0;
        }

        public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }

        internal override Component Clone()
        {
            Animation a = (Animation)base.Clone();
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState { layer = p.Value.layer, weight = p.Value.weight, enabled = p.Value.enabled });
            return a;
        }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
        public float length;
    }

    public class Animator : Behaviour
    {
        static Dictionary<int, string> names = new Dictionary<int, string>();
        public string state = "";
        /// <summary>
        /// normalizedTime only changes through Play; Unity's Animator advances it every frame.
        /// </summary>
        public float normalizedTime, speed = 1;
        /// <summary>Each state's clip length in seconds, set by the host; 1 where none is set.</summary>
        public Dictionary<string, float> lengths = new Dictionary<string, float>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            names[hash] = name;
            return hash;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // A negative time keeps the current state's time; a new state starts at 0.
            this.normalizedTime = normalizedTime >= 0 ? normalizedTime : stateName == state ? this.normalizedTime : 0;
            state = stateName;
        }

        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(names[stateNameHash], layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { nameHash = StringToHash(state), length = lengths.TryGetValue(state, out float l) ? l : 1 };
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture mainTexture;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 o) ? o : new Vector2(0, 0); }
        internal Material Copy() { Material m = (Material)MemberwiseClone(); m.offsets = new Dictionary<string, Vector2>(offsets); return m; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal override Component Clone() { Renderer r = (Renderer)base.Clone(); r.material = material.Copy(); return r; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material();
        internal override Component Clone() { GUIText g = (GUIText)base.Clone(); g.material = material.Copy(); return g; }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
