using UnityEngine;

namespace GA
{
    public class ShootRange : MonoBehaviour
    {
        public Renderer rangeRenderer;

        public void SetColor(Color color)
        {
            if (rangeRenderer != null)
                rangeRenderer.material.color = color;
        }
    }
}
