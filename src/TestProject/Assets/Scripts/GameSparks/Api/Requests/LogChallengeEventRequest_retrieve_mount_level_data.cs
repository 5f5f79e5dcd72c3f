/*
 * Defines the retrieve_mount_level_data challenge event request. It sends only the fixed eventKey
 * and a challenge instance id, and it returns a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_retrieve_mount_level_data : GSTypedRequest<LogChallengeEventRequest_retrieve_mount_level_data, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_retrieve_mount_level_data() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "retrieve_mount_level_data");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// Wraps the reply after casting it to GSData, which is the type the response
			// constructor takes.
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_retrieve_mount_level_data SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
	}
}
