/*
 * Routes messages by a string type to a registered handler. AddHandler wraps each typed callback
 * in a container, and Invoke logs the message and then has the container parse the JSON data with
 * LitJson into the callback's type before calling it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

namespace Prirofen.JsonRpc
{
	public class JsonRpcContainer<T> : IJsonRpcContainer
	{
		public Action<T> action;
		public JsonRpcContainer(Action<T> action)
		{
			this.action = action;
		}

		public void Invoke(string data)
		{
			var de = JsonMapper.ToObject<T>(data);
			action(de);
		}
	}

	public class JsonRpcManager
	{
		Dictionary<string, IJsonRpcContainer> containers = new Dictionary<string, IJsonRpcContainer>();

		public void AddHandler<T>(string type, Action<T> action)
		{
			var container = new JsonRpcContainer<T>(action);
			// Registering the same type again replaces the earlier handler.
			containers[type] = container;
		}

		public void Invoke(string type, string data)
		{
			Debug.LogFormat("JsonRpc[{0}][{1}]", type, data);
			IJsonRpcContainer action;

			// Messages with no handler for their type are logged and then dropped.
			if (containers.TryGetValue(type, out action))
			{
				action.Invoke(data);
			}
		}
	}
}
