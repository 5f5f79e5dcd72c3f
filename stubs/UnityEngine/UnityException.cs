// Unity engine stand-in (plain stand-in): UnityException.
namespace UnityEngine
{
    public class UnityException : System.Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
