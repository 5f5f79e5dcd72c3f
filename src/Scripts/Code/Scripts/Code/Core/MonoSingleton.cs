using UnityEngine;

public class MonoSingleton<T> : MonoBase where T : MonoSingleton<T>
{
	private static T instance;

	public static T Get
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = (T)this;
		Init();
	}

	protected virtual void Init()
	{

	}
}
