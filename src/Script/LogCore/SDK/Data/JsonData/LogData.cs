/*
 * Plain holder pairing a log level string with its message text.
 */
using UnityEngine;

namespace PriraBex.JsonData
{
    public class LogData
    {
        public string Level { get; set; }
        public string Text { get; set; }
    }
}
