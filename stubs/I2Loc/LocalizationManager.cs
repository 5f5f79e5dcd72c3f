// I2 Localization (working replacement): LocalizationManager holds the current language and finds terms in the game's language data.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string[] GlobalSources = { "I2Languages" };

        static readonly List<LanguageSource> sources = new List<LanguageSource>();
        const string PrefKey = "I2 Language";

        public static string CurrentLanguage
        {
            get
            {
                var all = Sources;
                if (PlayerPrefs.HasKey(PrefKey) || all.Count == 0) return PlayerPrefs.GetString(PrefKey);
                var device = GetLanguageFromCode(GetLanguageCode(Application.systemLanguage.ToString()));
                return device.Length > 0 ? device : all[0].Languages[0].Name;
            }
            set
            {
                var found = Languages().FirstOrDefault(l => Same(l.Name, value));
                if (found != null) PlayerPrefs.SetString(PrefKey, found.Name);
            }
        }

        public static string CurrentLanguageCode
        {
            get { return GetLanguageCode(CurrentLanguage); }
            set
            {
                var language = GetLanguageFromCode(value);
                if (language.Length > 0) CurrentLanguage = language;
            }
        }

        public static string GetLanguageCode(string language)
        {
            var found = Languages().FirstOrDefault(l => Same(l.Name, language));
            return found != null ? found.Code : string.Empty;
        }

        public static string GetLanguageFromCode(string code)
        {
            var found = Languages().FirstOrDefault(l => Same(l.Code, code));
            return found != null ? found.Name : string.Empty;
        }

        public static LanguageSource GetSourceContaining(string term, bool fallbackToFirst = true)
        {
            var all = Sources;
            var source = all.FirstOrDefault(s => term != null && s.Terms.ContainsKey(term));
            return source ?? (fallbackToFirst ? all.FirstOrDefault() : null);
        }

        internal static string GetTermTranslation(string term)
        {
            var source = GetSourceContaining(term, false);
            string translation;
            if (source == null || !source.Terms[term].TryGetValue(CurrentLanguageCode, out translation)) return string.Empty;
            return translation ?? string.Empty;
        }

        static List<LanguageSource> Sources
        {
            get
            {
                if (sources.Count == 0)
                    sources.AddRange(GlobalSources.Select(LanguageSource.Load).Where(s => s != null));
                return sources;
            }
        }

        static IEnumerable<LanguageSource.Language> Languages()
        {
            return Sources.SelectMany(s => s.Languages);
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
