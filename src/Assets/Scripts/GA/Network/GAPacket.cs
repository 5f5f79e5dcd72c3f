using ExitGames.Client.Photon;

namespace GA.Network
{
    public class GAPacket
    {
        public byte Code;
        public bool Reliable;
        public Hashtable Data;

        private byte writeKey;
        private byte readKey;

        public GAPacket(byte code, bool reliable)
            : this(code, null, reliable)
        {
        }

        public GAPacket(byte code, object data = null, bool reliable = true, object sender = null)
        {
            Code = code;
            Reliable = reliable;
            Data = data as Hashtable ?? new Hashtable();
        }

        public void SetByte(byte value) { Data[++writeKey] = value; }
        public void SetByte(int value) { Data[++writeKey] = (byte)value; }
        public void SetInt(int value) { Data[++writeKey] = value; }
        public void SetLong(long value) { Data[++writeKey] = value; }
        public void SetFloat(float value) { Data[++writeKey] = value; }
        public void SetString(string value) { Data[++writeKey] = value; }

        public byte GetByte() { return (byte)Data[++readKey]; }
        public int GetInt() { return (int)Data[++readKey]; }
        public long GetLong() { return (long)Data[++readKey]; }
        public float GetFloat() { return (float)Data[++readKey]; }
        public string GetString() { return (string)Data[++readKey]; }

        public override string ToString()
        {
            var text = Code + " [";
            for (byte key = 1; Data.ContainsKey(key); key++)
            {
                text += (key > 1 ? ", " : "") + Data[key];
            }
            return text + "]";
        }
    }
}
