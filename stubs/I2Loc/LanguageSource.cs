// I2 Localization (working replacement): LanguageSource reads the game's language data, embedded as "<source name>.json" in a loaded assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace I2.Loc
{
    public class LanguageSource
    {
        internal class Language
        {
            public string Name { get; set; }
            public string Code { get; set; }
        }

        class Data
        {
            public List<Language> Languages = new List<Language>();
            public Dictionary<string, Dictionary<string, string>> Terms = new Dictionary<string, Dictionary<string, string>>();
        }

        internal List<Language> Languages { get; private set; }
        internal Dictionary<string, Dictionary<string, string>> Terms { get; private set; }

        public event Action<LanguageSource> Event_OnSourceUpdateFromGoogle
        {
            add { if (value != null) value(this); }
            remove { }
        }

        internal static LanguageSource Load(string name)
        {
            var resource = name + ".json";
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(resource));
            if (assembly == null) return null;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
            {
                var data = JsonConvert.DeserializeObject<Data>(reader.ReadToEnd());
                if (data == null || data.Languages.Count == 0) return null;
                return new LanguageSource { Languages = data.Languages, Terms = data.Terms };
            }
        }
    }
}
