/*
 * Debug panel that plays named Animator states on a mount after a set delay. Start takes the first
 * child Animator and marks the mount as the local player. OnGUI draws five buttons, and each click
 * starts its own delayed coroutine, so rapid clicks queue separate plays.
 */
using UnityEngine;
using System.Collections;

namespace GA
{
	[RequireComponent(typeof(MountMovement))]
	public class AnimDebugger : MonoBehaviour {
		public Animator animator;

		public float delay; 

		// Use this for initialization
		void Start () {
			animator = GetComponentInChildren<Animator>();
			GetComponent<NetworkMountManager>().IsLocalPlayer = true;
		}
		
		void OnGUI()
		{
			// The buttons are 50px squares on the right edge, spaced 100px apart, from 300px above
			// to 100px below the vertical centre.
			if (GUI.Button(new Rect(Screen.width - 50,Screen.height / 2 - 300, 50, 50), "Idle"))
			{
				Play("Idle");
			}
			
			if (GUI.Button(new Rect(Screen.width - 50,Screen.height / 2 - 200, 50, 50), "Move"))
			{
				Play("Move");
			}
			
			if (GUI.Button(new Rect(Screen.width - 50,Screen.height / 2 - 100, 50, 50), "Attack"))
			{
				Play("Attack");
			}
			
			if (GUI.Button(new Rect(Screen.width - 50,Screen.height / 2, 50, 50), "Die"))
			{
				Play("Die");
			}
			
			if (GUI.Button(new Rect(Screen.width - 50,Screen.height / 2+ 100, 50, 50), "Skill"))
			{
				Play("Skill");
			}
		}
		
		private void Play(string name)
		{
			StartCoroutine(_Play(name));
		}
		
		private IEnumerator _Play(string name)
		{
			// WaitForSeconds uses scaled time, so a time scale of zero holds the play back.
			yield return new WaitForSeconds(delay);
			animator.Play(name);
		}
	}

}
