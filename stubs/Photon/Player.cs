// Photon LoadBalancing client (working replacement): a player of the room, by actor number.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public class Player
    {
        public int ID { get; private set; }
        public string NickName { get; set; }
        public bool IsLocal { get; private set; }
        public Hashtable CustomProperties { get; private set; }

        protected internal Player(string nickName, int actorID, bool isLocal) : this(nickName, actorID, isLocal, null)
        {
        }

        protected internal Player(string nickName, int actorID, bool isLocal, Hashtable actorProperties)
        {
            NickName = nickName;
            ID = actorID;
            IsLocal = isLocal;
            CustomProperties = actorProperties ?? new Hashtable();
        }

        public override string ToString() { return "#" + ID + " '" + NickName + "'"; }
    }
}
