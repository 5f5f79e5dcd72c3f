/*
 * Builds a "LogChallengeEventRequest" with event key "bulletin_actionhandler". It carries three
 * string attributes, post_id, button_id and action, together with a challenge instance id. Each is
 * added by a chained setter, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_bulletin_actionhandler : GSTypedRequest<LogChallengeEventRequest_bulletin_actionhandler, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_bulletin_actionhandler() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "bulletin_actionhandler");
		}
		
		public LogChallengeEventRequest_bulletin_actionhandler SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// post_id, button_id and action are independent string fields; the class sets no order
		/// among them and does not require any of them.
		/// </summary>
		public LogChallengeEventRequest_bulletin_actionhandler Set_post_id( string value )
		{
			request.AddString("post_id", value);
			return this;
		}
		
		public LogChallengeEventRequest_bulletin_actionhandler Set_button_id( string value )
		{
			request.AddString("button_id", value);
			return this;
		}
		
		public LogChallengeEventRequest_bulletin_actionhandler Set_action( string value )
		{
			request.AddString("action", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
