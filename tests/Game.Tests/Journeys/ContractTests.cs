using System;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Journeys
{
    /// <summary>
    /// A new user's first taps on the login screen: UI101's contract and privacy buttons open their
    /// texts on UI058 (NoticeSys), and its agree button ticks UI101's toggle.
    /// </summary>
    [Collection("GSocket")]
    public class ContractTests
    {
        private static void Frames(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                EngineLoop.RunFrame(0.02f);
                Thread.Sleep(5);
            }
        }

        private static void Tap(Transform root, string path)
        {
            root.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        }

        [Fact]
        public void ContractAndPrivacyAreAgreedOnUI058()
        {
            Game.Tests.Login.LoginFlowTests.Fresh();
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            ui.OpenUI(101);
            Frames(() => ui.IsUIVisible(101));
            Transform login = ui.GetUIComponent(101).transform;
            // The game notice UI101 opens over itself is read and closed first.
            Frames(() => ui.IsUIVisible(58));
            Tap(ui.GetUIComponent(58).transform, "mBtnNoticeOK");
            foreach (string name in new[] { "Contract", "Privacy" })
            {
                Tap(login, name == "Contract" ? "ContractGroup/Btn_UserContract" : "ContractGroup/Btn_Privacy");
                Frames(() => ui.IsUIVisible(58));
                Assert.True(ui.IsUIVisible(58));
                Transform notice = ui.GetUIComponent(58).transform;
                Game.Tests.Prefabs.PrefabRoot.Frames(10);
                Assert.True(notice.Find("AgreeGroup").gameObject.activeInHierarchy);
                Tap(notice, "AgreeGroup/Button_Agree");
                Assert.True(login.Find("ContractGroup/tog_" + name).GetComponent<Toggle>().isOn);
            }
            ui.CloseUI(58);
            ui.CloseUI(101);
        }
    }
}
