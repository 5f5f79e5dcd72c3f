using System.Collections.Generic;
using UnityEngine;

namespace GA
{
	/// <summary>
	/// Database of Color Flash effects triggered by special types of damage, attack and events.
	/// </summary>
	public class FlashEffectData : ScriptableObject
	{
		#region Public Classes
		[System.Serializable]
		public class Item
		{
			/// <summary>
			/// The name of the associated effect.
			/// </summary>
			public string eventName;

			/// <summary>
			/// Convenient way to get correct values for ease-out RGBA color. Just remember to set A to 255 when copying the values.
			/// </summary>
			public Color color = Color.white;

			/// <summary>
			/// When from start to finish (determines fade out).
			/// </summary>
			public float duration = 0.5f;
		}
		#endregion

		#region Public Variables
		[SerializeField]
		public  List<Item> flashEventsList;
		#endregion

		//Public Methods
		/// <summary>
		/// Fetch Flash parameters from item associated with the supplied eventName
		/// </summary>
		/// <param name="eventName"></param>
		/// <returns>Null if not found</returns>
		public Item Get(string eventName)
		{
			// Returns the first entry whose name matches exactly (case-sensitive), or null. Every
			// entry needs a non-null eventName, since Equals is called on it.
			Item resultItem = flashEventsList.Find(x => x.eventName.Equals(eventName));
			return resultItem;
		}
	}
}
