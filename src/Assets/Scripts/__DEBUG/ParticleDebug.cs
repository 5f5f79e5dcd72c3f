/*
 * At Start it takes the ParticleSystem on its own GameObject, replacing whatever was assigned in
 * the Inspector.
 */
using UnityEngine;
using GA;
using ExitGames.Client.Photon;

public class ParticleDebug : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem ps;

	void Start()
	{
        ps = GetComponent<ParticleSystem>();
	}

	void OnGUI()
	{
	}
}
