/*
 * Builds a LogEventRequest whose eventKey is fixed to SaveProfilerOutput. It has no challenge
 * instance id; instead it carries a BattleId string and three GSData payloads added through
 * chained setters. Replies are wrapped as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SaveProfilerOutput : GSTypedRequest<LogEventRequest_SaveProfilerOutput, Responses.LogEventResponse>
	{
		public LogEventRequest_SaveProfilerOutput() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "SaveProfilerOutput");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_SaveProfilerOutput Set_BattleId( string value )
		{
			request.AddString("BattleId", value);
			return this;
		}
			
		public LogEventRequest_SaveProfilerOutput Set_ProfilerOutput( GameSparks.Core.GSData value )
		{
			// ProfilerOutput, EventList and MethodTimes are each added with AddObject, so the
			// GSData is sent as nested objects.
			request.AddObject("ProfilerOutput", value);
			return this;
		}
			
		public LogEventRequest_SaveProfilerOutput Set_EventList( GameSparks.Core.GSData value )
		{
			request.AddObject("EventList", value);
			return this;
		}
			
		public LogEventRequest_SaveProfilerOutput Set_MethodTimes( GameSparks.Core.GSData value )
		{
			request.AddObject("MethodTimes", value);
			return this;
		}
			
	}
}
