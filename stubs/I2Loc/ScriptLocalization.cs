// I2 Localization (working replacement): ScriptLocalization.Get looks a term up in the current language.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTermTranslation(Term);
        }
    }
}
