/*
 * Defines the watch_video_gem_reward_ad LogEventRequest, which adds an auth string to the fixed
 * eventKey and wraps replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_watch_video_gem_reward_ad : GSTypedRequest<LogEventRequest_watch_video_gem_reward_ad, Responses.LogEventResponse>
	{
		public LogEventRequest_watch_video_gem_reward_ad() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "watch_video_gem_reward_ad");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_watch_video_gem_reward_ad Set_auth( string value )
		{
			// Adds auth as a plain string attribute and returns this for chaining.
			request.AddString("auth", value);
			return this;
		}
			
	}
}
