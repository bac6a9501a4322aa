// Stand-in for Unity's rendering types: nothing is drawn; Renderer/Sprite/Texture/Material values are stored, Camera does orthographic maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material m_material;

        public Material material
        {
            // With no material assigned, this lazily makes one blank material and keeps it; Unity
            // instead returns this renderer's own copy of its shared material.
            get { if ((object)m_material == null) m_material = new Material("Default-Material"); return m_material; }
            set { m_material = value; }
        }

        // World-space bounds: a unit square at the transform, scaled.
        public virtual Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        public override Bounds bounds
        {
            get
            {
                if ((object)sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                Vector3 size = sprite.bounds.size;
                // The box is centred on the transform position whatever the sprite's pivot, and
                // flipX is not applied; in Unity a sprite renderer's bounds shift with the pivot.
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), 0f));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public class Texture2D : Texture
    {
        // A 1x1 transparent PNG: nothing is rendered, but the bytes are a valid image.
        static readonly byte[] Png = {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00,
            0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
            0xAE, 0x42, 0x60, 0x82 };

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// The result is the same fixed image whatever width and height the texture was given;
        /// Unity encodes the texture's own pixels at its own size.
        /// </summary>
        public byte[] EncodeToPNG() { return (byte[])Png.Clone(); }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;

        /// <summary>
        /// Centred on zero whatever the pivot, while Unity's Sprite.bounds centre moves with the
        /// pivot; for example, a 100 by 100 pixel rect at 100 pixels per unit gives a 1 by 1 box
        /// centred on the origin.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        internal Sprite(string name)
        {
            m_name = name;
            rect = new Rect(0f, 0f, 100f, 100f);
            pivot = new Vector2(50f, 50f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite((object)texture != null ? texture.name : "");
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            return s;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color = Color.white;

        internal Material(string name) { m_name = name; }
    }

    public class Camera : Behaviour
    {
        internal static List<Camera> s_all = new List<Camera>();

        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        float m_aspect;

        internal override void OnAttach() { s_all.Add(this); }
        internal override void OnDetach() { s_all.Remove(this); }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in s_all)
                    if (!c.m_destroyed && c.enabled && c.m_go.tag == "MainCamera" && c.m_go.Live) return c;
                return null;
            }
        }

        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // Orthographic, looking down +z, rotation ignored.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(p.x + (v.x * 2f - 1f) * w, p.y + (v.y * 2f - 1f) * h, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((world.x - p.x) / (2f * w) + 0.5f, (world.y - p.y) / (2f * h) + 0.5f, world.z - p.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }

        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), Vector3.forward); }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
