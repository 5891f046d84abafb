// Stand-in for UnityEngine's rendering types: renderers, materials, shaders, textures, meshes, text meshes, lights (engine not rebuilt here; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;
        int _materialOwner;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public Material material
        {
            get
            {
                if (_material == null || _materialOwner != GetInstanceID())
                {
                    _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"));
                    _materialOwner = GetInstanceID();
                    sharedMaterial = _material;
                }
                return _material;
            }
            set { _material = sharedMaterial = value; _materialOwner = GetInstanceID(); }
        }
        public Material[] materials => new[] { material };
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Always a new shader in this stub, unlike Unity, which returns null for a shader name it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            _colors = new Dictionary<string, Color>(source._colors);
        }
        public Color GetColor(string propertyName) => _colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public void SetColor(string propertyName, Color color) => _colors[propertyName] = color;
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        byte[] _bytes = new byte[0];
        public Texture2D(int width, int height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Keeps the bytes undecoded and always returns true in this stub, and EncodeToPNG hands
        /// them back unchanged; Unity decodes the image into pixels and encodes those pixels again.
        /// </summary>
        public bool LoadImage(byte[] data) { _bytes = data ?? new byte[0]; return true; }
        public byte[] EncodeToPNG() => _bytes;
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
