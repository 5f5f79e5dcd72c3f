/*
 * Builds the retrieve_player_bundle challenge event request. The constructor fixes the eventKey,
 * and chained setters add the challenge instance id, a bundle_id and a language string before
 * sending; replies are wrapped as LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_retrieve_player_bundle : GSTypedRequest<LogChallengeEventRequest_retrieve_player_bundle, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_retrieve_player_bundle() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "retrieve_player_bundle");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_retrieve_player_bundle SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_retrieve_player_bundle Set_bundle_id( string value )
		{
			// Each setter writes one string attribute under its own name, so the two can be called
			// in any order.
			request.AddString("bundle_id", value);
			return this;
		}
			
		public LogChallengeEventRequest_retrieve_player_bundle Set_language( string value )
		{
			request.AddString("language", value);
			return this;
		}
			
	}
}
