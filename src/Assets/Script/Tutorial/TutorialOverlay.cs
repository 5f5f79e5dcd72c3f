using UnityEngine;

public class TutorialOverlay : MonoBehaviour {

	public RectTransform focusFrame;

	public void SetFocusTarget(RectTransform target) {
		gameObject.SetActive(true);
		focusFrame.position = target.position;
		focusFrame.sizeDelta = target.sizeDelta;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
