using System.Collections.Generic;
using GA;
using Player;
using Prirofen.Core;
using Prirofen.Framework;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class CoreTests : GameTest
    {
        class Listener : MonoBase
        {
            public readonly List<object> heard = new List<object>();

            protected override void Start()
            {
                base.Start();
                AddListener("PING", info => heard.Add(info.Get(0)));
            }
        }

        [Fact]
        public void EventBusReachesListenersUntilTheyAreDestroyed()
        {
            var listener = new GameObject("Listener").AddComponent<Listener>();
            Engine.Step();

            Notification.Post("PING", 7);
            GlobalEvent.Invoke("PING", 8);
            Assert.Equal(new object[] { 7, 8 }, listener.heard);

            var viaGlobal = new List<string>();
            GlobalEvent.AddListener("PONG", info => viaGlobal.Add(info.EventName));
            Notification.Post("PONG");
            Assert.Single(viaGlobal);

            Object.Destroy(listener.gameObject);
            Engine.Step();
            Notification.Post("PING", 9);
            Assert.Equal(2, listener.heard.Count);
        }

        [Fact]
        public void PopupStackOpensBehindTheBlockAndClosesFromBackAndBlock()
        {
            Engine.LoadScene("PrirofenCore");
            Engine.Step();
            var popups = JalviLio.Get.Popup;
            var opened = new List<object>();
            Notification.AddListener("POPUP_OPEN", info => opened.Add(info.Get(0)));

            popups.OpenPopup("Popup", "data");
            popups.OpenPopup("Popup");
            Engine.Run(0.5f);
            var block = popups.GetComponentInChildren<UiBlock>();
            Assert.Equal(2, opened.Count);
            Assert.True(popups.IsBlocking);
            Assert.True(block.GetComponent<Image>().enabled);
            Assert.Equal(block.transform.GetSiblingIndex() + 1, ((PopupBase)opened[1]).transform.GetSiblingIndex());

            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.Single(popups.GetComponentsInChildren<PopupBase>());

            popups.OpenPopup("Popup");
            Engine.Tap(block.gameObject);
            Engine.Run(0.5f);
            Assert.Empty(popups.GetComponentsInChildren<PopupBase>());
            Assert.False(popups.IsBlocking);
            Assert.False(block.GetComponent<Image>().enabled);
        }

        [Fact]
        public void UiStackGoesBackToThePreviousScreen()
        {
            Engine.LoadScene("PrirofenCore");
            Engine.Step();
            var ui = JalviLio.Get.UiScene;

            ui.OpenUI("Home");
            Engine.Tap("Canvas/OpenShop");
            Engine.Step();
            Assert.Equal("Shop", ui.CurrentUiName);
            Assert.Equal(2, ui.BackCount);

            Assert.True(ui.Back());
            Engine.Step();
            Assert.Equal("Home", ui.CurrentUiName);
            Assert.Equal("Home(Clone)", Assert.Single(ui.GetComponentsInChildren<UiBase>()).name);
            Assert.False(ui.Back());

            ui.OpenUI("Shop");
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.2f);
            Assert.Equal("Home", ui.CurrentUiName);

            ui.OpenUI("Shop");
            JalviLio.Get.Popup.OpenPopup("Popup");
            Engine.Run(0.5f);
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.False(JalviLio.Get.Popup.IsBlocking);
            Assert.Equal("Shop", ui.CurrentUiName);
        }

        [Fact]
        public void ObjectPoolReusesARecycledObject()
        {
            Engine.RegisterResource("fx/Spark", () => Engine.Prefab(() => new GameObject("Spark", typeof(ReusableBase))));
            var pool = new GameObject("Pool").AddComponent<ObjectPool>();
            var parent = new GameObject("Parent").transform;

            var first = pool.Create<ReusableBase>("fx/Spark", parent, new Vector3(1f, 2f, 3f));
            Assert.Equal(parent, first.transform.parent);
            Assert.Equal(new Vector3(1f, 2f, 3f), first.transform.localPosition);

            first.Recycle();
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(pool.transform, first.transform.parent);

            var second = pool.Create<ReusableBase>("fx/Spark", null, Vector3.zero);
            Assert.Same(first, second);
            Assert.True(second.gameObject.activeSelf);
            Assert.NotSame(first, pool.Create<ReusableBase>("fx/Spark", null, Vector3.zero));
        }

        [Fact]
        public void SingletonKeepsTheFirstInstanceAcrossAReload()
        {
            Engine.RegisterScene("Icons", () => new GameObject("Icons", typeof(IconResourceContainer)));
            Engine.LoadScene("Icons");
            var first = MonoSingleton<IconResourceContainer>.Get;
            Assert.NotNull(first);
            Object.DontDestroyOnLoad(first.gameObject);

            Engine.LoadScene("Icons");
            Engine.Step();
            Assert.Single(Object.FindObjectsOfType<IconResourceContainer>());
            Assert.Same(first, MonoSingleton<IconResourceContainer>.Get);
        }
    }
}
