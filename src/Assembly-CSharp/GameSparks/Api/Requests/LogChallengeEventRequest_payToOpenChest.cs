/*
 * Builds a "LogChallengeEventRequest" with event key "payToOpenChest". It carries a challenge
 * instance id, a numeric index, and chestType and chestTier strings. Each is set by a chained
 * setter, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_payToOpenChest : GSTypedRequest<LogChallengeEventRequest_payToOpenChest, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_payToOpenChest() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "payToOpenChest");
		}
		
		public LogChallengeEventRequest_payToOpenChest SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// index is the only numeric field here; chestType and chestTier are sent as strings.
		/// </summary>
		public LogChallengeEventRequest_payToOpenChest Set_index( long value )
		{
			request.AddNumber("index", value);
			return this;
		}
		
		public LogChallengeEventRequest_payToOpenChest Set_chestType( string value )
		{
			request.AddString("chestType", value);
			return this;
		}
		public LogChallengeEventRequest_payToOpenChest Set_chestTier( string value )
		{
			request.AddString("chestTier", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
