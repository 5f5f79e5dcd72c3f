using UnityEngine;

namespace GA
{
    public class DebugRoot
    {
        static DebugRoot instance = new DebugRoot();

        public static DebugRoot Instance
        {
            get { return instance; }
        }

        public static DebugRoot console()
        {
            return instance;
        }

        public void Init()
        {
        }

        public void AddMonitor()
        {
        }

        public void Print(string msg)
        {
            Debug.Log(msg);
        }
    }
}
