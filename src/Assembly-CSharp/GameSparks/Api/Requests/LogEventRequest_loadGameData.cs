/*
 * Builds a plain "LogEventRequest" with event key "loadGameData". It carries a nested "scriptData"
 * object, and the server reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_loadGameData : GSTypedRequest<LogEventRequest_loadGameData, LogEventResponse>
	{
		public LogEventRequest_loadGameData() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "loadGameData");
		}
		
		/// <summary>
		/// scriptData is a GSData added with AddObject, so it travels as a nested object.
		/// </summary>
		public LogEventRequest_loadGameData Set_scriptData( GSData value )
		{
			request.AddObject("scriptData", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
