/*
 * Builds a "LogChallengeEventRequest" with event key "battle_consumable_equip". It carries a
 * challenge instance id and a "loadout" object, and the server reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_battle_consumable_equip : GSTypedRequest<LogChallengeEventRequest_battle_consumable_equip, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_battle_consumable_equip() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "battle_consumable_equip");
		}
		
		public LogChallengeEventRequest_battle_consumable_equip SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The loadout is a GSData added through AddObject, so it travels as a nested object rather
		/// than as a string or number.
		/// </summary>
		public LogChallengeEventRequest_battle_consumable_equip Set_loadout( GSData value )
		{
			request.AddObject("loadout", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
