using UnityEngine;
using Prirofen.Gamesparks.Modules.Bulletin;

namespace Prirofen.Social.Bulletin
{
	/// <summary>
	/// Bulletin display item. Attaches to any gameobject with a UI element
	/// </summary>
	abstract public class BulletinDisplayItem : MonoBehaviour
	{
		/// <summary>
		/// BulletinBox calls this with the post item whose uiId matches this component's link.
		/// </summary>
		abstract public void SetItem(DisplayItem item);
	}
}
