/*
 * ScriptableObject holding Cubemapper editor preferences, global probe settings and output paths;
 * the path defaults repeat CMFile's CUBEMAP_OUTPUT_PATH and PNG_OUTPUT_PATH.
 */
using System;
using UnityEngine;

namespace Cubemapper
{
    public class CubemapperSettings : ScriptableObject
    {
        public bool showBoundingBox = false;
        public ReflectionProbeSettings globalSettings;
        public String currentMenu = "Build";
        public bool centerNewNodes = true;
        public float newNodeDistance = 2;
        public string outputPathCubemaps = "Assets/Cubemapper/Generated Cubemaps";
        public string outputPathPNG = "Cubemapper/Generated Cubemap Textures";
    }
}
