// Unity engine stand-in (plain stand-in): renderers as state holders (enabled, material and its colour, texture offset, floats).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Renderer : Component
    {
        Material materialValue;
        Material[] materialsValue;
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material { get { return materialValue ?? (materialValue = new Material((Material)null) { name = name }); } set { materialValue = value; } }
        public Material[] materials { get { return materialsValue ?? (materialsValue = new[] { material }); } set { materialsValue = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class CanvasRenderer : Component
    {
        public Color color { get; private set; } = Color.white;
        public float alpha { get; private set; } = 1f;
        Material materialValue;
        public void SetColor(Color c) { color = c; }
        public Color GetColor() { return color; }
        public void SetAlpha(float a) { alpha = a; }
        public void SetMaterial(Material m, int index) { materialValue = m; }
    }
}
