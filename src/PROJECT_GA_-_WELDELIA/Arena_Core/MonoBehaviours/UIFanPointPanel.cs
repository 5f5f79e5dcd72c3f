using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class UIFanPointPanel : MonoBehaviour
    {
        public Text fanpoint;
        public Text playerNameText;
    }
}
