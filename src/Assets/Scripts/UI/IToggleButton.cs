/*
 * A SpriteSwap whose sprite follows a string stored in PlayerPrefs under playerPrefKey, with each
 * state mapping a stored value to a sprite index. Toggle writes the value returned by ToggleLogic,
 * which subclasses override; the base version always writes defaultValue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace GA.UI
{
public class IToggleButton : SpriteSwap 
{
	[System.Serializable]
	public class ToggleButtonState
	{
		public string value;
		public int spriteIndex;
	}

	public string playerPrefKey;
	public List<ToggleButtonState> states;
	public string defaultValue = "default";
	public bool toggleOnStart = true;

	protected void Start()
	{
		base.Start();
		if(toggleOnStart)
			SetState();
	}

	public void SetState()
	{
		foreach (var item in states) 
		{
			// Every matching state is applied in list order, so the last match decides the sprite.
			if(PlayerPrefs.HasKey(playerPrefKey) && PlayerPrefs.GetString(playerPrefKey).Equals(item.value))
			{
				Set(item.spriteIndex);
			}
		}
	}

	public ToggleButtonState FindState()
	{
		string prefVal = PlayerPrefs.GetString(playerPrefKey);

		ToggleButtonState state = states.Find( x=> x.value.Equals(prefVal));

		if(state == null)
		{
			if(string.IsNullOrEmpty(playerPrefKey))
			{
				Debug.LogWarning("ToggleButton has no playerPrefKey associated");
				return null;
			}
			else
			{
				// An unknown stored value is replaced by defaultValue. The state holding
				// defaultValue is returned, or null if no state has that value.
				PlayerPrefs.SetString(playerPrefKey, defaultValue);
				return states.Find( x=> x.value.Equals(defaultValue));
			}
		}

		return state;
	}

	public void Toggle()
	{
		ToggleButtonState state = FindState();

		if(state != null)
		{
			PlayerPrefs.SetString(playerPrefKey, ToggleLogic(state.value));
		}
	}

	public virtual string ToggleLogic(string currentToggleValue)
	{
		return defaultValue;
	}
}
}
