/*
 * Builds a plain "LogEventRequest" with event key "mountLevelUp_test". It carries one "mount"
 * string through a chained setter, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_mountLevelUp_test : GSTypedRequest<LogEventRequest_mountLevelUp_test, LogEventResponse>
	{
		public LogEventRequest_mountLevelUp_test() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "mountLevelUp_test");
		}
		
		/// <summary>
		/// The mount value is sent unchanged as a string.
		/// </summary>
		public LogEventRequest_mountLevelUp_test Set_mount( string value )
		{
			request.AddString("mount", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
