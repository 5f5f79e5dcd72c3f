// Crosstales Bad Word Filter (working replacement): the word list the filter checks.
namespace Crosstales.BWF
{
    static class BadWords
    {
        public static readonly string[] List =
        {
            "fuck", "shit", "bitch", "bastard", "asshole", "dick", "cunt", "whore", "slut", "nigger", "faggot", "retard",
        };
    }
}
