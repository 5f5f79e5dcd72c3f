/*
 * Builds the retrieve_player_bundle LogEventRequest. The constructor fixes the eventKey, and
 * chained setters add bundle_id and language strings; replies are wrapped as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_retrieve_player_bundle : GSTypedRequest<LogEventRequest_retrieve_player_bundle, Responses.LogEventResponse>
	{
		public LogEventRequest_retrieve_player_bundle() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "retrieve_player_bundle");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_retrieve_player_bundle Set_bundle_id( string value )
		{
			// Each setter adds one string attribute and returns this, so either order works.
			request.AddString("bundle_id", value);
			return this;
		}
			
		public LogEventRequest_retrieve_player_bundle Set_language( string value )
		{
			request.AddString("language", value);
			return this;
		}
			
	}
}
