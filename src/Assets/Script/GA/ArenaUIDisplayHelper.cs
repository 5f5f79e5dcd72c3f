/*
 * Keeps a set of UI pieces hidden and inert until the battle countdown finishes, then reveals
 * them. Start hides them by disabling the listed scripts, zeroing renderer alpha and making canvas
 * groups transparent, non-interactive and raycast-transparent. Update polls BattleSceneManager
 * each frame. Once CountDownFinished is true, it restores all of them and schedules removal of
 * this component one second later, so polling stops.
 */
using UnityEngine;

namespace GA
{
    public class ArenaUIDisplayHelper : MonoBehaviour
    {
        [SerializeField]
        MonoBehaviour[] monoScripts;
        [SerializeField]
        CanvasRenderer[] canvasRenderers;
        [SerializeField]
        CanvasGroup[] canvasGroups;

        
        private void Start()
        {
            DisableUI();
        }

        private void Update()
        {
            // Until DestroySelf runs, this branch repeats on every frame, so EnableUI is
            // re-applied and Invoke is scheduled again each frame.
            if (BattleSceneManager.Instance.CountDownFinished == true)
            {
                EnableUI();
                Invoke("DestroySelf", 1);
            }
        }

        /// <summary>
        /// Each array is optional: a null array is skipped, but a null element inside one would
        /// throw.
        /// </summary>
        private void DisableUI()
        {
            if (monoScripts != null)
            {
                foreach (var script in monoScripts)
                {
                    script.enabled = false;
                }
            }

            if (canvasRenderers != null)
            {
                foreach (var renderer in canvasRenderers)
                {
                    renderer.SetAlpha(0.0f);
                }
            }

            if (canvasGroups != null)
            {
                foreach (var renderer in canvasGroups)
                {
                    renderer.alpha = 0.0f;
                    renderer.interactable = false;
                    // With raycasts off, hidden buttons cannot catch clicks meant for UI behind
                    // them.
                    renderer.blocksRaycasts = false;
                }
            }
        }

        private void EnableUI()
        {
            if (monoScripts != null)
            {
                foreach (var script in monoScripts)
                {
                    script.enabled = true;
                }
            }

            if (canvasRenderers != null)
            {
                foreach (var renderer in canvasRenderers)
                {
                    renderer.SetAlpha(1.0f);
                }
            }

            if (canvasGroups != null)
            {
                foreach (var renderer in canvasGroups)
                {
                    renderer.alpha = 1.0f;
                    renderer.blocksRaycasts = true;
                    renderer.interactable = true;
                }
            }
        }

        private void DestroySelf()
        {
            // Removes only this component, not the GameObject, so the UI it enabled stays visible.
            Destroy(this);
        }
    }
}
