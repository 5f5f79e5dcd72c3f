/*
 * Singleton that spawns Token instances under its own transform. It also holds the lookup tables
 * that HotSpot components fill by id: destination transforms and particle positions. The tables
 * are created in Awake, so registrations have to come in Start or later.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Prirofen.UI.Widgets
{
	public class TokenManager : MonoSingleton<TokenManager>
	{
		[System.Serializable]		
		public class TokenData
		{
			public CurrencyType type;
			public Sprite myImage;
			public ParticleSystem particle; 
			public string hotSpotID;
		}
		public Token tokenPrefab;
		public List<TokenData> tokenData;

		public Dictionary<string, Transform> destinationList;
		public Dictionary<string, Vector3> particlePositionList;

		protected override void Awake()
		{
			base.Awake();
			destinationList = new Dictionary<string, Transform>();
			particlePositionList = new Dictionary<string, Vector3>();
		}

		// Use this for initialization
		protected override void Start() 
		{
			base.Start();
		}

		public Token SpawnToken(CurrencyType type, Transform spawnPoint, string hotSpotID, int amount = -1)
		{
			// The first entry for the currency type wins. With no entry, the token is still
			// created and returned, but it keeps its prefab sprite and position.
			TokenData data = tokenData.Find(x => x.type == type);
			Token clone = GameObject.Instantiate(tokenPrefab);
			clone.transform.SetParent(transform);
			// SetParent keeps the world transform and may change local scale, so the scale is
			// reset afterwards.
			clone.transform.localScale = Vector3.one;

			if(data != null)
			{
				clone.SetTokenInfo(type,data.myImage, amount, spawnPoint, hotSpotID);
			}
			else
			{
				Debug.LogFormat("When spawning token data was not found for type[{0}]", type);
			}

			return clone;
		}

		public Transform GetDestination(string id)
		{
			if(destinationList.ContainsKey(id))
			{
				return destinationList[id];
			}

			// An unknown id returns null.
			return null;
		}

		public Vector3 GetParticlePosition(string id)
		{
			if(particlePositionList.ContainsKey(id))
			{
				return particlePositionList[id];
			}

			// An unknown id gives the zero vector rather than an error.
			return Vector3.zero;
		}
	}
}
