/*
 * Shows the new division popup on Init and closes it on Exit. The popup is looked up once in the
 * constructor, so it must already be in the scene when this object is created.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class NewDivisionScene : IScene
    {
        private NewDivisionPopup panel;

        public NewDivisionScene()
        {
            Name = "NewDivisionScene";

            this.panel = Object.FindObjectOfType(typeof(NewDivisionPopup)) as NewDivisionPopup;
            if (this.panel == null)
            {
                Debug.Log("Can't Find NewDivisionPanel");
            }

        }

        public override void Init()
        {
            Debug.Log("NewDivisionScene Init");
            this.panel.Open();
        }

        public override void Exit() {
            this.panel.Close();
        }

        public override void Update()
        { }
    }
}
