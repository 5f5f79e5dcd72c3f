/*
 * Keeps a battle button permanently inactive by deactivating it in Start and turning Activate into
 * a no-op.
 */
using UnityEngine;

namespace GA
{
    public class ComingSoonBattleButton : BattleButtonBase
    {
        protected override void Start()
        {
            Deactivate();
        }

        public override void Activate()
        {
        }
    }
}
