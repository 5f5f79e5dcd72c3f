/*
 * Builds a plain "LogEventRequest" with event key "command". It carries one "cmd" string through a
 * chained setter, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_command : GSTypedRequest<LogEventRequest_command, LogEventResponse>
	{
		public LogEventRequest_command() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "command");
		}
		
		/// <summary>
		/// The cmd text is forwarded unchanged under the key "cmd".
		/// </summary>
		public LogEventRequest_command Set_cmd( string value )
		{
			request.AddString("cmd", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
