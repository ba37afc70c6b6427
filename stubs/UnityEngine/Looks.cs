// Stand-in for the Unity 4 engine: animation and audio time, cameras and looks (shared/STANDINS.md).
// Nothing is drawn or heard. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationState
    {
        internal WrapMode? mode;
        internal float time;
        internal bool playing;
        public float speed = 1;
        public float length = 1; // HOST settable
        public WrapMode wrapMode { get { return mode ?? WrapMode.Loop; } set { mode = value; } }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<string> queued = new List<string>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state here, where Unity returns null.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.playing; }
        public void Play(string name)
        {
            foreach (AnimationState s in states.Values) s.playing = false;
            queued.Clear();
            AnimationState state = this[name];
            state.time = 0;
            state.playing = true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// Both overloads switch at once with no fade, where Unity blends over the fade length.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void CrossFadeQueued(string name)
        {
            if (states.Values.Any(s => s.playing)) queued.Add(name);
            else Play(name);
        }

        internal void Advance()
        {
            foreach (AnimationState s in states.Values.Where(s => s.playing).ToList())
            {
                s.time += Time.deltaTime * s.speed;
                if (s.time < s.length) continue;
                if (s.wrapMode == WrapMode.Loop) s.time -= s.length;
                else if (s.wrapMode != WrapMode.ClampForever)
                {
                    s.playing = false;
                    if (queued.Count > 0) { string next = queued[0]; queued.RemoveAt(0); var rest = queued.ToList(); Play(next); queued.AddRange(rest); }
                }
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            var a = (Animation)base.CloneFor(owner);
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState { mode = p.Value.mode, speed = p.Value.speed, length = p.Value.length });
            a.queued = new List<string>();
            return a;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1; // HOST settable
    }

    public class AudioSource : Behaviour
    {
        float remaining;
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get { return remaining > 0; } }
        public void Play() { remaining = clip != null ? clip.length : 0; }
        internal void Advance() { remaining -= Time.deltaTime; }
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public static Camera main
        {
            get { return GameObject.ActiveInScene().Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null); }
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray starts at the camera, moved by the screen x and y in world units, and runs
            // along its forward axis, where Unity projects the point through the camera.
            return new Ray(transform.position + new Vector3(position.x, position.y, 0), transform.forward);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, where Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Shader shader;
        public Vector2 mainTextureOffset;
        public Material() { }
        internal Material(Material source) { name = source.name; color = source.color; shader = source.shader; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Mesh : Object { }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class TrailRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
        public static bool fog;
        public static float fogStartDistance, fogEndDistance;
    }
}
