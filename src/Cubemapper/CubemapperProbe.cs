using UnityEngine;
using UnityEngine.Rendering;

namespace Cubemapper
{
    /// <summary>
    /// Runs in edit mode so OnRenderObject can keep the probe in sync while editing.
    /// </summary>
    [ExecuteInEditMode]
    public class CubemapperProbe : MonoBehaviour
    {
        public enum ProbeSettingsMode
        {
            Group = 0,
            Custom = 1,
        }

        public ProbeSettingsMode settingsMode = ProbeSettingsMode.Group;

        public CubemapperGroup group;

        [SerializeField]
        public ReflectionProbeSettings customSettings;

        [SerializeField]
        public ReflectionProbeSettings settings;

        public bool showBoundingBoxGizmo = false;

        private ReflectionProbe probe = null;

        /// <summary>
        /// Draws a box around the probe to show its bounding box size.
        /// </summary>
        void OnDrawGizmos()
        {
            if (!showBoundingBoxGizmo) return;

            // Fetched on every gizmo draw.
            probe = this.GetComponent<ReflectionProbe>();

            if (probe == null || probe.size == Vector3.zero) return;
            
            //Draw Box of probe contents
            Gizmos.color = new Color(1, 0.8980392f, 0.5803922f, 0.5019608f);
            // Probe center is local, so the transform position is added; rotation and scale are
            // not applied.
            Gizmos.DrawWireCube(probe.center + this.transform.position, probe.size);
        }

        void OnEnable()
        {
        }

        /// <summary>
        /// Syncs every render while editing, so the probe component always follows these settings
        /// and any direct edit to it is overwritten.
        /// </summary>
        void OnRenderObject()
        {
            // When not playing, we want to ensure our probe data is synced
            if (!Application.isPlaying)
            {
                SyncProbeSettings();
            }
        }

        /// <summary>
        /// Applies our Cubemapper probe settings to the actual ReflectionProbe component.  Keeps data in sync.
        /// </summary>
        public void SyncProbeSettings()
        {
            // Falls back to the probe's own settings when the mode is Group but no group is set.
            if (this.settingsMode == ProbeSettingsMode.Group && group != null)
            {
                // Assigns the group's reference rather than a copy, so edits through settings
                // change the group.
                settings = group.customSettings;
            }
            else
            {
                settings = customSettings;
            }

            ReflectionProbe probe = this.GetComponent<ReflectionProbe>();

            //If probe does not have a reflection probe component, add one
            if (probe == null)
            {
                // Adds the component when missing, so syncing always leaves a ReflectionProbe
                // here.
                probe = this.gameObject.AddComponent<ReflectionProbe>();
            }

            //Match settings of Cubemapper Gizmo Probe to actual Reflection Probe
            if (settings.mode == ReflectionProbeSettings.ReflectionMode.Baked)
            {
                probe.mode = ReflectionProbeMode.Baked;
            }
            else if (settings.mode == ReflectionProbeSettings.ReflectionMode.Realtime)
            {
                probe.mode = ReflectionProbeMode.Realtime;
            }
            else if (settings.mode == ReflectionProbeSettings.ReflectionMode.Custom)
            {
                // Only Custom mode applies the custom texture; other modes leave the probe's
                // texture as it is.
                probe.mode = ReflectionProbeMode.Custom;
                probe.customBakedTexture = settings.customBakedTexture;
            }

            probe.boxProjection = settings.boxProjection;
            probe.blendDistance = settings.blendDistance;
            probe.refreshMode = settings.refreshMode;
            probe.timeSlicingMode = settings.timeSlicingMode;
            probe.importance = settings.importance;
            probe.intensity = settings.intensity;
            probe.resolution = settings.resolution;
            probe.hdr = settings.hdr;
            probe.shadowDistance = settings.shadowDistance;
            probe.clearFlags = settings.clearFlags;
            probe.backgroundColor = settings.backgroundColor;
            probe.cullingMask = settings.cullingMask;
            // useOcclusionCulling and customIncludeDynamicObjects are kept in settings but not
            // applied here.
            probe.nearClipPlane = settings.nearClipPlane;
            probe.farClipPlane = settings.farClipPlane;
        }
    }
}
