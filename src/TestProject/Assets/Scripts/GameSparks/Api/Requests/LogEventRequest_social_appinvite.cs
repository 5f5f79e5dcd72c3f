/*
 * Builds the social_appinvite LogEventRequest. It carries an invite_list given as GSData and a
 * platform string beside the fixed eventKey, and replies are wrapped as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_social_appinvite : GSTypedRequest<LogEventRequest_social_appinvite, Responses.LogEventResponse>
	{
		public LogEventRequest_social_appinvite() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "social_appinvite");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_social_appinvite Set_invite_list( GameSparks.Core.GSData value )
		{
			// AddObject sends invite_list as a nested object rather than a string.
			request.AddObject("invite_list", value);
			return this;
		}
			
		public LogEventRequest_social_appinvite Set_platform( string value )
		{
			request.AddString("platform", value);
			return this;
		}
			
	}
}
