// GameSparks client SDK (working replacement): GS and the typed request and response bases; requests reach the backend stand-in and their answers come back on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Messages;
using GameSparksStandIn;
using UnityEngine;
using UnityStandIn;

namespace GameSparks.Core
{
    public class GS
    {
        class Pending
        {
            public int frame;
            public string json;
            public bool durable;
            public float deadline;
            public Action<GSObject> answer;
        }

        static readonly List<Pending> outgoing = new List<Pending>();
        static readonly List<KeyValuePair<int, string>> incoming = new List<KeyValuePair<int, string>>();

        static GS()
        {
            Engine.Frame += Tick;
            Engine.Resetting += Clear;
        }

        public static GS Instance { get; } = new GS();

        static bool connected = true;
        static float nextAttempt;

        /// <summary>Whether the connection is up: it drops when the backend stand-in goes offline and comes back on a reconnect attempt (every 5 s, or the frame after Reconnect) once the backend is online.</summary>
        public static bool Available { get { return connected; } }
        public static bool Authenticated { get; private set; }

        /// <summary>Drops the session and the requests that are not durable.</summary>
        public void Reset()
        {
            Authenticated = false;
            outgoing.RemoveAll(p => !p.durable);
            Backend.EndSession();
        }

        /// <summary>Attempts to reconnect on the next frame.</summary>
        public static void Reconnect() { nextAttempt = 0f; }

        static void Clear()
        {
            connected = true;
            nextAttempt = 0f;
            Authenticated = false;
            outgoing.Clear();
            incoming.Clear();
        }

        internal static void Send(GSRequestData request, bool durable, int timeout, Action<GSObject> answer)
        {
            var deadline = timeout > 0 ? Time.time + timeout : float.MaxValue;
            outgoing.Add(new Pending { frame = Time.frameCount, json = request.JSON, durable = durable, deadline = deadline, answer = answer });
        }

        internal static void Push(string message) { incoming.Add(new KeyValuePair<int, string>(Time.frameCount, message)); }

        static GSObject Parse(string json) { return new GSObject((IDictionary<string, object>)GSJson.From(json)); }

        static void Tick()
        {
            if (Backend.Offline) connected = false;
            if (!connected && Time.time >= nextAttempt)
            {
                connected = !Backend.Offline;
                nextAttempt = Time.time + 5f;
            }
            foreach (var p in outgoing.Where(p => p.frame < Time.frameCount).ToList())
            {
                GSObject response;
                if (connected) response = Parse(Backend.Receive(p.json));
                else if (Time.time >= p.deadline) response = Parse("{\"error\":{\"error\":\"timeout\"}}");
                else continue;
                outgoing.Remove(p);
                if (!response.ContainsKey("error") && response.ContainsKey("authToken")) Authenticated = true;
                Call(() => p.answer(response));
            }
            foreach (var m in incoming.Where(m => m.Key < Time.frameCount).ToList())
            {
                incoming.Remove(m);
                Call(() => GSMessage.Dispatch(Parse(m.Value)));
            }
        }

        static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected GSRequestData request = new GSRequestData();
        bool durable;
        int maxResponseTime;
        int maxQueueTime;

        protected GSTypedRequest(string requestType) { request.AddString("@class", "." + requestType); }

        public string JSONString { get { return request.JSON; } }

        public TRequest SetDurable(bool durable)
        {
            this.durable = durable;
            return (TRequest)this;
        }

        public TRequest SetMaxResponseTimeInSeconds(int seconds)
        {
            maxResponseTime = seconds;
            return (TRequest)this;
        }

        public TRequest SetMaxQueueTimeInSeconds(int seconds)
        {
            maxQueueTime = seconds;
            return (TRequest)this;
        }

        /// <summary>Sends the request; the callback gets the answer on a later frame, or a timeout error if one was set and no answer came in time.</summary>
        public void Send(Action<TResponse> callback)
        {
            var timeouts = new[] { maxResponseTime, maxQueueTime }.Where(t => t > 0).ToList();
            GS.Send(request, durable, timeouts.Count > 0 ? timeouts.Min() : 0, response =>
            {
                var typed = (TResponse)BuildResponse(response);
                if (callback != null) callback(typed);
            });
        }

        protected abstract GSTypedResponse BuildResponse(GSObject response);
    }

    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data) { response = data; }

        public GSData BaseData { get { return response; } }
        public bool HasErrors { get { return response.ContainsKey("error"); } }
        public GSData Errors { get { return response.GetGSData("error"); } }
        public GSData ScriptData { get { return response.GetGSData("scriptData"); } }
        public string JSONString { get { return response.JSON; } }
        public IDictionary<string, object> JSONData { get { return response.BaseData; } }
    }
}

namespace GameSparks.Core.Library { static class Namespace { } }
namespace GameSparks.Platform { static class Namespace { } }
namespace GameSparks.Platforms { static class Namespace { } }
namespace GameSparksRT { static class Namespace { } }

public static class GameSparksSettings
{
    public static bool PreviewBuild = true;
}
