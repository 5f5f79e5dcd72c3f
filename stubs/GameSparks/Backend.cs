// GameSparks backend, the game's cloud and its server scripts (plain stand-in): in process, no network; it keeps one player per device id and answers other requests only through the handlers registered with it.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityStandIn;

namespace GameSparksStandIn
{
    public static class Backend
    {
        class Player
        {
            public string id;
            public string displayName;
            public string password;
        }

        class Failure : GSData
        {
            public Failure(string key, string message) { BaseData[key] = message; }
        }

        static readonly Dictionary<string, Func<GSData, GSData>> handlers = new Dictionary<string, Func<GSData, GSData>>();
        static readonly Dictionary<string, Player> devices = new Dictionary<string, Player>();
        static readonly Dictionary<string, Player> accounts = new Dictionary<string, Player>();
        static readonly List<GSData> requests = new List<GSData>();
        static int players;
        static int tokens;

        static Backend() { Engine.Resetting += Reset; }

        /// <summary>While true, requests are never answered and messages are not delivered.</summary>
        public static bool Offline { get; set; }

        /// <summary>The player of the current session (set by authentication), or null.</summary>
        public static string PlayerId { get; private set; }

        /// <summary>The display name of the current session's player: given at its creation, or by its device's latest login.</summary>
        public static string DisplayName { get; private set; }

        /// <summary>The requests received, oldest first, as the backend read them.</summary>
        public static IReadOnlyList<GSData> Requests { get { return requests; } }

        /// <summary>Answers requests of that class (e.g. "LogEventRequest") and key (their eventKey or leaderboardShortCode; null for any)
        /// with the ScriptData the handler computes from the request, or with <see cref="Error"/>.</summary>
        public static void Handle(string requestClass, string key, Func<GSData, GSData> scriptData)
        {
            Answer(requestClass, key, request =>
            {
                var data = scriptData(request);
                return data is Failure ? data : new GSData(new Dictionary<string, object> { { "scriptData", data } });
            });
        }

        /// <summary>Answers requests of that class and key with the response fields the handler computes (e.g. a leaderboard's "data").</summary>
        public static void Answer(string requestClass, string key, Func<GSData, GSData> response)
        {
            handlers[requestClass + "/" + key] = response;
        }

        /// <summary>An error answer for a handler to return, as a failed server script gives.</summary>
        public static GSData Error(string key, string message) { return new Failure(key, message); }

        /// <summary>Pushes a ScriptMessage to the game; it arrives on a later frame.</summary>
        public static void SendScriptMessage(string extCode, GSData data)
        {
            SendMessage("ScriptMessage", new GSData(new Dictionary<string, object> { { "extCode", extCode }, { "data", data } }));
        }

        /// <summary>Pushes a message of that class (e.g. "MatchFoundMessage") with those fields to the game; it arrives on a later frame.</summary>
        public static void SendMessage(string messageClass, GSData fields)
        {
            if (Offline) return;
            var message = new Dictionary<string, object>(fields.BaseData) { ["@class"] = "." + messageClass };
            GS.Push(GSJson.To(message));
        }

        public static void Reset()
        {
            handlers.Clear();
            devices.Clear();
            accounts.Clear();
            requests.Clear();
            players = 0;
            tokens = 0;
            Offline = false;
            PlayerId = null;
            DisplayName = null;
        }

        internal static void EndSession() { PlayerId = null; }

        internal static string Receive(string json)
        {
            var request = new GSData((IDictionary<string, object>)GSJson.From(json));
            requests.Add(request);
            var requestClass = (request.GetString("@class") ?? "").TrimStart('.');
            var answer = Authenticate(requestClass, request) ?? Run(requestClass, request);
            var response = new Dictionary<string, object>(answer.BaseData) { ["@class"] = "." + requestClass.Replace("Request", "Response") };
            if (answer is Failure) response = new Dictionary<string, object> { ["@class"] = response["@class"], ["error"] = answer };
            return GSJson.To(response);
        }

        static GSData Run(string requestClass, GSData request)
        {
            var key = request.GetString("eventKey") ?? request.GetString("leaderboardShortCode");
            if (!handlers.TryGetValue(requestClass + "/" + key, out var handler) && !handlers.TryGetValue(requestClass + "/", out handler))
                return Error(key ?? requestClass, "no handler");
            try
            {
                return handler(request) ?? new GSData();
            }
            catch (Exception e)
            {
                return Error(key ?? requestClass, e.Message);
            }
        }

        static GSData Authenticate(string requestClass, GSData request)
        {
            Player player;
            var isNew = false;
            var userName = request.GetString("userName");
            switch (requestClass)
            {
                case "DeviceAuthenticationRequest":
                    var deviceId = request.GetString("deviceId");
                    if (string.IsNullOrEmpty(deviceId)) return Error("deviceId", "REQUIRED");
                    isNew = !devices.TryGetValue(deviceId, out player);
                    if (isNew) player = devices[deviceId] = NewPlayer(request.GetString("displayName"));
                    else if (!string.IsNullOrEmpty(request.GetString("displayName"))) player.displayName = request.GetString("displayName");
                    break;
                case "RegistrationRequest":
                    if (string.IsNullOrEmpty(userName)) return Error("userName", "REQUIRED");
                    if (accounts.ContainsKey(userName)) return Error("USERNAME", "TAKEN");
                    isNew = true;
                    player = accounts[userName] = NewPlayer(request.GetString("displayName"));
                    player.password = request.GetString("password");
                    break;
                case "AuthenticationRequest":
                    if (userName == null || !accounts.TryGetValue(userName, out player) || player.password != request.GetString("password"))
                        return Error("DETAILS", "UNRECOGNISED");
                    break;
                default:
                    return null;
            }
            PlayerId = player.id;
            DisplayName = player.displayName;
            return new GSData(new Dictionary<string, object>
            {
                { "userId", player.id },
                { "displayName", player.displayName },
                { "newPlayer", isNew },
                { "authToken", "token-" + ++tokens },
            });
        }

        static Player NewPlayer(string displayName)
        {
            return new Player { id = (++players).ToString("x24"), displayName = displayName };
        }
    }
}
