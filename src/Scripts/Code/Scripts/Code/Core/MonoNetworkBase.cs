/*
 * Networked behaviour base that lets subclasses subscribe to global events through AddListener.
 * Each subscription is removed when the object is destroyed, because OnDestroy raises
 * OnDestroyObject once and then clears it.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirofen.Core
{
	public class MonoNetworkBase : NetworkBehaviour
	{
		public event Action<MonoBehaviour> OnDestroyObject;

		protected virtual void Awake()
		{
			
		}

		protected virtual void Start()
		{

		}

		protected void AddListener(string eventName, Action<EventInfo> evt)
		{
			GlobalEvent.AddListener(eventName, evt);
			OnDestroyObject += (obj) =>
			{
				GlobalEvent.RemoveListener(eventName, evt);
			};
		}

		protected virtual void OnDestroy()
		{
			if (OnDestroyObject != null)
			{
				OnDestroyObject(this);
				OnDestroyObject = null;
			}
		}

		void UNetVersion()
		{
		}

		/// <summary>
		/// Writes nothing and reports no changed state.
		/// </summary>
		public override bool OnSerialize(NetworkWriter writer, bool forceAll)
		{
			bool dirty = false;

			return dirty;
		}

		public override void OnDeserialize(NetworkReader reader, bool initialState)
		{
		}
	}
}
