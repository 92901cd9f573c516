// Stands in for Unity's asset types: TextAsset, Sprite, AudioClip, Texture, Texture2D, Cubemap, Material, Mesh and
// ScriptableObject. Art carries no data here; a loaded text keeps its text.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
        /// <summary>
        /// Re-encodes the text as UTF-8 here, while Unity returns the asset's raw file bytes.
        /// </summary>
        public byte[] bytes => Encoding.UTF8.GetBytes(text);

        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        /// <summary>
        /// Only the size is stored, while Unity's constructor also allocates pixel data of that
        /// size.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Cubemap : Texture
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// Only constructs the object, while Unity's CreateInstance also sends it Awake and
        /// OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }
}
