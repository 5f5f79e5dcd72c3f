/*
 * Defines the store_retrieve_listing challenge event request. It adds a store_type string and a
 * challenge instance id to the fixed eventKey, and it wraps replies as LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_store_retrieve_listing : GSTypedRequest<LogChallengeEventRequest_store_retrieve_listing, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_store_retrieve_listing() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "store_retrieve_listing");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// The reply is cast to GSData so it fits the response constructor.
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_store_retrieve_listing SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_store_retrieve_listing Set_store_type( string value )
		{
			// Adds store_type as a string and returns this for chaining.
			request.AddString("store_type", value);
			return this;
		}
			
	}
}
