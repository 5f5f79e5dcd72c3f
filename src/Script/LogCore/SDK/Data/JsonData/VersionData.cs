/*
 * Settable properties describing an app's identity, version and deployment settings; IsPersistent,
 * Name and Version are virtual so a subclass can override them.
 */
using UnityEngine;

namespace PriraBex.JsonData
{
    public class VersionData
    {
        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public string Cloud { get; set; }
        public string EnvironmentVerion { get; set; }
        public virtual bool IsPersistent { get; set; }
        public virtual string Name { get; set; }
        public string Region { get; set; }
        public bool UseStrictMode { get; set; }
        public virtual string Version { get; set; }
    }
}
