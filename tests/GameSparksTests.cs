using System.Collections.Generic;
using System.Linq;
using GA;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparksStandIn;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class GameSparksTests : GameTest
    {
        static GSData Data(params (string key, object value)[] fields)
        {
            return new GSData(fields.ToDictionary(f => f.key, f => f.value));
        }

        [Fact]
        public void GameEventReachesTheBackendAndItsAnswerComesBackOnALaterFrame()
        {
            var chests = new List<string> { "common", "rare", "epic" };
            Backend.Handle("LogEventRequest", "open_chest", request => Data(("status", "success"), ("opened", chests[(int)request.GetLong("index")])));

            LogEventResponse answer = null;
            new LogEventRequest_open_chest().Set_index(2).Set_chestType("battleChest").Set_useGems(0).Send(r => answer = r);
            Assert.Null(answer);
            Engine.Step();

            var received = Backend.Requests.Single();
            Assert.Equal("open_chest", received.GetString("eventKey"));
            Assert.Equal(2, received.GetLong("index"));
            Assert.Equal("battleChest", received.GetString("chestType"));
            Assert.Equal(0, received.GetLong("useGems"));
            Assert.False(answer.HasErrors);
            Assert.Equal("epic", answer.ScriptData.GetString("opened"));

            LogEventResponse unhandled = null;
            new LogEventRequest_command().Set_cmd("reset").Send(r => unhandled = r);
            Engine.Step();
            Assert.True(unhandled.HasErrors);

            Backend.Offline = true;
            LogEventResponse lost = null;
            new LogEventRequest_open_chest().Set_index(0).Send(r => lost = r);
            Engine.Run(1f);
            Assert.Null(lost);
        }

        [Fact]
        public void InspectorConfiguredEventSendsItsAttributes()
        {
            Backend.Handle("LogEventRequest", "store_retrieve_listing", request => Data(("listing", request.GetString("store_type") + "-items")));
            var storeCall = new GAGSLogEventRequest
            {
                eventShortCode = "store_retrieve_listing",
                isDurable = true,
                attributes = new[] { new GAGSLogEventRequest.EventAttribute { eventAttribute = "store_type", eventValue = "basic" } },
            };

            LogEventResponse answer = null;
            storeCall.Send(r => answer = r);
            Engine.Step();

            Assert.Equal("basic", Backend.Requests.Single().GetString("store_type"));
            Assert.Equal("basic-items", answer.ScriptData.GetString("listing"));
        }

        [Fact]
        public void BackendMessageReachesItsListener()
        {
            var heard = new List<string>();
            ScriptMessage_oneshot_notification.Listener = m => heard.Add(m.Data.GetString("text"));
            try
            {
                Backend.SendScriptMessage("oneshot_notification", Data(("text", "Chest ready")));
                Backend.SendScriptMessage("push_test", Data(("text", "other")));
                Assert.Empty(heard);
                Engine.Step();
                Assert.Equal(new[] { "Chest ready" }, heard);
            }
            finally
            {
                ScriptMessage_oneshot_notification.Listener = null;
            }
        }

        [Fact]
        public void DeviceKeepsItsPlayer()
        {
            Player.BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            var login = UnityEngine.Object.FindObjectOfType<LoginProcess>();
            Assert.True(Engine.RunUntil(() => GSAccount.GetUserID() != "", 10f));
            var player = GSAccount.GetUserID();
            login.TryAgain();
            Engine.Run(1f);
            var logins = Backend.Requests.Where(r => r.GetString("@class") == ".DeviceAuthenticationRequest");
            Assert.Equal(2, logins.Count());
            Assert.Equal(player, GSAccount.GetUserID());
            Assert.True(GS.Authenticated);
        }
    }
}
