// GameSparks client SDK (working replacement): the matchmaking request (join or cancel a match of a short code); the backend stand-in answers it through a registered handler.
namespace GameSparks.Api.Requests
{
    public class MatchmakingRequest : GameSparks.Core.GSTypedRequest<MatchmakingRequest, GameSparks.Api.Responses.MatchmakingResponse>
    {
        public MatchmakingRequest() : base("MatchmakingRequest") { }

        public MatchmakingRequest SetMatchShortCode(string matchShortCode)
        {
            request.AddString("matchShortCode", matchShortCode);
            return this;
        }

        public MatchmakingRequest SetSkill(long skill)
        {
            request.AddNumber("skill", skill);
            return this;
        }

        public MatchmakingRequest SetAction(string action)
        {
            request.AddString("action", action);
            return this;
        }

        protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response) { return new GameSparks.Api.Responses.MatchmakingResponse(response); }
    }
}
