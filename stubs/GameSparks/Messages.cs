// GameSparks client SDK (working replacement): the messages the backend pushes, dispatched to their classes' static Listeners.
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage : GSTypedResponse
    {
        /// <summary>Creates a message from its data, by "@class" (and "_" + extCode for script messages).</summary>
        public static readonly Dictionary<string, Func<GSData, GSMessage>> handlers = new Dictionary<string, Func<GSData, GSMessage>>
        {
            { ".ScriptMessage", d => new ScriptMessage(d) },
            { ".MatchFoundMessage", d => new MatchFoundMessage(d) },
            { ".MatchNotFoundMessage", d => new MatchNotFoundMessage(d) },
            { ".MatchUpdatedMessage", d => new MatchUpdatedMessage(d) },
            { ".ChallengeStartedMessage", d => new ChallengeStartedMessage(d) },
            { ".ChallengeWonMessage", d => new ChallengeWonMessage(d) },
            { ".ChallengeLostMessage", d => new ChallengeLostMessage(d) },
            { ".ChallengeDrawnMessage", d => new ChallengeDrawnMessage(d) },
            { ".ChallengeChangedMessage", d => new ChallengeChangedMessage(d) },
        };

        protected GSMessage(GSData data) : base(data) { }

        public abstract void NotifyListeners();

        internal static void Dispatch(GSData data)
        {
            var type = data.GetString("@class") ?? "";
            var extCode = data.GetString("extCode");
            if (!(extCode != null && handlers.TryGetValue(type + "_" + extCode, out var create)) && !handlers.TryGetValue(type, out create)) return;
            create(data).NotifyListeners();
        }
    }

    public class ScriptMessage : GSMessage
    {
        public static Action<ScriptMessage> Listener;

        public ScriptMessage(GSData data) : base(data) { }

        public string ExtCode { get { return response.GetString("extCode"); } }
        public GSData Data { get { return response.GetGSData("data"); } }

        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class MatchFoundMessage : GSMessage
    {
        public static Action<MatchFoundMessage> Listener;
        public MatchFoundMessage(GSData data) : base(data) { }
        public string MatchId { get { return response.GetString("matchId"); } }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class MatchNotFoundMessage : GSMessage
    {
        public static Action<MatchNotFoundMessage> Listener;
        public MatchNotFoundMessage(GSData data) : base(data) { }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class MatchUpdatedMessage : GSMessage
    {
        public static Action<MatchUpdatedMessage> Listener;
        public MatchUpdatedMessage(GSData data) : base(data) { }
        public GSEnumerable<GSData> Participants { get { return new GSEnumerable<GSData>(response.GetObjectList("participants"), d => d); } }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class ChallengeStartedMessage : GSMessage
    {
        public static Action<ChallengeStartedMessage> Listener;
        public ChallengeStartedMessage(GSData data) : base(data) { }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class ChallengeWonMessage : GSMessage
    {
        public static Action<ChallengeWonMessage> Listener;
        public ChallengeWonMessage(GSData data) : base(data) { }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class ChallengeLostMessage : GSMessage
    {
        public static Action<ChallengeLostMessage> Listener;
        public ChallengeLostMessage(GSData data) : base(data) { }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class ChallengeDrawnMessage : GSMessage
    {
        public static Action<ChallengeDrawnMessage> Listener;
        public ChallengeDrawnMessage(GSData data) : base(data) { }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }

    public class ChallengeChangedMessage : GSMessage
    {
        public static Action<ChallengeChangedMessage> Listener;
        public ChallengeChangedMessage(GSData data) : base(data) { }
        public override void NotifyListeners() { Listener?.Invoke(this); }
    }
}
