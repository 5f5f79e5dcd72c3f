/*
 * Defines the retrieve_mount_info LogEventRequest, which adds a mount_type string to the fixed
 * eventKey and wraps replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_retrieve_mount_info : GSTypedRequest<LogEventRequest_retrieve_mount_info, Responses.LogEventResponse>
	{
		public LogEventRequest_retrieve_mount_info() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "retrieve_mount_info");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_retrieve_mount_info Set_mount_type( string value )
		{
			// Adds mount_type as a string attribute and returns this.
			request.AddString("mount_type", value);
			return this;
		}
			
	}
}
