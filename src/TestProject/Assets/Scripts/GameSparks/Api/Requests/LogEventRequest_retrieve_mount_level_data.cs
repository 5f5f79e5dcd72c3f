/*
 * Defines the retrieve_mount_level_data LogEventRequest. It has no setters, sends only the
 * eventKey fixed in its constructor, and wraps replies as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_retrieve_mount_level_data : GSTypedRequest<LogEventRequest_retrieve_mount_level_data, Responses.LogEventResponse>
	{
		public LogEventRequest_retrieve_mount_level_data() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "retrieve_mount_level_data");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
