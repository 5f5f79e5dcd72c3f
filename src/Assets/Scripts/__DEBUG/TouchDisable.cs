/*
 * Four touches or the D key destroy every object in objs and then this component. Unity carries
 * out these destructions at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using GA;

public class TouchDisable : MonoBehaviour
{
	[SerializeField]
	private Object[] objs;
	
	void OnGUI()
	{
		if(Input.touchCount == 4 || Input.GetKeyDown(KeyCode.D) == true)
		{
			StartCoroutine(DestroySequence());
			
		}
	}
	
	IEnumerator DestroySequence()
	{
		foreach(Object obj in objs)
		{
			// The array holds plain Objects, so entries may be GameObjects, components or assets.
			Destroy(obj);
		}
		
		Destroy(this);
		yield break;
	}
}
