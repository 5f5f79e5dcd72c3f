/*
 * Builds a plain "LogEventRequest" with event key "bulletin_actionhandler". It carries post_id,
 * button_id and action strings, each set by a chained setter, and the reply is wrapped as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_bulletin_actionhandler : GSTypedRequest<LogEventRequest_bulletin_actionhandler, LogEventResponse>
	{
		public LogEventRequest_bulletin_actionhandler() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "bulletin_actionhandler");
		}
		
		/// <summary>
		/// Each of the three setters writes its own key, so they can be called in any order.
		/// </summary>
		public LogEventRequest_bulletin_actionhandler Set_post_id( string value )
		{
			request.AddString("post_id", value);
			return this;
		}
		
		public LogEventRequest_bulletin_actionhandler Set_button_id( string value )
		{
			request.AddString("button_id", value);
			return this;
		}
		
		public LogEventRequest_bulletin_actionhandler Set_action( string value )
		{
			request.AddString("action", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
