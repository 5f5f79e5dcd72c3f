/*
 * Shows the mount's passive skill. After a short delay it finds the mount root and picks the last
 * icon whose sprite name contains the mount type. Pressing the button shows a localized
 * description and title on the billboard, if one exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GA.Db;

namespace GA
{
	public class NetworkPassiveSkillBtnLogic : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
	{
		[SerializeField]
		private int BtnID = 0;
		
		[SerializeField]
		private Image image = null;
		
		
		[SerializeField]
		private Transform root = null;

		[SerializeField]
		private Sprite[] iconArray = null;
		
		[SerializeField]
		private MountStats mountStats = null;

		[SerializeField]
		private NetworkMountSkillManager networkMountSkillManager = null;

		public void OnPointerClick(PointerEventData eventData)
		{
		}
		
		public void OnPointerDown(PointerEventData eventData)
		{
			if(BillboardLogic.Instance != null)
			{
				string mt = mountStats.MountType.ToString();
				// Keys are built from the lowercased mount type, so a Phoenix mount reads
				// beasts/phoenix_passive and beasts/phoenix_passive_name.
				string d = I2.Loc.ScriptLocalization.Get("beasts/" + mt.ToLower() + "_passive");
				string t = I2.Loc.ScriptLocalization.Get("beasts/" + mt.ToLower() + "_passive_name");
				BillboardLogic.Instance.ShowBillboard(d, t, 0.1f, 4f, 0.25f);
			}
		}


		private void Start()
		{
			this.StartCoroutine (this.InitComponent(0.1f));
		}
		
		IEnumerator InitComponent(float delay)
		{
			yield return new WaitForSeconds(delay);
				
			FindRoot.GetRootByTag("MountRoot", this.transform, out root);
			
			image = this.GetComponent<Image>();
			
			mountStats = root.GetComponent<MountStats> ();
			
			foreach(Sprite sprite in iconArray)
			{
				if(sprite.name.Contains(this.mountStats.MountType.ToString()))
				{
					image.sprite = sprite;
				}
			}
		}
	}
}
