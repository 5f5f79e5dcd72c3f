/*
 * Defines the retrieve_chest_tierinfo challenge event request. It takes no event attributes beyond
 * the fixed eventKey and the challenge instance id.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_retrieve_chest_tierinfo : GSTypedRequest<LogChallengeEventRequest_retrieve_chest_tierinfo, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_retrieve_chest_tierinfo() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "retrieve_chest_tierinfo");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// Turns the server's reply into a LogChallengeEventResponse by casting it to GSData
			// first.
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_retrieve_chest_tierinfo SetChallengeInstanceId( string challengeInstanceId )
        {
            // Stored under challengeInstanceId in the request data.
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
	}
}
