/*
 * Builds the retrieve_api_keys challenge event request. It has setters for the challenge instance
 * id and a key_list_id string, and each setter returns the same instance so calls can be chained.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_retrieve_api_keys : GSTypedRequest<LogChallengeEventRequest_retrieve_api_keys, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_retrieve_api_keys() : 
			base("LogChallengeEventRequest"){
			// Every instance shares this fixed eventKey; only the added attributes differ between
			// sends.
			request.AddString("eventKey", "retrieve_api_keys");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_retrieve_api_keys SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_retrieve_api_keys Set_key_list_id( string value )
		{
			// The value is stored under the key_list_id attribute name exactly as given.
			request.AddString("key_list_id", value);
			return this;
		}
			
	}
}
