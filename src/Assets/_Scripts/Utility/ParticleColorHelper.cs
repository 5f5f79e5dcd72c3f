/*
 * Collects child particle systems whose names contain any filter word and lets SetNewColor set
 * their start colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleColorHelper : MonoBehaviour {
	[SerializeField]
	string[] filterWords;

	[SerializeField]
	List<ParticleSystem> particleList;

	[SerializeField]
	Color newColor;

	void Awake()
	{
		ParticleSystemFilter();
	}


	void ParticleSystemFilter(){
		ParticleSystem[] _psList = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem _ps in _psList){
			foreach(string _filterWord in filterWords){
				// A system matching two words is added twice; with no words, none are collected.
				if(_ps.name.Contains(_filterWord)){
					particleList.Add(_ps);
				}
			}
		}
	}

	public void SetNewColor(Color newCol){
		foreach(ParticleSystem _ps in particleList){
			ParticleSystem tempPS = new ParticleSystem();
			tempPS = _ps;
			tempPS.startColor = newCol;
		}
	 }
}
