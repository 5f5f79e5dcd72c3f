/*
 * Holds per-build lists of API keys and serves them by id. keyLists is grouped by buildType;
 * GetKey finds the list for a build code and then the key inside it, and the one-argument overload
 * takes the build code from GameManager, which is the form the analytics systems call.
 * ImportKeyList appends keys parsed from a flat JSON object to the list of an existing build type.
 * Lookups go through the MonoSingleton instance, so the keys that count are those held by that
 * instance.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class ApiKeyLibrary : MonoSingleton<ApiKeyLibrary> 
{
    /// <summary>
    /// These are used as keyID values; the analytics systems pass the same strings as literals,
    /// such as "cooladata", "flurry_ios" and "unity_analytics".
    /// </summary>
    public const string TEMPLATE_KEY_NAME = "temp";
    public const string KEY_HEYZAP = "heyzap";
    public const string KEY_COOLADATA = "cooladata";
    public const string KEY_TAPJOY = "tapjoy";
    public const string KEY_PHOTONIP = "photonip";
    public const string KEY_MUNERIS = "muneris_appinfo";
    public const string KEY_FLURRY_IOS = "flurry_ios";
    public const string KEY_FLURRY_AND = "flurry_and";
    public const string KEY_UNITY_ANALYTICS = "unity_analytics";
    public const string KEY_APPLE_PUBLIC = "applepublickey";
    public const string KEY_GOOGLE_PUBLIC = "googlepublickey";
    public const string KEY_PHOTONIP1 = "photonip1";
    public const string KEY_PHOTONIP2 = "photonip2";
    public const string KEY_ONESINGNAL = "onesignal";
    public const string KEY_UPDATE_URL_ANDROID = "updateurl_and";
	public const string KEY_REMOVEVERSION = "remove_version";
	public const string KEY_RECORDING_MATCH_STATE = "recording_match_state";
	public const string KEY_RECORDING_MATCH_MEM = "recording_match_mem";



    [System.Serializable]
    public class ApiKeyItem
    {
        public string keyID;
        public string keyValue;

        public ApiKeyItem(string id, string value)
        {
            keyID = id;
            keyValue = value;
        }
    }

    [System.Serializable]
    public class ApiKeyList
    {
        public string buildType;
        [SerializeField]
        public List<ApiKeyItem> apiKeys;
    }

    [SerializeField]
    public List<ApiKeyList> keyLists;
    
    

    public void ImportKeyList(string bCode, string json)
    {
        Dictionary<string, object> tempD = Json.Deserialize(json) as Dictionary<string, object>;
        // If no list exists for the build type, nothing is imported. Keys are only appended, and
        // because GetKey returns the first match, an imported id that is already present is
        // shadowed by the earlier entry.
        ApiKeyList nList = MonoSingleton<ApiKeyLibrary>.Get.keyLists.Find(x => x.buildType.Equals(bCode));
        if(nList != null)
        {
            foreach(KeyValuePair<string,object> kp in tempD)
            {
                nList.apiKeys.Add(new ApiKeyItem(kp.Key, kp.Value.ToString()));
            }
        }
    }

    public string GetKey(string bCode, string keyID)
    {
        ApiKeyList eKeyList = MonoSingleton<ApiKeyLibrary>.Get.keyLists.Find(x => x.buildType.Equals(bCode));
        if (eKeyList == null)
        {
            Debug.LogWarning("Api Key library not found");
            // A missing build list and a missing key both yield string.Empty; only the first logs
            // a warning. Callers test for empty to choose a fallback or to skip setup.
            return string.Empty;
        }

        ApiKeyItem key = eKeyList.apiKeys.Find(x => x.keyID.Equals(keyID));
        
        if(key != null)
        {
            return key.keyValue;
        }

        return string.Empty;
    }

    public string GetKey(string keyID)
    {
        return GetKey(MonoSingleton<GameManager>.Get.GetBuildCode(), keyID);
    }
}
