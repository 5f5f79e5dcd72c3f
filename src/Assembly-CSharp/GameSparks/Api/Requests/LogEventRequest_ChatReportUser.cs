/*
 * Builds a plain "LogEventRequest" with event key "ChatReportUser". It carries message_id and
 * channel_name strings but has no challenge instance id, and the reply is wrapped as a
 * LogEventResponse rather than a challenge response.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_ChatReportUser : GSTypedRequest<LogEventRequest_ChatReportUser, LogEventResponse>
	{
		public LogEventRequest_ChatReportUser() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "ChatReportUser");
		}
		
		public LogEventRequest_ChatReportUser Set_message_id( string value )
		{
			request.AddString("message_id", value);
			return this;
		}
		
		public LogEventRequest_ChatReportUser Set_channel_name( string value )
		{
			request.AddString("channel_name", value);
			return this;
		}
		
		/// <summary>
		/// Wraps the reply as a LogEventResponse, matching the second type argument of the base
		/// class.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
