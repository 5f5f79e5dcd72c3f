// Crosstales Bad Word Filter (working replacement): BWFManager.Contains over the small word list that ships with it (BadWords.cs).
using System;

namespace Crosstales.BWF
{
    public static class BWFManager
    {
        public static bool Contains(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            foreach (var word in BadWords.List)
            {
                if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            }
            return false;
        }
    }
}
