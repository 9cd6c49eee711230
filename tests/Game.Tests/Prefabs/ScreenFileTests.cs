using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Prefabs
{
    /// <summary>
    /// The screens the boot and the login open, each loaded from its prefab file through
    /// UGUIManager.OpenUI after the boot (tables handed over, empty).
    /// </summary>
    [Collection("EngineLoop")]
    public class ScreenFileTests
    {
        public ScreenFileTests()
        {
            PrefabRoot.Use();
            PrefabRoot.Boot();
        }

        private static string Open(int n)
        {
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                ui.OpenUI(n);
                for (int i = 0; i < 20 && ui.GetUIComponent(n) == null; i++)
                {
                    PrefabRoot.Frames(1);
                }
                PrefabRoot.Frames(2);
            }
            finally
            {
                Console.SetError(err);
            }
            Assert.True(ui.GetUIComponent(n) != null, log.ToString());
            return log.ToString();
        }

        /// <summary>The 13 screens LoadGameUI waits for load and register (OnLoadComplete runs through).</summary>
        [Theory]
        [InlineData(2), InlineData(8), InlineData(5), InlineData(6), InlineData(11), InlineData(65), InlineData(108)]
        [InlineData(41), InlineData(49), InlineData(51), InlineData(54), InlineData(103), InlineData(34)]
        public void GameScreenLoadsFromItsFile(int n)
        {
            string log = Open(n);
            Assert.DoesNotContain("OnLoadComplete", log);
            Assert.DoesNotContain("PrefabFile", log);
        }

        /// <summary>The login screens open with no exception of their own.</summary>
        [Theory]
        [InlineData(101, "UI101_Login"), InlineData(58, "UI058_Notice"), InlineData(116, "UI116_SelectItemByTwoRow")]
        [InlineData(53, "UI053_SysSetting"), InlineData(102, "UI102_CreateRole")]
        public void LoginScreenOpensFromItsFile(int n, string screen)
        {
            string log = Open(n);
            Assert.DoesNotMatch(new Regex("Exception(.|\n)*at " + screen + "\\."), log);
        }

        /// <summary>A tap with an argument: UI053's sound switch calls OnClick_Switch(2), which turns the sound setting over.</summary>
        [Fact]
        public void SettingSwitchTapTurnsTheSoundOver()
        {
            Open(53);
            bool before = Singleton<SettingSys>.Inst.soundEnable;
            Toggle sound = MonoSingleton<UGUIManager>.Inst.GetUIComponent(53).transform.Find("RightGroup/Switch_2").GetComponent<Toggle>();
            sound.OnPointerClick(new PointerEventData(null));
            Assert.Equal(!before, Singleton<SettingSys>.Inst.soundEnable);
        }
    }
}
