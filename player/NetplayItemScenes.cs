// The battle's item controls: the item button root the local network mount instantiates (UIPrefab/root_NetworkItemUI).
using GA;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The item button root: button 1 (the mount's first equipped item) with its icon, its amount and its ready/not-ready/activated effects.</summary>
        static GameObject NetworkItemUI()
        {
            var root = Ui("root_NetworkItemUI", null, typeof(Canvas));
            var button = Ui("ItemBtn1", root.transform, typeof(UnityEngine.UI.Image), typeof(NetworkItemBtnLogic)).GetComponent<NetworkItemBtnLogic>();
            Label("Text", button.transform, "");
            Set(button, "iconArray", new Sprite[0]);
            foreach (var fx in new[] { "psBtnReady", "psBtnNotReady", "psBtnActivated" })
            {
                var ps = new GameObject(fx, typeof(ParticleSystem));
                ps.transform.SetParent(button.transform, false);
                Set(button, fx, ps.GetComponent<ParticleSystem>());
            }
            return root;
        }
    }
}
