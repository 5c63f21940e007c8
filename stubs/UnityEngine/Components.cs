// Stand-in for the Unity engine's built-in components and assets: Camera, Animator, ParticleSystem, audio, renderers.
// Nothing is drawn or heard: each keeps the state the scripts read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
    public class Material : Object
    {
    }
    public class Mesh : Object
    {
    }
    public class Sprite : Object
    {
    }
    public class AudioClip : Object
    {
    }
    public class RenderTexture : Object
    {
        public void DiscardContents() { }
    }

    public class MeshFilter : Component
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] own = new Material[1];
        /// <summary>Hands out a copy, as the engine does: change it, then set it back.</summary>
        public Material[] materials
        {
            get => (Material[])own.Clone();
            set => own = (Material[])value.Clone();
        }
    }
    public class MeshRenderer : Renderer
    {
    }
    public class SkinnedMeshRenderer : Renderer
    {
    }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Rays and projections use this fixed field of view and aspect instead of the camera's own
        /// settings, unlike Unity.
        /// </summary>
        const float TanHalfFov = 0.57735f, Aspect = 1280f / 720f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * TanHalfFov * Aspect, (p.y / Screen.height * 2 - 1) * TanHalfFov, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanHalfFov * Aspect) + 1) / 2, (l.y / (l.z * TanHalfFov) + 1) / 2, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public enum HumanBodyBones { Hips, Spine, Head, LeftUpperArm, RightUpperArm, RightHand }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    /// <summary>One state per name: a trigger, or a bool set true, switches to the state of that name.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state = "";
        internal float stateTime;

        internal override void OnCloned() => parameters = new Dictionary<string, object>(parameters);
        public void Play(string name) => Play(name, 0);
        public void Play(string name, int layer)
        {
            state = name;
            stateTime = 0;
        }
        /// <summary>
        /// The stub switches state at once; Unity blends over the given duration.
        /// </summary>
        public void CrossFade(string name, float duration) => Play(name);
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Play(name);
        }
        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value && state != name) Play(name);
        }
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// The value is stored at once; Unity moves the parameter toward it over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = stateTime };
        public Transform GetBoneTransform(HumanBodyBones bone) => transform;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public float startSpeed = 5;
        public float startLifetime = 1;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public MainModule main => new MainModule { system = this };

        public struct MinMaxCurve
        {
            public float constant;
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startSpeed => new MinMaxCurve { constant = system.startSpeed };
            public float startLifetimeMultiplier { get => system.startLifetime; set => system.startLifetime = value; }
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        /// <summary>The last clip this source played, kept since nothing is heard.</summary>
        public AudioClip lastPlayed;
        public bool isPlaying => playing && enabled;
        public void Play()
        {
            playing = true;
            lastPlayed = clip;
        }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip)
        {
            playing = true;
            lastPlayed = clip;
        }
        /// <summary>
        /// This stub plays nothing; Unity creates a temporary object with an AudioSource that plays
        /// the clip at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
