using System.Collections.Generic;
using GameSparks.Api.Requests;
using PriraBex.JsonData;
using UnityEngine;

namespace GA
{
    public enum traceType
    {
        kInformation,
        kWarning,
        kError,
        kCritical
    }

    public enum traceMode
    {
        kLog,
        kConsole
    }

    public class Trace
    {
        private static Trace instance;

        public static Trace Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Trace();
                }
                return instance;
            }
        }

        private traceMode mode = traceMode.kConsole;
        private List<LogData> logs = new List<LogData>();

        public void SetTraceMode(traceMode mode)
        {
            this.mode = mode;
        }

        public void Log(traceType type, string tag, string message)
        {
            string text = string.Format("[{0}] {1}", tag, message);

            switch (type)
            {
                case traceType.kWarning:
                    Debug.LogWarning(text);
                    break;
                case traceType.kError:
                case traceType.kCritical:
                    Debug.LogError(text);
                    break;
                default:
                    Debug.Log(text);
                    break;
            }

            if (mode == traceMode.kLog)
            {
                logs.Add(new LogData { Level = type.ToString(), Text = text });
            }
        }

        public void SendLog()
        {
            if (logs.Count == 0)
            {
                return;
            }

            string log = LitJson.JsonMapper.ToJson(logs);
            logs.Clear();
            new LogEventRequest_traceLog().Set_log(log).Send((response) => { });
        }

        public void ShutDown()
        {
            SendLog();
        }
    }
}
