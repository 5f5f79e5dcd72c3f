/*
 * Builds a plain "LogEventRequest" with event key "LeagueBoards_LBEntry". It carries one numeric
 * "entry" attribute, with no challenge instance id, and the reply is wrapped as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LeagueBoards_LBEntry : GSTypedRequest<LogEventRequest_LeagueBoards_LBEntry, LogEventResponse>
	{
		public LogEventRequest_LeagueBoards_LBEntry() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_LBEntry");
		}
		
		/// <summary>
		/// entry is added with AddNumber from a long and returns this for chaining.
		/// </summary>
		public LogEventRequest_LeagueBoards_LBEntry Set_entry( long value )
		{
			request.AddNumber("entry", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
