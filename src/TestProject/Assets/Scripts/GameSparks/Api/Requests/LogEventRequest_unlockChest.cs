/*
 * Builds the unlockChest LogEventRequest. It carries a numeric index and a chestTier string beside
 * the fixed eventKey, each set by a chained call, and replies become LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_unlockChest : GSTypedRequest<LogEventRequest_unlockChest, Responses.LogEventResponse>
	{
		public LogEventRequest_unlockChest() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "unlockChest");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_unlockChest Set_index( long value )
		{
			// index goes through AddNumber, so it is sent as a number.
			request.AddNumber("index", value);
			return this;
		}
			
		public LogEventRequest_unlockChest Set_chestTier( string value )
		{
			request.AddString("chestTier", value);
			return this;
		}
			
	}
}
