/*
 * Builds a "LogChallengeEventRequest" with event key "open_chest". It carries a challenge instance
 * id, two string attributes (auth and chestType) and two numeric ones (index and useGems). Each
 * setter writes one key into the shared request object and returns the same instance for chaining,
 * and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_open_chest : GSTypedRequest<LogChallengeEventRequest_open_chest, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_open_chest() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "open_chest");
		}
		
		public LogChallengeEventRequest_open_chest SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_open_chest Set_auth( string value )
		{
			request.AddString("auth", value);
			return this;
		}
		
		/// <summary>
		/// index goes through AddNumber from a long, so it is sent as a number, not text.
		/// </summary>
		public LogChallengeEventRequest_open_chest Set_index( long value )
		{
			request.AddNumber("index", value);
			return this;
		}
		
		public LogChallengeEventRequest_open_chest Set_chestType( string value )
		{
			request.AddString("chestType", value);
			return this;
		}
		/// <summary>
		/// useGems also takes a long and goes through AddNumber, the same way as index.
		/// </summary>
		public LogChallengeEventRequest_open_chest Set_useGems( long value )
		{
			request.AddNumber("useGems", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
