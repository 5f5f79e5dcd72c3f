/*
 * Defines the traceLog LogEventRequest, which sends one log string beside the fixed eventKey and
 * wraps replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_traceLog : GSTypedRequest<LogEventRequest_traceLog, Responses.LogEventResponse>
	{
		public LogEventRequest_traceLog() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "traceLog");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_traceLog Set_log( string value )
		{
			// The text is added unchanged under the log attribute.
			request.AddString("log", value);
			return this;
		}
			
	}
}
