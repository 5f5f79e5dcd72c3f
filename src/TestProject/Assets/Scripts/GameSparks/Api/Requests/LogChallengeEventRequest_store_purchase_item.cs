/*
 * Builds the store_purchase_item challenge event request. After the constructor fixes the
 * eventKey, chained setters add the challenge instance id and four string attributes: item_id,
 * store_type, receipt and appid. The reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_store_purchase_item : GSTypedRequest<LogChallengeEventRequest_store_purchase_item, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_store_purchase_item() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "store_purchase_item");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_store_purchase_item SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		
		/// <summary>
		/// All four purchase attributes are strings, and each setter writes one named attribute and
		/// returns this, so they can be chained in any order.
		/// </summary>
		public LogChallengeEventRequest_store_purchase_item Set_item_id( string value )
		{
			request.AddString("item_id", value);
			return this;
		}
			
		public LogChallengeEventRequest_store_purchase_item Set_store_type( string value )
		{
			request.AddString("store_type", value);
			return this;
		}
			
		public LogChallengeEventRequest_store_purchase_item Set_receipt( string value )
		{
			// The receipt is passed through as the caller gives it; nothing here checks or alters
			// it.
			request.AddString("receipt", value);
			return this;
		}
			
		public LogChallengeEventRequest_store_purchase_item Set_appid( string value )
		{
			request.AddString("appid", value);
			return this;
		}
			
	}
}
