using System.Collections.Generic;
using UnityEngine;
using System;

namespace GA
{
	/// <summary>
	/// Data structures for pairing shake effects and shake strength / duration values.
	/// </summary>
	public class ShakeEventData : ScriptableObject
	{
		#region Public Classes
		/// <summary>
		/// Defining a Shake Effect requires a string name, which is used by other code to 
		/// call the object, and a pair of floats representing pairing of strength and duration.
		/// </summary>
		[Serializable]
		public class Item
		{
			/// <summary>
			/// The name of the event. Used by external code when requesting screen shaking.
			/// </summary>
			public string eventName;

			/// <summary>
			/// Recommended for a 5 unit away camera.
			/// </summary>
			public float strength = 0.5f;

			/// <summary>
			/// In seconds.
			/// </summary>
			public float duration = 0.5f;
		}
		#endregion

		#region Public Variables
		/// <summary>
		/// Contains a list of events, which can each be paired with their own shake strength/duration pairing.
		/// </summary>
		[SerializeField]
		public List<Item> shakeEventsList;
		#endregion

		// Public Methods
		/// <summary>
		/// Gets the parameters for the event with the supplied name.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <returns>Returns a Item class with parameters pulled from the matching event name. If no event matches the name, no class returns.</returns>
		public Item Get(string eventName)
		{
			// Linear search that returns the first entry with the exact, case-sensitive name, or
			// null when none matches. Duplicate names hide the later entries. Every entry needs a
			// non-null eventName, since Equals is called on it.
			Item resultItem = shakeEventsList.Find(x => x.eventName.Equals(eventName));
			return resultItem;
		}
	}
}
