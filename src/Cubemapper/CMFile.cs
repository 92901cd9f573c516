using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Cubemapper
{
    /// <summary>
    /// Static path helpers for generated cubemaps and their settings asset.
    /// </summary>
    public class CMFile : MonoBehaviour
    {
        ///<summary>
        ///The path reference to the CubemapperSettings asset
        ///</summary>
        public static readonly String SETTINGS_PATH = "Assets/Resources/Cubemapper/CubemapperSettings.asset";

        ///<summary>
        ///The path where Cubemapper outputs generated Cubemaps
        ///</summary>
        public static string CUBEMAP_OUTPUT_PATH = "Assets/Cubemapper/Generated Cubemaps";

        ///<summary>
        ///The path where Cubemapper outputs generated Cubemap PNG textures
        ///</summary>
        public static string PNG_OUTPUT_PATH = "Cubemapper/Generated Cubemap Textures";

        ///<summary>
        ///Takes an OS path and converts it to be path relative to the /Asset/ folder, e.g. [rootFolder]/[...]/Assets/[rootFolder]/[...]
        ///</summary>
        public static string MakeUnityPath(string rawPath, bool includeAssetsFolder = true)
        {
            // Splits on both separators, so Windows and Unix paths give the same segments.
            string[] pathSplit = rawPath.Split(new char[] { '\\', '/' });
            string pathRebuild = null;
            bool assetsFound = false;

            for (int pathSegment = 0; pathSegment < pathSplit.Length; pathSegment++)
            {
                string pathSubSection = pathSplit[pathSegment];

                // assetsFound stays set after the first "Assets", so everything after it is kept,
                // including any later "Assets" folder, which is dropped too when
                // includeAssetsFolder is false.
                if (pathSubSection == "Assets")
                {
                    assetsFound = true;
                }

                // Only build postfixed path after Asset/ hit
                if (assetsFound)
                {

                    if (pathSubSection == "Assets" && !includeAssetsFolder)
                    {
                        continue;
                    }

                    pathRebuild += pathSplit[pathSegment] + "/";
                }
            }

            // Returns null when the path holds no "Assets" segment.
            if (!String.IsNullOrEmpty(pathRebuild))
            {
                //Trim off last character since it's a / or \\ which is useless
                if (pathRebuild.Trim().EndsWith("/") || pathRebuild.Trim().EndsWith("\\"))
                {
                    // Removes the trailing slash; for example "C:/p/Assets/Tex/a.png" becomes
                    // "Assets/Tex/a.png".
                    pathRebuild = pathRebuild.TrimEnd(pathRebuild[pathRebuild.Length - 1]);
                }
            }

            return pathRebuild;
        }

        ///<summary>
        ///Makes sure the path is a valid directory path
        ///</summary>
        public static bool VerifyPath(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false; //No path was provided, don't allow it
            }

            // Only checks that a directory part exists, not that it is on disk; "file.png" alone
            // fails, "Out/file.png" passes.
            string dirName = Path.GetDirectoryName(path);

            if (String.IsNullOrEmpty(dirName))
            {
                return false; //Path provided but not a valid directory path
            }

            return true; //All valid
        }

        ///<summary>
        ///Searches the files of a folder that match the given pattern for a provided target filename while ignoring extensions (e.g. file.cs and file.png are the same when file is the targetFileName)
        ///When found, returns the whole path of the file, e.g. Assets/folder/file.zip
        ///</summary>
        ///<returns>A string containing a path if found, else null</returns>
        public static string FindCubemapPath(string path, string extension, string targetFileName)
        {
            // Throws if the folder does not exist; extension is a search pattern such as "*.png".
            string[] fileArray = Directory.GetFiles(path, extension);
            string foundPath = null;

            foreach (String file in fileArray)
            {
                string actualFileName = Path.GetFileNameWithoutExtension(file);

                // With several matches the last file listed wins.
                if (actualFileName == targetFileName)
                {
                    foundPath = file;
                }
            }

            return foundPath;
        }

        ///<summary>
        ///Replaces every run of characters other than letters, digits, underscores and dots with a single space
        ///</summary>
        public static string RemoveSpecialCharacters(string str)
        {
            // For example "my cube#1.png" becomes "my cube 1.png".
            return Regex.Replace(str, @"[^a-zA-Z0-9_.]+", " ", RegexOptions.None);
        }
    }
}
