// Unity engine stand-in (plain stand-in): the UNet base types that networked behaviours derive from; nothing is sent.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }
}
