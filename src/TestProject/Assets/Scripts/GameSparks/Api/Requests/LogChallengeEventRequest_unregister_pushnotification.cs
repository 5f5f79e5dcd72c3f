/*
 * Builds the unregister_pushnotification challenge event request. It carries the fixed eventKey, a
 * challenge instance id and two string attributes, reg_id and push_id, each added by a setter that
 * returns the same instance. Replies are wrapped as LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_unregister_pushnotification : GSTypedRequest<LogChallengeEventRequest_unregister_pushnotification, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_unregister_pushnotification() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "unregister_pushnotification");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_unregister_pushnotification SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_unregister_pushnotification Set_reg_id( string value )
		{
			// reg_id and push_id are independent attributes; setting one does not fill in the
			// other.
			request.AddString("reg_id", value);
			return this;
		}
			
		public LogChallengeEventRequest_unregister_pushnotification Set_push_id( string value )
		{
			request.AddString("push_id", value);
			// Adds push_id and returns this.
			return this;
		}
			
	}
}
