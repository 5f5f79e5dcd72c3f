// Stands in for UnityEngine.MissingReferenceException (working replacement): the exception Unity throws for a missing object.
namespace UnityEngine
{
    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
