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
        private static bool sDone;

        internal static void Run()
        {
            if (sDone)
            {
                return;
            }
            sDone = true;
            // A boot test's download may still be waiting on its answer; this boot starts clean.
            CoroutineMgr.StopAllCoroutineEx();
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
            CoroutineMgr.StartCoroutineEx(ui.LoadGameUI());
            PrefabRoot.Frames(20);
            MonoSingleton<SceneSys>.Inst.Initialize();
            // The login answer: the player's formations (empty), one warrior (the first row of
            // Warrior_C) and the role.
            GPlayerData player = Singleton<GPlayerData>.Inst;
            player.InitBattleFormation();
            Singleton<FormationSys>.Inst.InitTeam();
            player.SetInitFlag(true);
            player.InitAllManTemp();
            sSaveMan man = new sSaveMan(true);
            man.ID = 1;
            player.SetWarrior(0, man, false);
            try
            {
                Singleton<LoginManager>.Inst.LoginSuccess(new sLoginType { ManID = 1, Name = "Player", Account = "player01", Sex = 1, Arms = 1 });
            }
            catch (NullReferenceException)
            {
                // InitRole's last step seeds the stage stars from Chapter_C and Stage_C, which
                // have no rows here; money and formations are set up before it.
            }
        }
    }
}
