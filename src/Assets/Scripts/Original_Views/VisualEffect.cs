using UnityEngine;

namespace VisualEffects
{
	public class VisualEffect : MonoBehaviour 
	{
		public bool isActive;

		public virtual void Activate()
		{
			isActive = true;
		}

		public virtual void Deactivate()
		{
			isActive = false;
		}
	}
}
