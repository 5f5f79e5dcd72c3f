/*
 * Holds a serialized list of currency entries; Currency returns the first entry whose type
 * matches, or null when none does.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CurrencyData : ScriptableObject
{
	[Serializable]
	public class Item : InfoItem {
		public CurrencyType type;
		public String langKey;
	}
	[SerializeField]
	public List<Item> currencyList; 

	public Item Currency(CurrencyType type) {
		return currencyList.Find(x => x.type == type);
	}
}
