/*
 * Hides this object's mesh renderer while the tagged mount root is on the Invisible layer and
 * shows it again otherwise; isHide makes the renderer change only on transitions.
 */
using UnityEngine;

namespace GA{
	public class ShadowInvisibleHelper : MonoBehaviour {
		[SerializeField]
		Transform root;

		[SerializeField]
		bool isHide;

		[SerializeField]
		MeshRenderer meshRenderer;

		// Use this for initialization
		void Start () {
			FindRoot.GetRootByTag("MountRoot", this.transform, out root);
			meshRenderer = this.GetComponent<MeshRenderer>();
		}

		void Update(){
			InvisibleCheck();
		}

		void InvisibleCheck(){
			if(root.gameObject.layer == LayerValues.Invisible){
				if(isHide == false){
					isHide = true;
					meshRenderer.enabled = false;
				}
			}else if (isHide == true){
				isHide = false;
				meshRenderer.enabled = true;
			}
		}

	}
}
