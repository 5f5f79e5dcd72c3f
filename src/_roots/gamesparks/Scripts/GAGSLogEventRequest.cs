/*
 * Inspector-configurable wrapper around a GameSparks LogEventRequest. Send copies the event code,
 * durability, each attribute pair and an optional timeout onto the request, sends it with the
 * caller's callback, and then logs the request's JSON.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using UnityEngine;

namespace GA
{
    [Serializable]
	public class GAGSLogEventRequest{

		public string eventShortCode;
		public bool isDurable;
        [Tooltip("-1 is no timeout, Maximum request time out before failing")]
        public int maxRequestTimeOut = -1;
        public EventAttribute[] attributes;

        [HideInInspector]
        public LogEventRequest request = new LogEventRequest();

        [Serializable]
        public class EventAttribute
        {
            public string eventAttribute;
            public string eventValue;
        }

        public void Send(System.Action<LogEventResponse> callback)
		{
			request.SetEventKey(eventShortCode);
			request.SetDurable(isDurable);

			foreach (var attribute in attributes)
			{
                request.SetEventAttribute(attribute.eventAttribute, attribute.eventValue);
            }

	        // Only positive values set a timeout. The default of -1, or 0, leaves the request's
	        // own limit in place.
	        if (maxRequestTimeOut > 0)
	        {
		        request.SetMaxResponseTimeInSeconds(maxRequestTimeOut);
	        }
	
	        request.Send(callback);

			//Super Logging for debugging
	        Debug.Log("Sending event " + request.JSONString);
		}


    }
}
