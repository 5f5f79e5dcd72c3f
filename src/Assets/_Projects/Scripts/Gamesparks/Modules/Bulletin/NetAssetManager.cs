using System;
using System.Collections;
using UnityEngine;

namespace Prirofen.Tools.NetAssetManager
{
	/// <summary>
	/// Net asset manager. Downloads assets from a url and hands them back as data items
	/// </summary>
	public class NetAssetManager : MonoSingleton<NetAssetManager>
	{
		public void GetDataItem(string url, Action<DataItem> callback, bool forceDownload)
		{
			StartCoroutine(Download(url, callback));
		}

		private IEnumerator Download(string url, Action<DataItem> callback)
		{
			WWW www = new WWW(url);
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning("NetAssetManager: unable to download " + url + ": " + www.error);
				yield break;
			}

			callback(new DataItem(www));
		}
	}
}
