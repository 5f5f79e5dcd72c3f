using System;

namespace Prirofen.Core
{
	public static class GlobalEvent
	{
		public static void AddListener(string eventName, Action<EventInfo> evt)
		{
			Notification.AddListener(eventName, evt);
		}

		public static void RemoveListener(string eventName, Action<EventInfo> evt)
		{
			Notification.RemoveListener(eventName, evt);
		}

		public static void Invoke(string eventName, params object[] data)
		{
			Notification.Post(eventName, data);
		}
	}
}
