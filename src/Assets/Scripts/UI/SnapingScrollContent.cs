using UnityEngine;
using UnityEngine.UI;

public class SnapingScrollContent : MonoBehaviour
{
	public ScrollRect scrollRect;
	public int pageCount = 1;

	public void setPosition(int index)
	{
		index = Mathf.Clamp(index, 0, pageCount - 1);
		scrollRect.horizontalNormalizedPosition = pageCount > 1 ? (float)index / (pageCount - 1) : 0f;
	}
}
