using UnityEngine;

namespace GA
{
    public class PlayerColor : MonoBehaviour
    {
        public Color[] colors = new Color[] { Color.blue, Color.red, Color.green, Color.yellow };

        public static PlayerColor FindScene()
        {
            return FindObjectOfType<PlayerColor>();
        }

        public Color GetColor(int battleId)
        {
            if (battleId >= 0 && battleId < colors.Length)
                return colors[battleId];
            return Color.white;
        }
    }
}
