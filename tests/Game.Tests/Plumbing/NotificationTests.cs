using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests.Plumbing
{
    [Collection("EngineLoop")]
    public class NotificationTests
    {
        private class StateWatcher : IWatcher<EGameState>
        {
            public List<EGameState> Seen = new List<EGameState>();

            public void OnStateChange(EGameState state) { Seen.Add(state); }
        }

        /// <summary>
        /// Main.GameState goes out through NotifyManager: a registered watcher hears each change
        /// once (a second Register is ignored) and hears nothing after UnRegister.
        /// </summary>
        [Fact]
        public void GameStateReachesRegisteredWatchersOnly()
        {
            StateWatcher watcher = new StateWatcher();
            StateWatcher other = new StateWatcher();
            NotifyManager notify = Singleton<NotifyManager>.Inst;
            notify.Register(watcher);
            notify.Register(watcher);
            notify.Register(other);
            notify.UnRegister(other);

            Main.GameState = EGameState.LoadAssets;
            notify.UnRegister(watcher);
            Main.GameState = EGameState.Decompress;

            Assert.Equal(new[] { EGameState.LoadAssets }, watcher.Seen);
            Assert.Empty(other.Seen);
        }

        private class CountedDot : ReddotModule
        {
            public CountedDot(bool dot) { mReddot = dot; }
        }

        /// <summary>
        /// ReddotModuleFactory: a registered module answers for its kind pair and a later Register
        /// replaces it; a pair nobody registered gets a module that never reports a dot.
        /// </summary>
        [Fact]
        public void RegisteredReddotModuleAnswersForItsPairAndUnknownPairsStaySilent()
        {
            ReddotModuleFactory.Register(EReddotKind.Power, 77, new CountedDot(false));
            CountedDot lit = new CountedDot(true);
            ReddotModuleFactory.Register(EReddotKind.Power, 77, lit);

            ReddotModule got = ReddotModuleFactory.GetReddotModule(EReddotKind.Power, 77);
            bool? dot = null;
            got.CheckReddot(d => dot = d);
            Assert.Same(lit, got);
            Assert.True(dot);

            bool called = false;
            ReddotModule unknown = ReddotModuleFactory.GetReddotModule(EReddotKind.Power, 78);
            unknown.CheckReddot(d => called = true);
            Assert.False(called);
            Assert.False(unknown.isReddot);
        }

        /// <summary>
        /// HintSys's right-hand group dot: daily event, achievement, friends or faction lights it;
        /// sign-in and sworn alone do not.
        /// </summary>
        [Fact]
        public void RightGroupDotIgnoresSignInAndSworn()
        {
            HintSys hint = new HintSys();
            hint.showDailySignDot = true;
            hint.showSwornDot = true;
            Assert.False(hint.GetG_RightDot());

            hint.showFriendsDot = true;
            Assert.True(hint.GetG_RightDot());
        }

        private class CountWatcher : IWatcher<sCountTime>
        {
            public int Seen;

            public void OnStateChange(sCountTime state) { Seen++; }
        }

        /// <summary>
        /// Countdown notices are throttled: with 0.3 s frames one call in three gets through.
        /// </summary>
        [Fact]
        public void CountdownNoticesPassOnlyEveryHalfSecond()
        {
            UnityEngine.EngineLoop.RunFrame(0.3f);
            CountWatcher watcher = new CountWatcher();
            NotifyManager notify = Singleton<NotifyManager>.Inst;
            notify.Register(watcher);
            for (int i = 0; i < 3 && watcher.Seen == 0; i++)
            {
                notify.Notify(new sCountTime());
            }
            watcher.Seen = 0;

            for (int i = 0; i < 6; i++)
            {
                notify.Notify(new sCountTime());
            }
            notify.UnRegister(watcher);

            Assert.Equal(2, watcher.Seen);
        }
    }
}
