/*
 * Writes the player's name from PlayerCloud into a Text once, at Start. If nameText is not
 * assigned, it uses the Text that RequireComponent guarantees on this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GA.UI.Widgets
{
    [RequireComponent(typeof(Text))]
    public class DisplayName : MonoBehaviour
    {
        public Text nameText;

        void Start ()
		{
			if (nameText == null)
			{
				nameText = GetComponent<Text>();
			}

			nameText.text = PlayerCloud.GetInfo().name;
		}
	}
}
