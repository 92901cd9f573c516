// Stands in for Unity's engine components: Camera, Canvas, AudioSource, Animator, ParticleSystem and
// ReflectionProbe, with the Rendering enums. Nothing is drawn or heard; each keeps the state the scripts set and read.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;

        // No projection: world and screen coordinates are the same here.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        // Playing from Play() until Stop().
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Nothing clears this when a non-looping clip would end, while Unity's isPlaying turns
            // false once such a clip finishes.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Does nothing here, while Unity's Animator switches to the named state.
        /// </summary>
        public void Play(string stateName)
        {
        }

        public void SetBool(string name, bool value)
        {
            // Any name is stored here, while Unity's Animator accepts only parameters defined in
            // its controller and warns about others.
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ReflectionProbe : Behaviour
    {
        public ReflectionProbeMode mode { get; set; }
        public ReflectionProbeRefreshMode refreshMode { get; set; }
        public ReflectionProbeTimeSlicingMode timeSlicingMode { get; set; }
        public ReflectionProbeClearFlags clearFlags { get; set; }
        public Texture customBakedTexture { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
        public bool boxProjection { get; set; }
        public float blendDistance { get; set; } = 1f;
        public int importance { get; set; } = 1;
        public float intensity { get; set; } = 1f;
        public int resolution { get; set; } = 128;
        public bool hdr { get; set; } = true;
        public float shadowDistance { get; set; } = 100f;
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public enum ReflectionProbeMode
    {
        Baked,
        Realtime,
        Custom
    }

    public enum ReflectionProbeRefreshMode
    {
        OnAwake,
        EveryFrame,
        ViaScripting
    }

    public enum ReflectionProbeTimeSlicingMode
    {
        AllFacesAtOnce,
        IndividualFaces,
        NoTimeSlicing
    }
}
