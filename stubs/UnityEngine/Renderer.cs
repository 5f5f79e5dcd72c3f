// Unity engine stand-in (plain stand-in): a renderer holds its own material and draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;
        public Material material { get { return _material ?? (_material = new Material(null) { name = name }); } set { _material = value; } }
    }
}
