/*
 * Builds a challenge-scoped "LogChallengeEventRequest" with event key "ChatReportUser". The caller
 * supplies message_id, channel_name and challengeInstanceId strings through setters that return
 * the same instance, so they can be chained before sending. The reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_ChatReportUser : GSTypedRequest<LogChallengeEventRequest_ChatReportUser, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ChatReportUser() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "ChatReportUser");
		}
		
		public LogChallengeEventRequest_ChatReportUser SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ChatReportUser Set_message_id( string value )
		{
			request.AddString("message_id", value);
			return this;
		}
		
		public LogChallengeEventRequest_ChatReportUser Set_channel_name( string value )
		{
			request.AddString("channel_name", value);
			return this;
		}
		
		/// <summary>
		/// The raw reply object is cast to GSData and wrapped, so callers receive a
		/// LogChallengeEventResponse instead of an untyped object.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
