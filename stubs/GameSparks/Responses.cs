// GameSparks client SDK (working replacement): the SDK's own responses, read from the answer's data.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }

    public class AnalyticsResponse : GSTypedResponse
    {
        public AnalyticsResponse(GSData data) : base(data) { }
    }

    public class BuyVirtualGoodResponse : GSTypedResponse
    {
        public BuyVirtualGoodResponse(GSData data) : base(data) { }
    }

    public class MatchmakingResponse : GSTypedResponse
    {
        public MatchmakingResponse(GSData data) : base(data) { }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }

        public GSEnumerable<_LeaderboardData> Data
        {
            get { return new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), d => new _LeaderboardData(d)); }
        }

        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data) { }

            public string UserId { get { return response.GetString("userId"); } }
            public string UserName { get { return response.GetString("userName"); } }
            public long? Rank { get { return response.GetLong("rank"); } }
        }
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }

        public string DisplayName { get { return response.GetString("displayName"); } }
        public bool? NewPlayer { get { return response.GetBoolean("newPlayer"); } }
        public string UserId { get { return response.GetString("userId"); } }
    }

    public class RegistrationResponse : AuthenticationResponse
    {
        public RegistrationResponse(GSData data) : base(data) { }
    }
}
