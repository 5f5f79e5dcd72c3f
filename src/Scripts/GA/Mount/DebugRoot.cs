using UnityEngine;

namespace GA
{
    public class DebugRoot
    {
        static DebugRoot instance = new DebugRoot();

        public static DebugRoot console()
        {
            return instance;
        }

        public void Print(string msg)
        {
            Debug.Log(msg);
        }
    }
}
