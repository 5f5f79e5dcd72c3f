/*
 * Builds a plain "LogEventRequest" with event key "open_chest". It carries auth and chestType
 * strings and numeric index and useGems values, each set by a setter that returns the same
 * instance, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_open_chest : GSTypedRequest<LogEventRequest_open_chest, LogEventResponse>
	{
		public LogEventRequest_open_chest() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "open_chest");
		}
		
		public LogEventRequest_open_chest Set_auth( string value )
		{
			request.AddString("auth", value);
			return this;
		}
		
		/// <summary>
		/// index and useGems both take a long and go through AddNumber, so they are sent as
		/// numbers.
		/// </summary>
		public LogEventRequest_open_chest Set_index( long value )
		{
			request.AddNumber("index", value);
			return this;
		}
		
		public LogEventRequest_open_chest Set_chestType( string value )
		{
			request.AddString("chestType", value);
			return this;
		}
		public LogEventRequest_open_chest Set_useGems( long value )
		{
			request.AddNumber("useGems", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
