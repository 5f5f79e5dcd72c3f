/*
 * Destroys this whole object on the first frame once the battle's podium screen is showing.
 */
using UnityEngine;

namespace GA
{
    public class ArenaBtnDisplayHelper : MonoBehaviour
    {
        private void Update()
        {
            if (BattleSceneManager.Instance.PodiumScreenShow == true)
            {
                Destroy(gameObject);
            }
        }
    }
}
