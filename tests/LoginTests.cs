using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GA;
using GA.Modules.Currency;
using GA.Modules.Prestige;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using Prirofen.Gamesparks.Modules.Inventory;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class LoginTests : GameTest
    {
        readonly List<string> posted = new List<string>();

        static GSData Data(string json)
        {
            return new GSData((Dictionary<string, object>)GSJson.From(json));
        }

        void Listen(params string[] events)
        {
            foreach (var e in events) Notification.AddListener(e, info => posted.Add(info.EventName));
        }

        LoginProcess StartSplash()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            return UnityEngine.Object.FindObjectOfType<LoginProcess>();
        }

        static int Sent(string eventKey)
        {
            return Backend.Requests.Count(r => r.GetString("eventKey") == eventKey);
        }

        [Fact]
        public void BootstrapKeepsTheGameManagerAndTicksEverySecond()
        {
            StartSplash();
            var manager = MonoSingleton<GameManager>.Get;
            Listen("ONE_SECOND");
            Engine.Run(3f);
            Assert.Equal(3, posted.Count);
            Assert.Equal("en", PlayerPrefs.GetString(LanguageSettings.PREFKEY_LANGUAGE));
            Assert.Equal("2026-12-10", manager.BuildDateText);

            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            manager.JsonRpc.Invoke("version", "{\"Name\":\"ga-live\",\"AppVersion\":\"1.2\",\"Region\":\"eu\"}");
            Console.SetOut(console);
            Assert.Contains("ga-live: 1.2", log.ToString());

            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Assert.Same(manager, MonoSingleton<GameManager>.Get);
            Assert.True(manager != null);
        }

        [Fact]
        public void NewDeviceLogsInAndDownloadsItsDataOnce()
        {
            StartSplash();
            Listen("CONNECT_LOGINSUCCESS", "INSTALL");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));

            Assert.Equal(new[] { "CONNECT_LOGINSUCCESS", "INSTALL" }, posted);
            Assert.Equal(Backend.PlayerId, GA.PlayerCloud.GetPlayerID());
            Assert.Equal(Backend.PlayerId, GSAccount.GetUserID());
            Assert.True(PlayerPrefs.HasKey("gs_account_type"));
            Assert.Contains("arena_by_division_table", PlayerPrefs.GetString("gs_meta_cache"));
            Assert.Equal(2, ArenaByDivision.GetData(2));
            Assert.Equal("market://details?id=com.ga.game", ApiKeyLibrary.Get.GetKey(ApiKeyLibrary.KEY_UPDATE_URL_ANDROID));
            foreach (var key in new[] { "retrieve_player_bundle", "retrieve_mount_level_data", "retrieve_api_keys", "retrieve_meta_data" })
            {
                Assert.Equal(1, Sent(key));
            }

            var player = Backend.PlayerId;
            GSAccount.SetDisplayName("Rider");
            Engine.LoadScene("SplashLogin");
            posted.Clear();
            Listen("CONNECT_LOGINSUCCESS", "INSTALL");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Assert.Equal(new[] { "CONNECT_LOGINSUCCESS" }, posted);
            Assert.Equal(player, Backend.PlayerId);
            Assert.Equal("Rider", GA.PlayerCloud.GetInfo().name);
        }

        [Fact]
        public void AFailedDownloadIsRetried()
        {
            var login = StartSplash();
            var keys = Data(File.ReadAllText(Path.Combine(BackendData.Folder, "retrieve_api_keys.json")));
            var calls = 0;
            Backend.Handle("LogEventRequest", "retrieve_api_keys", request => ++calls == 1 ? Backend.Error("key_list", "UNAVAILABLE") : keys);

            Assert.True(Engine.RunUntil(() => login.done, 20f));
            Assert.Equal(2, calls);
            Assert.Equal("false", ApiKeyLibrary.Get.GetKey(ApiKeyLibrary.KEY_REMOVEVERSION));
        }

        [Fact]
        public void AnUnreachableBackendPromptsAndAnOutdatedClientCanTryAgain()
        {
            Backend.Offline = true;
            StartSplash();
            Engine.Run(7f);
            Assert.NotNull(GameObject.Find("PopupDisconnectTryAgain(Clone)"));
            Assert.Empty(Backend.Requests);

            Backend.Offline = false;
            Engine.Run(0.5f);
            Notification.Post("GAMESPARKS_VERSION_CLIENT", "9.0");
            Assert.True(Engine.RunUntil(() => GameObject.Find("PopupUpdateClient(Clone)") != null, 20f));
            Assert.True(Engine.RunUntil(() => MonoSingleton<GameManager>.Get.tryAgainCallback != null, 10f));
            Assert.Equal("SplashLogin", Engine.ActiveScene);

            var logins = Backend.Requests.Count(r => r.GetString("@class") == ".DeviceAuthenticationRequest");
            MonoSingleton<GameManager>.Get.tryAgainCallback();
            Engine.Run(1f);
            Assert.Equal(logins + 1, Backend.Requests.Count(r => r.GetString("@class") == ".DeviceAuthenticationRequest"));
        }

        [Fact]
        public void SplashBarFillsStepByStepAndLeadsToTheNextScene()
        {
            StartSplash();
            var fills = new List<float>();
            var slider = UnityEngine.Object.FindObjectOfType<LoadingBar>().LoadingSliderFill;
            slider.onValueChanged.AddListener(fills.Add);

            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            foreach (var step in new[] { SplashLoadingType.kLogin, SplashLoadingType.kRetrieveMetaCloud, SplashLoadingType.kRetrieveApiKey, SplashLoadingType.kRetrieveMountCollection, SplashLoadingType.kRetrievePlayerBundle })
            {
                Assert.Contains(fills, f => Math.Abs(f - ((int)step + 1) / 7f) < 0.001f);
            }
            Assert.Equal(1f, fills.Last(), 3);
        }

        [Fact]
        public void BackendDataUpdatesReachTheModules()
        {
            StartSplash();
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Step();
            var currency = new List<CurrencyItem>();
            Notification.AddListener("CURRENCY_CHANGE", info => currency.Add(info.Get<CurrencyItem>(0)));
            Listen("UPDATE_ITEM");

            Backend.SendScriptMessage("data_update_currencywallet", Data("{\"gems\":5,\"gold\":700}"));
            Backend.SendScriptMessage("data_update_prestigewallet", Data("{\"free_for_all\":{\"prestige\":12,\"difference\":2,\"highestValue\":12}}"));
            Backend.SendScriptMessage("data_update_infoandlevelinfo", Data("{\"mountData\":{\"type\":\"Bear\",\"owned\":true,\"level\":3},\"mountLevelData\":{\"name\":\"Bear\",\"hp\":\"130\"}}"));
            Backend.SendScriptMessage("data_update_battle_consumable", Data("{\"containerId\":\"battle_consumables\",\"inventory\":[{\"indexId\":4,\"itemId\":\"potion\",\"value\":3}]}"));
            Engine.Step();

            Assert.Equal(5, CurrencyWalletModule.GetCurrency(CurrencyType.Gems));
            Assert.Equal(700, currency.Single(c => c.type == CurrencyType.Gold).value);
            Assert.Equal(12, PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige);
            Assert.Equal(3, GA.PlayerCloud.GetMountItem(GA.Db.MountType.Bear).level);
            Assert.Equal("130", GA.PlayerCloud.getMountLevelData("Bear").hp);
            Assert.Equal(new[] { "UPDATE_ITEM" }, posted);
            Assert.Equal(3, ConsumableModule.GetBattleConsumableItem(4).Value);

            ConsumableModule.CommitLoadout();
            Engine.Step();
            Assert.Equal(1, Sent("battle_consumable_equip"));
        }

        [Fact]
        public void LanguageSwitchesFromSettingsAndLabels()
        {
            Player.Scenes.GameManagerObject(Player.Scenes.ProdInfo());
            Engine.Step();
            Engine.LoadScene("MainMenu");
            Engine.Step();
            Assert.Equal("Language", GameObject.Find("Canvas/Language/Title").GetComponent<Text>().text);
            var changes = new List<object>();
            Notification.AddListener(NotificationEvents.SETTINGS_LANGUAGE_CHANGE, info => changes.Add(info.Get(0)));

            Engine.Tap("Canvas/Language/ko");
            Assert.Equal("ko", I2.Loc.LocalizationManager.CurrentLanguageCode);
            Assert.Equal(new object[] { "Korean" }, changes);

            Engine.LoadScene("MainMenu");
            Engine.Step();
            Assert.Equal("언어", GameObject.Find("Canvas/Language/Title").GetComponent<Text>().text);
            LanguageSettings.SetLanguageByCode("en");
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
        }

        [Fact]
        public void ProfileLabelsShowTheLoggedInPlayer()
        {
            StartSplash();
            var bundle = File.ReadAllText(Path.Combine(BackendData.Folder, "retrieve_player_bundle.json")).Replace("\"name\": \"\"", "\"name\": \"Rider\"");
            Backend.Handle("LogEventRequest", "retrieve_player_bundle", request =>
            {
                var data = Data(bundle);
                ((Dictionary<string, object>)data.BaseData["bundle"])["_id"] = Backend.PlayerId;
                return data;
            });
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Step();

            Assert.Equal("v1.0:0.0.0:pd", GameObject.Find("Canvas/Profile/Version").GetComponent<Text>().text);
            Assert.Equal(Backend.PlayerId, GameObject.Find("Canvas/Profile/PlayerId").GetComponent<Text>().text);
            Assert.Equal("Rider", GameObject.Find("Canvas/Profile/DisplayName").GetComponent<Text>().text);
        }
    }
}
