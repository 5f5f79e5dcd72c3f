/*
 * Tints a UI Graphic toward effectColor and back, following the VisualEffect active flag. Activate
 * caches the graphic's original color and resets the timer. Update then waits effectDelay seconds
 * and runs one of three modes: a one-way fade, a fade that ping-pongs between the two colors, or a
 * hard flash that swaps colors each period. Deactivate restarts the timer with toggle set, so the
 * next pass heads back to the base color.
 */
using UnityEngine;

namespace VisualEffects
{
	public class ColorEffect : VisualEffect 
	{
		public enum Types
		{
			ChangeOverTime,
			ChangeOverTimeAndReverse,
			Flash
		};
		
		Color baseColor;
		Color currentColor;
		
		[SerializeField]
		private Types effectType;

		[SerializeField]
		private Color effectColor;

		[SerializeField]
		private float effectTime;

		[SerializeField]
		private float effectDelay;

		float timer;
		bool toggle;
		bool initialized;
		bool deactivating;

		UnityEngine.UI.Graphic targetGraphic;

		public override void Activate()
		{
			base.Activate();

			targetGraphic = GetComponent<UnityEngine.UI.Graphic>();

			if(targetGraphic == null)
			{
				Debug.LogWarning("ColorEffect couldn't find a Graphic component.");
				Deactivate();
				return;
			}

			// The base color is read only on the first activation, so reactivating mid-effect does
			// not capture a tinted color as the base.
			if(initialized == false)
			{
				baseColor = targetGraphic.color;
				initialized = true;
			}

			switch (effectType)
			{
			case Types.ChangeOverTime:
				currentColor = effectColor;
				break;
				
			case Types.ChangeOverTimeAndReverse:
				currentColor = effectColor;
				break;
			}
			targetGraphic.color = currentColor;
			timer = 0;
			toggle = false;
			deactivating = false;
		}

		public override void Deactivate()
		{
			base.Deactivate();
			deactivating = true;
			timer = 0;
			toggle = true;
		}

		void Update() 
		{	
			if(initialized == false)
			{
				return;
			}

			// After Deactivate, updates go on until a mode clears deactivating when it finishes
			// returning to the base color.
			if(!isActive && !deactivating)
			{
				return;
			}

			timer += Time.deltaTime;
			
			if(timer >= effectDelay)
			{
				switch (effectType)
				{
				case Types.ChangeOverTime:
					UpdateChangeOverTime();
					break;
					
				case Types.ChangeOverTimeAndReverse:
					ChangeOverTimeAndReverse();
					break;
					
				case Types.Flash:
					UpdateFlash();
					break;
				}
				
				targetGraphic.color = currentColor;
			}
		}
		
		void UpdateChangeOverTime()
		{
			// The timer starts at zero and includes the delay, so with effectDelay 1 and
			// effectTime 2 the fade starts at ratio 1/3 at t=1 and reaches the end color at t=3.
			if(timer < (effectTime + effectDelay))
			{
				float ratio = timer/(effectTime + effectDelay);
				
				if(toggle)
				{
					currentColor = Color.Lerp(effectColor, baseColor, ratio);
				}
				else
				{
					currentColor = Color.Lerp(baseColor, effectColor, ratio);
				}
			}
			else
			{
				if(toggle)
				{
					currentColor = baseColor;
				}
				else
				{
					currentColor = effectColor;
				}

				if(deactivating)
				{
					deactivating = false;
				}
			}
		}
		
		void ChangeOverTimeAndReverse()
		{
			if(timer < (effectTime + effectDelay))
			{
				float ratio = timer/(effectTime + effectDelay);
				
				if(toggle)
				{
					currentColor = Color.Lerp(effectColor, baseColor, ratio);
				}
				else
				{
					currentColor = Color.Lerp(baseColor, effectColor, ratio);
				}
			}
			else
			{
				// Resetting the timer restarts the delay too, so each leg waits effectDelay before
				// fading again.
				timer = 0;
				
				if(toggle)
				{
					// A completed return to the base color ends a deactivation; while still
					// active, the cycle goes on.
					currentColor = baseColor;
					toggle = false;
					deactivating = false;
				}
				else
				{
					currentColor = effectColor;
					toggle = true;
				}
			}
		}
		
		void UpdateFlash()
		{
			// Each period of delay plus duration flips toggle. The color is effectColor while
			// toggle is set and baseColor otherwise, so the first period shows the base color.
			if(timer >= (effectTime + effectDelay))
			{
				timer = 0;
				
				if(toggle)
				{
					toggle = false;
					deactivating = false;
				}
				else
				{
					toggle = true;
				}
			}
			
			if(toggle)
			{
				currentColor = effectColor;
			}
			else
			{
				currentColor = baseColor;
			}
		}
	}
}
