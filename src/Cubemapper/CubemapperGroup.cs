/*
 * Holds one ReflectionProbeSettings object for a group of probes. A CubemapperProbe in Group mode
 * assigns this same customSettings object as its settings, then copies it onto its ReflectionProbe
 * in edit mode, so changes made here reach those probes on their next sync.
 */
using UnityEngine;

namespace Cubemapper
{
    [ExecuteInEditMode]
    public class CubemapperGroup : MonoBehaviour
    {
        public enum ProbeActions
        {
            BakeSelectedToFile = 0,
            SelectAllProbes = 1,
            UnselectAllProbes = 2,
        }

        public ProbeActions probeAction = ProbeActions.BakeSelectedToFile;

        [SerializeField]
        public ReflectionProbeSettings customSettings;

        /// <summary>
        /// Copies fourteen fields into customSettings, creating it with defaults when it is null,
        /// rather than swapping the reference, so probes already holding the object see the new
        /// values. refreshMode, timeSlicingMode, customBakedTexture and customIncludeDynamicObjects
        /// keep their old values, and a null newSetting throws.
        /// </summary>
        public void MatchSettings(ReflectionProbeSettings newSetting)
        {
            if (customSettings == null)
            {
                customSettings = new ReflectionProbeSettings();
            }

            customSettings.mode = newSetting.mode;
            customSettings.boxProjection = newSetting.boxProjection;
            customSettings.blendDistance = newSetting.blendDistance;
            customSettings.importance = newSetting.importance;
            customSettings.intensity = newSetting.intensity;
            customSettings.resolution = newSetting.resolution;
            customSettings.hdr = newSetting.hdr;
            customSettings.shadowDistance = newSetting.shadowDistance;
            customSettings.clearFlags = newSetting.clearFlags;
            customSettings.backgroundColor = newSetting.backgroundColor;
            customSettings.cullingMask = newSetting.cullingMask;
            customSettings.useOcclusionCulling = newSetting.useOcclusionCulling;
            customSettings.nearClipPlane = newSetting.nearClipPlane;
            customSettings.farClipPlane = newSetting.farClipPlane;
        }
    }
}
