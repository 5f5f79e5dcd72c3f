/*
 * Builds the social_appinvite challenge event request. Besides the challenge instance id it
 * carries an invite_list given as GSData and a platform string, all set through chained calls on
 * one instance.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_social_appinvite : GSTypedRequest<LogChallengeEventRequest_social_appinvite, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_social_appinvite() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "social_appinvite");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_social_appinvite SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_social_appinvite Set_invite_list( GameSparks.Core.GSData value )
		{
			// invite_list is added with AddObject, so the GSData is sent as a nested object rather
			// than as text.
			request.AddObject("invite_list", value);
			return this;
		}
			
		public LogChallengeEventRequest_social_appinvite Set_platform( string value )
		{
			// platform is a plain string attribute.
			request.AddString("platform", value);
			return this;
		}
			
	}
}
