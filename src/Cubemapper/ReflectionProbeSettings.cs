using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Cubemapper
{
    /// <summary>
    /// Serializable so groups and probes can store it in the scene.
    /// </summary>
    [Serializable]
    public class ReflectionProbeSettings
    {
        public enum ReflectionMode
        {
            Baked = 0,
            Custom = 1,
            Realtime = 2,
        }

        public ReflectionMode mode = ReflectionMode.Baked;
        public Int32 importance = 1;
        public float intensity = 1;
        public bool boxProjection = false;
        public float blendDistance = 1;
        /// <summary>
        /// Should be one of m_ResSizes; 128 is entry index 2.
        /// </summary>
        public int resolution = 128;
        public bool hdr = true;
        public float shadowDistance = 100;
        public ReflectionProbeClearFlags clearFlags = ReflectionProbeClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        /// <summary>
        /// -1 sets every bit, so all layers are rendered.
        /// </summary>
        public LayerMask cullingMask = -1; //0xFFFFFFFF
        public bool useOcclusionCulling = true;
        public bool customIncludeDynamicObjects = false;
        public float nearClipPlane = 0.3f; //Default is 0.3
        public float farClipPlane = 1000; //Default is 1000
        public Cubemap customBakedTexture;
        public ReflectionProbeRefreshMode refreshMode = ReflectionProbeRefreshMode.OnAwake;
        public ReflectionProbeTimeSlicingMode timeSlicingMode = ReflectionProbeTimeSlicingMode.AllFacesAtOnce;

        /// <summary>
        /// Resolution options for a Reflection Probe, matching <see cref="m_ResSizes"/>.
        /// </summary>
        [HideInInspector]
        public String[] m_Resolutions = new String[7] { "32x32", "64x64", "128x128", "256x256", "512x512", "1024x1024", "2048x2048" };

        /// <summary>
        /// Int values of resolutions available to a Reflection Probe.
        /// </summary>
        [HideInInspector]
        public int[] m_ResSizes = new int[7] { 32, 64, 128, 256, 512, 1024, 2048 };

        /// <summary>
        /// Options for reflection probe clear flags, matching <see
        /// cref="UnityEngine.Rendering.ReflectionProbeClearFlags"/>.
        /// </summary>
        [HideInInspector]
        public String[] m_ClearFlagOptions = new String[2] { "Skybox", "Solid Color" };

        /// <summary>
        /// Represents <see cref="UnityEngine.ReflectionProbe.clearFlags"/>.
        /// </summary>
        [HideInInspector]
        public int m_ClearFlagSelected = 0;
    }
}
