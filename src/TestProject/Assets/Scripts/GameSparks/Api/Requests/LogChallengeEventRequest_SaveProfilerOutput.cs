/*
 * Builds a LogChallengeEventRequest whose eventKey is fixed to SaveProfilerOutput and which is
 * tied to a challenge instance. Chained setters attach a battle identifier and three GSData
 * payloads before the request is sent, and the reply comes back as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SaveProfilerOutput : GSTypedRequest<LogChallengeEventRequest_SaveProfilerOutput, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SaveProfilerOutput() : 
			base("LogChallengeEventRequest"){
			// The event key is written at construction, so every instance targets the same server
			// event.
			request.AddString("eventKey", "SaveProfilerOutput");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// Casts the raw reply to GSData and wraps it in the response type named by the generic
			// parameters.
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_SaveProfilerOutput SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_SaveProfilerOutput Set_BattleId( string value )
		{
			request.AddString("BattleId", value);
			return this;
		}
			
		public LogChallengeEventRequest_SaveProfilerOutput Set_ProfilerOutput( GameSparks.Core.GSData value )
		{
			// The GSData is added with AddObject, so it is sent as a nested object rather than as
			// text.
			request.AddObject("ProfilerOutput", value);
			return this;
		}
			
		public LogChallengeEventRequest_SaveProfilerOutput Set_EventList( GameSparks.Core.GSData value )
		{
			request.AddObject("EventList", value);
			return this;
		}
			
		public LogChallengeEventRequest_SaveProfilerOutput Set_MethodTimes( GameSparks.Core.GSData value )
		{
			request.AddObject("MethodTimes", value);
			return this;
		}
			
	}
}
