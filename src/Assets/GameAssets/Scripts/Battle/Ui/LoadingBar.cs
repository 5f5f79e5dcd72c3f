/*
 * Copies a fill amount into the assigned slider's value, and does nothing when no slider is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
	public class LoadingBar : MonoBehaviour
	{
        [SerializeField]
		public Slider LoadingSliderFill;
		
		void Start () 
		{
		}

		public void SetFillAmount( float amount )
		{
			if( LoadingSliderFill != null )
			{
                LoadingSliderFill.value = amount;
			}
		}
	}
}
