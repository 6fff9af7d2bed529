// Stands in for UrhoSharp's scene graph and GPU resources (Urho namespace). Nodes, components,
// models, buffers and materials keep what is set on them; nothing is uploaded or drawn. Vertex
// buffers keep their data in pinned memory so Lock hands out a real pointer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Urho
{
    public class RefCounted : IDisposable
    {
        public int Refs { get; private set; }
        public bool IsDeleted { get; private set; }
        public void AddRef() => Refs++;
        /// <summary>
        /// This only counts down. Urho deletes the object when its last reference is released, but
        /// here nothing happens at zero, and IsDeleted changes only through Dispose.
        /// </summary>
        public void ReleaseRef() => Refs--;
        public virtual void Dispose() => IsDeleted = true;
    }

    public class Resource : RefCounted
    {
        public string Name { get; set; }
    }

    public enum CreateMode { Replicated }

    public class Node : RefCounted
    {
        private readonly List<Node> children = new List<Node>();
        private readonly List<Component> components = new List<Component>();

        public string Name { get; set; } = string.Empty;
        public Node Parent { get; private set; }
        public bool Enabled { get; set; } = true;
        public IReadOnlyList<Node> Children => children;
        public IReadOnlyList<Component> Components => components;

        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; } = Quaternion.Identity;
        public float Scale { get; private set; } = 1;
        public Vector3 Direction { get; private set; } = new Vector3(0, 0, 1);

        /// <summary>
        /// Parent scale plays no part here or in SetWorldPosition, though in Urho a parent's scale
        /// also scales its children's world positions.
        /// </summary>
        public Vector3 WorldPosition => Parent == null ? Position : Parent.WorldRotation * Position + Parent.WorldPosition;
        public Quaternion WorldRotation => Parent == null ? Rotation : Parent.WorldRotation * Rotation;

        public Node CreateChild(string name = "", CreateMode mode = CreateMode.Replicated, uint id = 0, bool temporary = false)
        {
            var child = new Node { Name = name, Parent = this };
            children.Add(child);
            return child;
        }

        public void RemoveChild(Node node)
        {
            if (children.Remove(node)) node.Parent = null;
        }

        public void Remove() => Parent?.RemoveChild(this);

        public T CreateComponent<T>(CreateMode mode = CreateMode.Replicated, uint id = 0) where T : Component, new()
        {
            var component = new T();
            AddComponent(component);
            return component;
        }

        public void AddComponent(Component component)
        {
            component.Node = this;
            components.Add(component);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetScale(float scale) => Scale = scale;
        /// <summary>
        /// The direction is only stored and Rotation is left as it was, whereas Urho turns the node
        /// to face the direction and derives Direction from Rotation.
        /// </summary>
        public void SetDirection(Vector3 direction) => Direction = direction;

        public void SetWorldPosition(Vector3 position) =>
            Position = Parent == null ? position : Parent.WorldRotation.Conjugate() * (position - Parent.WorldPosition);
    }

    public class Scene : Node { }

    public class Component : RefCounted
    {
        public Node Node { get; internal set; }
    }

    public class Drawable : Component
    {
        public bool CastShadows { get; set; }
    }

    public class StaticModel : Drawable
    {
        public Model Model { get; set; }
        public Material Material { get; set; }
        public void SetMaterial(Material material) => Material = material;
        /// <summary>
        /// The index is ignored, so one material stands for every batch, where Urho keeps one per
        /// geometry.
        /// </summary>
        public Material GetMaterial(uint index) => Material;
    }

    public class Camera : Component
    {
        public float FarClip { get; set; } = 1000;
        public float Fov { get; set; } = 45;
        public float AspectRatio { get; set; } = 1;
        /// <summary>
        /// This stub never updates the frustum from Fov, AspectRatio, FarClip or the node.
        /// </summary>
        public Frustum Frustum { get; } = new Frustum();

        /// <summary>The ray from the camera through a point of the view, both given from 0 to 1.</summary>
        public Ray GetScreenRay(float x, float y)
        {
            float halfHeight = MathF.Tan(Fov * MathF.PI / 360f);
            var local = new Vector3((2 * x - 1) * halfHeight * AspectRatio, (1 - 2 * y) * halfHeight, 1);
            // The ray starts at the camera node itself, whereas Urho starts it on the near clip
            // plane.
            return new Ray(Node.WorldPosition, Node.WorldRotation * local);
        }
    }

    public enum LightType { Directional }

    public class Light : Component
    {
        public LightType LightType { get; set; }
        public Color Color { get; set; } = Color.White;
    }

    public class Zone : Component
    {
        public BoundingBox BoundingBox { get; private set; }
        public Color FogColor { get; set; }
        public float FogStart { get; set; }
        public float FogEnd { get; set; }
        public void SetBoundingBox(BoundingBox box) => BoundingBox = box;
    }

    public enum RayQueryLevel { Triangle, TriangleUv }

    [Flags]
    public enum DrawableFlags : byte { Geometry = 1 }

    public struct RayQueryResult
    {
        public Vector3 Position { get; set; }
        public float Distance { get; set; }
        public Drawable Drawable { get; set; }
        public Vector2 TextureUV { get; set; }
    }

    /// <summary>Picking is the renderer's work: rays hit nothing.</summary>
    public class Octree : Component
    {
        public List<RayQueryResult> Raycast(Ray ray, RayQueryLevel level, float maxDistance) => new List<RayQueryResult>();
        public RayQueryResult? RaycastSingle(Ray ray, RayQueryLevel level, float maxDistance, DrawableFlags flags, uint viewMask) => null;
    }

    public class Model : Resource
    {
        private readonly Dictionary<(uint, uint), Geometry> geometries = new Dictionary<(uint, uint), Geometry>();
        public uint NumGeometries { get; set; }
        public BoundingBox BoundingBox { get; set; }

        public bool SetGeometry(uint index, uint lodLevel, Geometry geometry)
        {
            if (index >= NumGeometries) return false;
            geometries[(index, lodLevel)] = geometry;
            return true;
        }

        public Geometry GetGeometry(uint index, uint lodLevel) => geometries.TryGetValue((index, lodLevel), out var g) ? g : null;
    }

    public enum PrimitiveType { TriangleList }

    public class Geometry : RefCounted
    {
        public List<VertexBuffer> VertexBuffers { get; } = new List<VertexBuffer>();
        public IndexBuffer IndexBuffer { get; set; }
        public PrimitiveType PrimitiveType { get; private set; }
        public uint IndexStart { get; private set; }
        public uint IndexCount { get; private set; }

        /// <summary>
        /// The list grows to fit any index, where Urho gives false for an index past the number of
        /// vertex buffers set beforehand.
        /// </summary>
        public bool SetVertexBuffer(uint index, VertexBuffer buffer)
        {
            while (VertexBuffers.Count <= index) VertexBuffers.Add(null);
            VertexBuffers[(int)index] = buffer;
            return true;
        }

        public bool SetDrawRange(PrimitiveType type, uint indexStart, uint indexCount, bool getUsedVertexRange)
        {
            // This always succeeds and ignores getUsedVertexRange. Urho gives false when there is
            // no index buffer or when the range runs past it.
            PrimitiveType = type; IndexStart = indexStart; IndexCount = indexCount;
            return true;
        }
    }

    [Flags]
    public enum ElementMask : uint { Position = 1, Normal = 2, TexCoord1 = 8 }

    public class VertexBuffer : RefCounted
    {
        private byte[] data = new byte[0];

        public VertexBuffer(Context context, bool forceHeadless) { }
        public bool Shadowed { get; set; }
        public uint VertexCount { get; private set; }
        public uint VertexSize { get; private set; }
        public ElementMask ElementMask { get; private set; }

        public bool SetSize(uint vertexCount, ElementMask mask, bool dynamic)
        {
            ElementMask = mask;
            VertexSize = (mask.HasFlag(ElementMask.Position) ? 12u : 0) + (mask.HasFlag(ElementMask.Normal) ? 12u : 0) + (mask.HasFlag(ElementMask.TexCoord1) ? 8u : 0);
            VertexCount = vertexCount;
            data = GC.AllocateArray<byte>((int)(vertexCount * VertexSize), pinned: true);
            return true;
        }

        public bool SetData(float[] vertexData)
        {
            Buffer.BlockCopy(vertexData, 0, data, 0, Math.Min(data.Length, vertexData.Length * sizeof(float)));
            return true;
        }

        /// <summary>A pointer to the kept data of the vertices from start on; null when out of range.</summary>
        public IntPtr Lock(uint start, uint count, bool overwrite = false) =>
            count == 0 || start + count > VertexCount ? IntPtr.Zero : Marshal.UnsafeAddrOfPinnedArrayElement(data, (int)(start * VertexSize));

        /// <summary>
        /// There is nothing to upload, because writes through the pointer from Lock already sit in
        /// the kept array.
        /// </summary>
        public void Unlock() { }
    }

    public class IndexBuffer : RefCounted
    {
        public IndexBuffer(Context context, bool forceHeadless) { }
        public bool Shadowed { get; set; }
        public uint IndexCount { get; private set; }
        public uint[] Data { get; private set; } = new uint[0];

        /// <summary>
        /// largeIndices is ignored, and indices are always kept as 32-bit values.
        /// </summary>
        public bool SetSize(uint indexCount, bool largeIndices, bool dynamic)
        {
            IndexCount = indexCount;
            Data = new uint[indexCount];
            return true;
        }

        public bool SetData(uint[] indexData)
        {
            Array.Copy(indexData, Data, Math.Min(Data.Length, indexData.Length));
            return true;
        }
    }

    public class Technique : Resource { }

    public static class CoreAssets
    {
        public static class Techniques
        {
            public static readonly Technique Diff = new Technique { Name = "Techniques/Diff.xml" };
            public static readonly Technique DiffAlpha = new Technique { Name = "Techniques/DiffAlpha.xml" };
        }
    }

    public enum TextureUnit { Diffuse }
    public enum TextureUsage { Dynamic }
    public enum TextureFilterMode { Bilinear }
    public enum TextureCoordinate { U, V, W }
    public enum TextureAddressMode { Clamp }

    public class Texture : Resource
    {
        private readonly Dictionary<TextureCoordinate, TextureAddressMode> addressModes = new Dictionary<TextureCoordinate, TextureAddressMode>();
        public int Width { get; protected set; }
        public int Height { get; protected set; }
        public uint Levels { get; private set; }
        public TextureFilterMode FilterMode { get; set; }
        public void SetNumLevels(uint levels) => Levels = levels;
        public void SetAddressMode(TextureCoordinate coordinate, TextureAddressMode mode) => addressModes[coordinate] = mode;
    }

    public class Material : Resource
    {
        private readonly Dictionary<uint, Technique> techniques = new Dictionary<uint, Technique>();
        private readonly Dictionary<TextureUnit, Texture> textures = new Dictionary<TextureUnit, Texture>();
        private readonly Dictionary<string, object> shaderParameters = new Dictionary<string, object>();

        public static Material FromColor(Color color)
        {
            var material = new Material();
            material.SetShaderParameter("MatDiffColor", color);
            return material;
        }

        public void SetTechnique(uint index, Technique technique) => techniques[index] = technique;
        public void SetTexture(TextureUnit unit, Texture texture) => textures[unit] = texture;
        public Texture GetTexture(TextureUnit unit) => textures.TryGetValue(unit, out var t) ? t : null;
        public void SetShaderParameter(string name, Color value) => shaderParameters[name] = value;
    }
}
