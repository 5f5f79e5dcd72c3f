using System.Collections.Generic;

namespace GA.Network
{
    public class GAPacket
    {
        public byte Code;
        public bool Reliable;
        readonly List<object> values = new List<object>();

        public GAPacket(byte code, object data = null, bool reliable = true)
        {
            Code = code;
            Reliable = reliable;
        }

        public void SetByte(int value) { values.Add((byte)value); }
        public void SetInt(int value) { values.Add(value); }
        public void SetLong(long value) { values.Add(value); }
        public void SetFloat(float value) { values.Add(value); }

        public override string ToString()
        {
            return Code + " [" + string.Join(", ", values) + "]";
        }
    }
}
