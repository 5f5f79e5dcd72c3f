/*
 * Generic not-enough popup whose title and body are refreshed from inspector-set localization keys
 * each time the observed popup opens.
 */
using UnityEngine;
using UnityEngine.UI;
using GA.UI;
using GA.Modules.TileGame;

public class NotEnoughPopup : MonoBase
{
	public Text Title;
	public Text Body;

	public string titleKey;
	public string bodyKey;

	public PopupObserver popup;

	protected override void Start ()
	{
		popup.onOpenEvent = OnOpenEvent;
		base.Start ();
	}

	private void OnOpenEvent(object obj)
	{
		Title.text = I2.Loc.ScriptLocalization.Get( titleKey);
		Body.text = I2.Loc.ScriptLocalization.Get(bodyKey);
	}
}
