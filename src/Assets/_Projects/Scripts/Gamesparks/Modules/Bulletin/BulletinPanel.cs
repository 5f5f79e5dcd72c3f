using System;
using System.Collections.Generic;
using UnityEngine;
using Prirofen.Gamesparks.Modules.Bulletin;

namespace Prirofen.Social.Bulletin
{
	/// <summary>
	/// Bulletin panel. Contains allowed categories
	/// Will show all posts with categories match
	/// </summary>
	public class BulletinPanel : MonoBase
	{
		//resource directory for all the bulletin prefabs
		public static string resourceLocation = "UI/Bulletin";
		public GameObject content;
		public List<string> categories;

		private List<BulletinBox> postList = new List<BulletinBox>();

		protected override void Start()
		{
			base.Start();

			Debug.Log("BulletinPanel Start ");
			// Removed again in OnDestroy, so a destroyed panel receives no board updates.
			BulletinModule.updateCallback += BoardUpdate;
			ShowPosts();
		}

		protected override void OnDestroy()
		{
			BulletinModule.updateCallback -= BoardUpdate;

			base.OnDestroy();
		}

		/// <summary>
		/// Shows the posts.
		/// Rebuilds a bulletin box for every board post whose category is allowed in this panel
		/// </summary>
		private void ShowPosts()
		{
			Debug.Log("Show Board Posts count " + BulletinModule.Posts.Count);

			//clear existing bulletin prefabs		
			foreach (BulletinBox item in postList)
			{
				Destroy(item.gameObject);
			}
            postList.Clear();
            
			foreach (BulletinPost post in BulletinModule.Posts)
			{
				// Only Board posts in an allowed category show here. Popup posts are opened by
				// BulletinPopupHandler.
				if (post.postType == PostTypes.Board && categories.Contains(post.category))
				{
					ShowPostItem(post);
				}

			}
		}

		private void ShowPostItem(BulletinPost post)
		{
			// Example: prefabName "news" loads "UI/Bulletin/news".
			string resourceName = string.Format("{0}/{1}", resourceLocation, post.prefabName);
			Debug.LogFormat("Loading resource from location [{0}]", resourceName);

			var resouce = Resources.Load(resourceName);

			if (resouce == null)
			{
				Debug.Log("Resourse not found at " + resourceName);
				return;
			}

			GameObject instance = (GameObject)Instantiate(resouce);

			if (instance == null)
			{
				GA.Trace.Instance.Log(
						GA.traceType.kError,
						"Error",
						string.Format("BulletinPanel: Unabled to find prefab resource[{0}]", resourceName)
					);

				return;
			}

			BulletinBox box = instance.GetComponent<BulletinBox>();

			if (box == null)
			{
				return;
			}

			instance.transform.SetParent(content.transform);
			// The scale is reset after reparenting so the box keeps unit scale under the
			// container.
			instance.transform.localScale = Vector3.one;
			instance.SetActive(true);	//required after instantiate
			// The box is filled after activation and added to postList, so the next rebuild
			// destroys it.
			box.Init(post);
			postList.Add(box);
		}

		//rebuild the posts when the board changes
		private void BoardUpdate()
		{
			Debug.LogFormat("Boardupdate callback executed");
			ShowPosts();
		}
	}
}
