// Photon client library (working replacement): a received event, its code, sender and content.
namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public int Sender;
        public object CustomData;

        public override string ToString() { return "Event " + Code; }
    }
}
