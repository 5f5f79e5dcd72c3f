/*
 * Builds the unregister_pushnotification LogEventRequest. It carries two independent string
 * attributes, reg_id and push_id, beside the fixed eventKey, and replies are wrapped as
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_unregister_pushnotification : GSTypedRequest<LogEventRequest_unregister_pushnotification, Responses.LogEventResponse>
	{
		public LogEventRequest_unregister_pushnotification() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "unregister_pushnotification");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_unregister_pushnotification Set_reg_id( string value )
		{
			// Each setter adds one attribute and returns this; setting one does not fill in the
			// other.
			request.AddString("reg_id", value);
			return this;
		}
			
		public LogEventRequest_unregister_pushnotification Set_push_id( string value )
		{
			request.AddString("push_id", value);
			return this;
		}
			
	}
}
