/*
 * Builds a plain "LogEventRequest" with event key "battle_consumable_equip". It carries a nested
 * "loadout" object, and the server reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_battle_consumable_equip : GSTypedRequest<LogEventRequest_battle_consumable_equip, LogEventResponse>
	{
		public LogEventRequest_battle_consumable_equip() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "battle_consumable_equip");
		}
		
		/// <summary>
		/// The loadout is added with AddObject, so it is sent as a nested GSData object.
		/// </summary>
		public LogEventRequest_battle_consumable_equip Set_loadout( GSData value )
		{
			request.AddObject("loadout", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
