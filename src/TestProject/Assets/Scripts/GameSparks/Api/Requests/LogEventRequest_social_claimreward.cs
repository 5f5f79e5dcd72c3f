/*
 * Defines the social_claimreward LogEventRequest, which adds a reward_id string to the fixed
 * eventKey and returns replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_social_claimreward : GSTypedRequest<LogEventRequest_social_claimreward, Responses.LogEventResponse>
	{
		public LogEventRequest_social_claimreward() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "social_claimreward");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_social_claimreward Set_reward_id( string value )
		{
			// Adds reward_id as given and returns this so calls can be chained.
			request.AddString("reward_id", value);
			return this;
		}
			
	}
}
