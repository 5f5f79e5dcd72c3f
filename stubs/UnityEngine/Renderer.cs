// Unity engine stand-in (plain stand-in): renderers as state holders (enabled, material and its colour, texture offset, floats).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Renderer : Component
    {
        Material materialValue;
        Material[] materialsValue;
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material { get { return materialValue ?? (materialValue = new Material((Material)null) { name = name }); } set { materialValue = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return materialsValue ?? (materialsValue = new[] { material }); } set { materialsValue = value; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public bool receiveShadows { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public int positionCount { get; set; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions.TryGetValue(index, out var p) ? p : Vector3.zero; }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { }
    }

    public class CanvasRenderer : Component
    {
        public Color color { get; private set; } = Color.white;
        public float alpha { get; private set; } = 1f;
        Material materialValue;
        public void SetColor(Color c) { color = c; }
        public Color GetColor() { return color; }
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() { return alpha; }
        public void SetMaterial(Material m, int index) { materialValue = m; }
        public Material GetMaterial() { return materialValue; }
    }
}
