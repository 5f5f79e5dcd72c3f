/*
 * Builds a plain "LogEventRequest" with event key "payToOpenChest". It carries a numeric index and
 * chestType and chestTier strings, each set by a chained setter, and the reply is wrapped as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_payToOpenChest : GSTypedRequest<LogEventRequest_payToOpenChest, LogEventResponse>
	{
		public LogEventRequest_payToOpenChest() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "payToOpenChest");
		}
		
		/// <summary>
		/// index is added with AddNumber from a long, unlike the two string fields.
		/// </summary>
		public LogEventRequest_payToOpenChest Set_index( long value )
		{
			request.AddNumber("index", value);
			return this;
		}
		
		public LogEventRequest_payToOpenChest Set_chestType( string value )
		{
			request.AddString("chestType", value);
			return this;
		}
		public LogEventRequest_payToOpenChest Set_chestTier( string value )
		{
			request.AddString("chestTier", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
