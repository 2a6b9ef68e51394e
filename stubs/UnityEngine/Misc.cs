// Stands in for Unity's attributes and the rendering/physics pieces that only hold values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// (none)
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName, fileName; }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public int renderQueue = 3000;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
        }
        public void SetInt(string name, int value) => props[name] = value;
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) && v is Vector4 x ? x : default(Vector4);
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool own;
        public int sortingOrder;
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; own = false; } }
        // Reading gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (m_Material != null && !own) { m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; own = true; }
                return m_Material;
            }
            set { m_Material = value; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public Color startColor = Color.white, endColor = Color.white;
        /// <summary>
        /// Clear does nothing in this stub, unlike Unity's TrailRenderer.Clear, which removes every
        /// point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    // Alive while playing, for one second of game time after Play.
    public class ParticleSystem : Component
    {
        bool playing;
        float start;
        public void Play(bool withChildren = true) { playing = true; start = Time.time; }
        public void Stop(bool withChildren = true) { playing = false; }
        /// <summary>
        /// Clear does nothing in this stub, whereas Unity removes the system's particles.
        /// </summary>
        public void Clear(bool withChildren = true) { }
        public bool IsAlive(bool withChildren = true) => playing && Time.time - start < 1;
    }
}
