using System;
using System.IO;
using System.Reflection;
using Game.Tests.Prefabs;
using UnityEngine;

namespace Game.Tests.ScreenPrefabs
{
    /// <summary>
    /// The state the game opens its screens in: the boot's own GData.LoadData has read the shipped
    /// tables (the server and notice lists answered by the test proxy), LoadGameUI has loaded the 13
    /// game screens, and the login has given the player what its answer gives.
    /// </summary>
    internal static class ScreenBoot
    {
        internal static void Run()
        {
            // Earlier tests' coroutines (a boot's download waiting on its answer) and singletons
            // go first: this boot starts from a fresh program.
            Reset();
            PrefabRoot.Use();
            string root = PrefabRoot.Folder;
            RMSData rms = (RMSData)typeof(RMS).GetField("mRMSData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string file in Directory.GetFiles(root, "*.bytes", SearchOption.AllDirectories))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                string path = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
                if (!rms.assetInfoList.Infos.ContainsKey(name))
                {
                    rms.AddData(name, new AssetsInfo(name, path, name, 0));
                }
            }
            Start.BootTests.Serve(line => line.Contains("ServerList")
                ? "[{\"ID\":1,\"Kind\":0,\"Name\":\"Local\",\"IP\":\"127.0.0.1\",\"PORT\":\"7001\"}]"
                : line.Contains("Notice") ? "[{\"Kind\":0,\"MSG\":\"\",\"QuickLogin\":false}]" : "");
            PrefabRoot.Boot();
            CoroutineMgr.StartCoroutineEx(Singleton<GData>.Inst.LoadData());
            for (int i = 0; i < 300; i++)
            {
                EngineLoop.RunFrame(0.02f);
                System.Threading.Thread.Sleep(2);
            }
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            CoroutineMgr.StartCoroutineEx(ui.LoadFirstUI());
            PrefabRoot.Frames(20);
            CoroutineMgr.StartCoroutineEx(ui.LoadGameUI());
            PrefabRoot.Frames(20);
            MonoSingleton<SceneSys>.Inst.Initialize();
            // The login answer: the player's formations (empty), room for ten warriors, the warriors
            // and the role.
            GPlayerData player = Singleton<GPlayerData>.Inst;
            player.InitBattleFormation();
            Singleton<FormationSys>.Inst.InitTeam();
            player.SetInitFlag(true);
            player.InitAllManTemp();
            player.InitTiesOpenFlag();
            player.WarriorPossessionLimit = 10;
            // Two warriors, Warrior_C's first rows: the leader and one more (UI027 lists all but the leader).
            ushort[] warriors = { 1, 3 };
            for (byte i = 0; i < warriors.Length; i++)
            {
                sSaveMan man = new sSaveMan(true);
                man.ID = warriors[i];
                man.Level.Lv = 1;
                man.EvoLevel.Lv = 1;
                player.SetWarrior(i, man, false);
            }
            // The login's flag list: the player is past the new-hand battle, so the main town's
            // screens (first purchase and the rest) load their data.
            byte[] flags = new byte[player.GetFlagAy().Length];
            flags.SetFlag(GConst.NewHandBattleEndFlag, true);
            player.SetFlagAy(flags);
            Singleton<LoginManager>.Inst.LoginSuccess(new sLoginType { ManID = 1, Name = "Player", Account = "player01", Sex = 1, Arms = 1 });
            // The player's dynamic flag for main mission 9001 (Story_C) at its first step; the flag's
            // notice makes MissionNavInfoSys take it as the current main mission (Diary_C chapter 1).
            player.AddDynamicFlag(9001, 0);
            // The online prize's data, read from its acts (21) and prizes.
            Singleton<OnLinePrizzeSys>.Inst.OnLoginInLoadData();
            // The warriors' counted stats, and the list UI014 builds before it opens a warrior's pages.
            player.CountAllManTemp();
            Singleton<WarriorSys>.Inst.SetNowRoleIdx(0);
            Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
        }

        /// <summary>
        /// Leaves the program as a fresh start would find it for the tests that follow: no
        /// coroutines, every singleton dropped (the screens go with UGUIManager's object), RMS not
        /// started, the proxy answering empty bodies.
        /// </summary>
        internal static void Reset()
        {
            CoroutineMgr.StopAllCoroutineEx();
            foreach (Type t in typeof(GData).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition || !t.IsClass)
                {
                    continue;
                }
                if (typeof(MonoBehaviour).IsAssignableFrom(t))
                {
                    FieldInfo mono = typeof(MonoSingleton<>).MakeGenericType(t).GetField("mInst", BindingFlags.NonPublic | BindingFlags.Static);
                    MonoBehaviour inst = mono.GetValue(null) as MonoBehaviour;
                    if (inst != null)
                    {
                        UnityEngine.Object.Destroy(inst.gameObject);
                        mono.SetValue(null, null);
                    }
                }
                typeof(Singleton<>).MakeGenericType(t).GetField("mInst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            PrefabRoot.Frames(1);
            // The game's static state that outlives its singletons: the page stack, the body parts'
            // caches (a load the stopped coroutines left half done keeps its model waiting), the card
            // tables' built flag, the requests whose answers were awaited, the main screen's kind.
            Empty(typeof(UGUIManager), "mMyStack");
            foreach (string f in new[] { "slotResources", "textureResources", "animatorResources", "completeResources", "combiningResources" })
            {
                Empty(typeof(CombineBodySys), f);
            }
            CardSys.isInit = false;
            Array.Clear(CardSys.mCardExps, 0, CardSys.mCardExps.Length);
            Empty(typeof(NetMsgTable), "mWaiting");
            UI002_Main.isShowDownUI = false;
            UI002_Main.NowKind = MainUIKind.Normal;
            UI002_Main.hideByPlayer = false;
            RMSData rms = (RMSData)typeof(RMS).GetField("mRMSData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string f in new[] { "mLoadStarted", "mLoadFinished" })
            {
                typeof(RMSData).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rms, false);
            }
            Start.BootTests.Serve(request => string.Empty);
        }

        /// <summary>Empties a static collection (list, set, stack, dictionary) of the game's.</summary>
        private static void Empty(Type type, string field)
        {
            object value = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            value.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(value, null);
        }
    }
}
