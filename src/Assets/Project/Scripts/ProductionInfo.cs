using UnityEngine;

public class ProductionInfo : ScriptableObject
{
    public enum DevMode
    {
        Development,
        Beta,
        Release,
        Prod
    }

    public string gcmSenderID;
    public string builtTypeCode;
    public DevMode devMode;
}
