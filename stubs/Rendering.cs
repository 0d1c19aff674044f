// Stand-in of the Unity engine: screen, orthographic camera and the renderer-side types. They hold
// their values; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static bool fullScreen { get; set; }
    }

    /// <summary>An orthographic camera looking along +z; orthographicSize is half the view's height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The first enabled camera on an active scene object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.InScene)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (!(cam is null) && cam.enabledFlag)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(
                ((p.x - c.x) / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                ((p.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height,
                p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (v.x * 2f - 1f) * orthographicSize * aspect,
                c.y + (v.y * 2f - 1f) * orthographicSize,
                c.z + v.z);
        }

        /// <summary>True if a circle around p (of radius r) reaches into the view.</summary>
        internal bool Sees(Vector3 p, float r)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= orthographicSize * aspect + r && Math.Abs(p.y - c.y) <= orthographicSize + r;
        }
    }

    public class Renderer : Component
    {
        Material mat;
        [NonSerialized] bool ownMaterial;

        public bool enabled { get; set; } = true;

        public string sortingLayerName { get; set; } = "Default";

        /// <summary>This renderer's own material (made from the shared one on first use, as Unity does).</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    mat = mat is null ? new Material() : (Material)mat.CloneAsset();
                    ownMaterial = true;
                }
                return mat;
            }
        }

        /// <summary>Enabled, on an active scene object, and inside the main camera's view (the object's scale as its size).</summary>
        public bool isVisible
        {
            get
            {
                if (!enabled || go is null || !go.activeInHierarchy || !go.InScene)
                {
                    return false;
                }
                Camera cam = Camera.main;
                Vector3 s = transform.LossyScale;
                return !(cam is null) && cam.Sees(transform.position, 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A text in the world (it is its own renderer here).</summary>
    public class TextMesh : Renderer
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        public void Apply()
        {
        }
    }

    /// <summary>Blank placeholder art: a sprite is only its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool playOnAwake { get; set; } = true;
        public float emissionRate { get; set; } = 10f;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Clear()
        {
        }
    }
}
