// The battle's play controls: the skill button root the local network mount instantiates (UIPrefab/root_NetworkSkillUI).
using GA;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The skill button root: button 1 with its icon, its text and its ready/not-ready/activated/cooldown effects.</summary>
        static GameObject NetworkSkillUI()
        {
            var root = Ui("root_NetworkSkillUI", null, typeof(Canvas));
            var button = Ui("SkillBtn1", root.transform, typeof(UnityEngine.UI.Image), typeof(NetworkSkillBtnLogic)).GetComponent<NetworkSkillBtnLogic>();
            Label("Text", button.transform, "");
            Set(button, "iconArray", new Sprite[0]);
            foreach (var fx in new[] { "psBtnReady", "psBtnNotReady", "psBtnActivated", "psBtnCooldown" })
            {
                var ps = new GameObject(fx, typeof(ParticleSystem));
                ps.transform.SetParent(button.transform, false);
                Set(button, fx, ps.GetComponent<ParticleSystem>());
            }
            return root;
        }
    }
}
