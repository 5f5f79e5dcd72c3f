/*
 * Each time the object is enabled, it hides the listed mesh renderers, waits delay seconds, then
 * turns them back on. This delays when the object becomes visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    public class DelayDisplayHelper : MonoBehaviour
    {
        [SerializeField]
        float delay;
        [SerializeField]
        MeshRenderer[] meshrenderers;

        void Awake()
        {
            // Without an array there is nothing to toggle, so the component removes itself.
            if(meshrenderers == null)
            {
                Destroy(this);
            }
        }

        void OnEnable()
        {
            StartCoroutine(_Display(delay));
        }

        /// <summary>
        /// Each re-enable restarts this sequence, so the renderers are hidden again every time.
        /// </summary>
        IEnumerator _Display(float delay)
        {
            foreach(var mr in meshrenderers)
            {
                mr.enabled = false;
            }

            yield return new WaitForSeconds(delay);

            foreach (var mr in meshrenderers)
            {
                mr.enabled = true;
            }
        }
    }
}
