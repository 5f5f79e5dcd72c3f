using System;
using UnityEngine;

public class MonoBase : MonoBehaviour
{
	public event Action<MonoBase> OnDestroyObject;

	protected virtual void Awake()
	{

	}

	protected virtual void Start()
	{

	}

	protected virtual void OnEnable()
	{

	}

	protected virtual void OnDisable()
	{

	}

	protected void AddListener(string eventName, Action<EventInfo> evt)
	{
		Notification.AddListener(eventName, evt);
		OnDestroyObject += (obj) =>
		{
			Notification.RemoveListener(eventName, evt);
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
}
