using System;
using System.IO;
using System.Reflection;
using Game.Tests.Prefabs;
using UnityEngine;

namespace Game.Tests.ScreenPrefabs
{
    /// <summary>
    /// The state the game opens its screens in: the program booted through Main against the
    /// stand-in servers and logged in with stubs/Servers/replies/with-role.txt (HostRun), nothing
    /// set by hand.
    /// </summary>
    internal static class ScreenBoot
    {
        internal static void Run()
        {
            HostRun.Boot();
        }

        /// <summary>
        /// The shipped design tables read by the boot's own GData.LoadData (the server and notice
        /// lists answered by the test proxy), until the data is ready.
        /// </summary>
        internal static void LoadTables()
        {
            PrefabRoot.Use();
            Singleton<GData>.DestroyInst();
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
            for (int i = 0; i < 300 && !Singleton<GData>.Inst.IsDataReady; i++)
            {
                EngineLoop.RunFrame(0.02f);
                System.Threading.Thread.Sleep(2);
            }
        }

        /// <summary>
        /// Leaves the program as a fresh start would find it for the tests that follow: no
        /// coroutines, no link, no tweens, every singleton dropped (the screens go with UGUIManager's
        /// object), RMS not started, the proxy answering empty bodies.
        /// </summary>
        internal static void Reset()
        {
            CoroutineMgr.StopAllCoroutineEx();
            // The link and the tweens outlive the objects that made them: an answer still arriving,
            // or a sequence's callback (the login page's intro opens UI058 when it ends), would act
            // in the frames of the next boot.
            GSocket.Finalization();
            ((System.Collections.IList)typeof(DG.Tweening.Tween).Assembly.GetType("DG.Tweening.TweenManager")
                .GetField("sTweens", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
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
            HostRun.RestoreProxy();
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
