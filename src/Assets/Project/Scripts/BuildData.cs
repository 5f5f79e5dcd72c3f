using UnityEngine;

namespace Prirofen.BuildTools
{
    public class BuildData : ScriptableObject
    {
        public const string RESOURCE_PATH = "BuildData";

        public string buildDate;

        public static BuildData LoadResource()
        {
            return Resources.Load<BuildData>(RESOURCE_PATH);
        }

        public string GetDateText()
        {
            return buildDate;
        }
    }
}
