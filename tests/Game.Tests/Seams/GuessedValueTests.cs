using System;
using Game.Tests.Prefabs;
using Game.Tests.ScreenPrefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Seams
{
    /// <summary>
    /// Values the build once guessed: UI059's two lists, and the price keys the
    /// training screens ask for.
    /// </summary>
    [Collection("GSocket")]
    public class GuessedValueTests
    {
        /// <summary>
        /// UI059 Collection: None is the player's own list (the scene's rows), Active the
        /// activity's (CollectionAy key 0); each kind gives its own count and entries.
        /// </summary>
        [Fact]
        public void CollectionKindsGiveTheirOwnLists()
        {
            sCollection Row(ushort idx, ushort scene)
            {
                return new sCollection { Idx = idx, SceneNo = scene, ShowNo = (byte)idx };
            }
            Singleton<GData>.Inst.LoadCollectionInfoAy(new[] { Row(1, 0), Row(2, 5), Row(3, 5), Row(4, 5) });
            CollectionSys sys = Singleton<CollectionSys>.Inst;
            sys.Clear();
            sys.SetInfo(5, ok => { });

            sys.ShowKind = ECollectionKind.None;
            Assert.Equal(3, sys.GetCount());
            Assert.Equal(5, sys.GetInfo(0).SceneNo);
            sys.ShowKind = ECollectionKind.Active;
            Assert.Equal(1, sys.GetCount());
            Assert.Equal(0, sys.GetInfo(0).SceneNo);
            sys.Clear();
        }

        /// <summary>
        /// The UI consume answer files each price under the key byte it carries: the class change
        /// and the first job skill keep their own prices beside the pet's stamina and the emerald
        /// starlight.
        /// </summary>
        [Fact]
        public void JobPriceKeysDoNotShareOtherKeys()
        {
            EUISell[] keys = { EUISell.PetBuyStamina, EUISell.EmeraldStarlight, EUISell.JobChange, EUISell.JobSkill1 };
            System.Collections.Generic.List<byte> body = new System.Collections.Generic.List<byte> { (byte)keys.Length };
            for (int i = 0; i < keys.Length; i++)
            {
                // key, universal word, kind, price dword, two role counts, reward, free time, shared.
                body.Add((byte)keys[i]);
                body.AddRange(new byte[] { 0, 0, 1 });
                body.AddRange(BitConverter.GetBytes((uint)(10 * (i + 1))));
                body.AddRange(new byte[7]);
                body.AddRange(BitConverter.GetBytes(0.0));
                body.AddRange(new byte[4]);
            }
            UIConsumeSys sys = Singleton<UIConsumeSys>.Inst;
            sys.Clear();
            ByteArray buf = new ByteArray(body.ToArray(), body.Count);
            sys.Protocol_RecUIQuery(ref buf);
            for (int i = 0; i < keys.Length; i++)
            {
                Assert.Equal((uint)(10 * (i + 1)), sys.GetUIConsumerNextPrice(keys[i]));
            }
            sys.Clear();
        }
    }

    /// <summary>
    /// Screens the build once opened and closed under guessed numbers: the two-row picker (UI116),
    /// the input lock (UI003) and UI027's skill pop-up (UI039).
    /// </summary>
    [Collection("EngineLoop")]
    public class GuessedScreenNumberTests : IDisposable
    {
        public GuessedScreenNumberTests()
        {
            ScreenBoot.Run();
        }

        public void Dispose()
        {
            ScreenBoot.Reset();
        }

        private static void Open(UGUIManager ui, int n, params int[] page)
        {
            ui.NextPage(n, page);
            for (int i = 0; i < 30 && !ui.IsUIVisible(n); i++)
            {
                PrefabRoot.Frames(1);
            }
            Assert.True(ui.IsUIVisible(n));
        }

        /// <summary>A server picked on UI116 closes the picker and becomes the last server.</summary>
        [Fact]
        public void PickingAServerClosesThePicker()
        {
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            Singleton<SelectItemByTwoRowSys>.Inst.SetType((int)SelectItemByTwoRowSys.ESelectType.ServerList);
            Open(ui, 116);
            Singleton<SelectItemByTwoRowSys>.Inst.ClickItem(7);
            PrefabRoot.Frames(1);
            Assert.False(ui.IsUIVisible(116));
            Assert.Equal(7, Singleton<GPlayerData>.Inst.LastServerID);
        }

        /// <summary>
        /// A request's wait locks input with UI003's mask page: the overlay shows without its
        /// spinner, and closing the wait closes it.
        /// </summary>
        [Fact]
        public void RequestWaitShowsTheInputMask()
        {
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            LoadingSys loading = Singleton<LoadingSys>.Inst;
            loading.OpenBusyLoading(EBusyLoadingKind.SendSocket, 1, 2);
            PrefabRoot.Frames(1);
            Assert.True(ui.IsUIVisible(3));
            Assert.False(((UI003_QuickLoading)ui.GetUIComponent(3)).m_Dynamic_OBJ.activeSelf);
            loading.CloseBusyLoading(EBusyLoadingKind.SendSocket, 1, 2);
            Assert.False(ui.IsUIVisible(3));
        }

        /// <summary>
        /// UI027's skill tap opens the skill pop-up UI039 with the shown warrior's skill. (The
        /// shipped Skill_C has no inheritable skill, which the inheritance page needs to stay
        /// open, so the screen opens as the training overview opens its evolution page.)
        /// </summary>
        [Fact]
        public void RoleSkillTapOpensTheSkillPopUp()
        {
            GPlayerData player = Singleton<GPlayerData>.Inst;
            player.GetWarrior(1).SkillAy[0].Id = 1;
            player.GetWarrior(1).SkillAy[0].Lv = 3;
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            Open(ui, 27, 1, 1);
            UI027_RoleSkill roleSkill = (UI027_RoleSkill)ui.GetUIComponent(27);
            roleSkill.transform.Find("Buttons/SelectSkillShow_1").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
            for (int i = 0; i < 30 && !ui.IsUIVisible(39); i++)
            {
                PrefabRoot.Frames(1);
            }
            Assert.True(ui.IsUIVisible(39));
            Assert.Equal("3", ((UI039_SkillShow)ui.GetUIComponent(39)).Lv.text);
        }
    }
}
