/*
 * Builds a plain "LogEventRequest" with event key "store_purchase_item". It carries four strings,
 * item_id, store_type, receipt and appid, each added by a setter that returns the same instance so
 * they can be chained. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_store_purchase_item : GSTypedRequest<LogEventRequest_store_purchase_item, LogEventResponse>
	{
		public LogEventRequest_store_purchase_item() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "store_purchase_item");
		}
		
		public LogEventRequest_store_purchase_item Set_item_id( string value )
		{
			request.AddString("item_id", value);
			return this;
		}
		
		public LogEventRequest_store_purchase_item Set_store_type( string value )
		{
			request.AddString("store_type", value);
			return this;
		}
		/// <summary>
		/// receipt goes through AddString like the other fields, so the caller must supply it
		/// already in string form; this class does no encoding or checking.
		/// </summary>
		public LogEventRequest_store_purchase_item Set_receipt( string value )
		{
			request.AddString("receipt", value);
			return this;
		}
		public LogEventRequest_store_purchase_item Set_appid( string value )
		{
			request.AddString("appid", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
