/*
 * Builds the retrieve_mount_info challenge event request. Besides the challenge instance id it
 * accepts a mount_type string, and every setter returns the same instance for chaining.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_retrieve_mount_info : GSTypedRequest<LogChallengeEventRequest_retrieve_mount_info, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_retrieve_mount_info() : 
			base("LogChallengeEventRequest"){
			// Sets the eventKey once, before any setter runs, so it is present on every send.
			request.AddString("eventKey", "retrieve_mount_info");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_retrieve_mount_info SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_retrieve_mount_info Set_mount_type( string value )
		{
			// The mount_type value is added as a string attribute.
			request.AddString("mount_type", value);
			return this;
		}
			
	}
}
