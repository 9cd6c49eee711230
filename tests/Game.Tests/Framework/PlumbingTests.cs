/*
 * Tests the framework's plumbing directly. Coroutines are stepped through EngineLoop.RunFrame to
 * check chaining, delay and stop. The other tests check that FSM enters a state only on a change
 * of event, that EnumerateDelegate matches delegates to enum values by position, that Singleton
 * rebuilds itself after DestroyInst, and that MonoBehaviourPool clears, hides and reuses its
 * components.
 */
using System.Collections;
using System.Collections.Generic;
using ResourceManagement;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("EngineLoop")]
    public class CoroutineMgrTests
    {
        /// <summary>
        /// Yields null once per frame for the given number of frames and then logs the name. With
        /// zero frames it logs on its first step.
        /// </summary>
        private static IEnumerator Step(List<string> log, string name, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            log.Add(name);
        }

        private static IEnumerator Chain(List<string> log)
        {
            // Yielding the coroutine that StartCoroutineEx returns makes Chain wait for that
            // routine to end, so "a" is logged before "b" starts and "end" comes last.
            yield return CoroutineMgr.StartCoroutineEx(Step(log, "a", 2), null).coroutine;
            yield return CoroutineMgr.StartCoroutineEx(Step(log, "b", 1), null).coroutine;
            log.Add("end");
        }

        [Fact]
        public void YieldingTheCoroutineWaitsForItsEnd()
        {
            List<string> log = new List<string>();
            CoroutineMgr.StartCoroutineEx(Chain(log), null);
            // Six frames leave room for a's two frames, b's one frame, and the frames the chain
            // spends starting each routine.
            for (int i = 0; i < 6; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(new[] { "a", "b", "end" }, log);
        }

        [Fact]
        public void DelayHoldsTheRoutineBackAndStopEndsIt()
        {
            List<string> log = new List<string>();
            // With a 10-second delay, the first 5-second frame does not run the routine yet. The
            // three 5-second frames after it pass the delay, so "late" is logged.
            CoroutineMgr.StartCoroutineEx(Step(log, "late", 0), 10f);
            // Without Stop this routine would need 1000 frames to log anything.
            CoroutineMgr.CoroutineEx stopped = CoroutineMgr.StartCoroutineEx(Step(log, "stopped", 1000));
            EngineLoop.RunFrame(5f);
            Assert.Empty(log);
            stopped.Stop();
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.RunFrame(5f);
            }
            Assert.Equal(new[] { "late" }, log);
        }
    }

    public class FsmTests
    {
        private class CountState : IState<int>
        {
            public int Enters;
            public int Executes;
            public int Exits;

            public void Enter(FSM<int> e) { Enters++; }
            public void Execute(FSM<int> e) { Executes++; }
            public void Exit(FSM<int> e) { Exits++; }
        }

        [Fact]
        public void SettingTheCurrentEventAgainDoesNotReenter()
        {
            FSM<int> fsm = new FSM<int>();
            CountState a = new CountState();
            CountState b = new CountState();
            fsm.SetState(0, a);
            fsm.SetState(1, b);

            // Setting the same event twice must enter a only once. UpdateState then executes a
            // once, and event 1 exits a and enters b.
            fsm.Event = 0;
            fsm.Event = 0;
            fsm.UpdateState();
            fsm.Event = 1;
            fsm.UpdateState();

            Assert.Equal(1, a.Enters);
            Assert.Equal(1, a.Executes);
            Assert.Equal(1, a.Exits);
            Assert.Equal(1, b.Enters);
            Assert.Same(b, fsm.GetCurrentState);
        }
    }

    public class EnumerateDelegateTests
    {
        private enum Kind : byte
        {
            /// <summary>
            /// The values are not contiguous. The delegates passed in declaration order must still
            /// match Weapon, Helmet and None in that order, not by value.
            /// </summary>
            Weapon = 0,
            Helmet = 110,
            None = 255,
        }

        [Fact]
        public void DelegatesMatchEnumValuesByPosition()
        {
            EnumerateDelegate<Kind, System.Func<string>> fun = new EnumerateDelegate<Kind, System.Func<string>>(() => "w", () => "h", () => "n");
            Assert.Equal("h", fun.Action(Kind.Helmet)());
            Assert.Equal("n", fun.Action(Kind.None)());
        }
    }

    public class SingletonTests
    {
        private class Counted : Singleton<Counted>
        {
            public static int Inits;
            public static int Destroys;

            protected override void Init() { Inits++; }
            protected override void OnDestroyInst() { Destroys++; }
        }

        [Fact]
        public void InitRunsOncePerInstanceAndDestroyInstMakesTheNextUseNew()
        {
            // Counters are static, so this test's counts assume no other test has used Counted.
            Counted first = Singleton<Counted>.Inst;
            Assert.Same(first, Counted.GetInstance());
            Assert.Equal(1, Counted.Inits);

            // DestroyInst runs OnDestroyInst and clears the instance, so the next Inst builds a
            // new object and runs Init a second time.
            Singleton<Counted>.DestroyInst();
            Assert.False(Singleton<Counted>.IsExist);
            Assert.Equal(1, Counted.Destroys);
            Assert.NotSame(first, Counted.Inst);
            Assert.Equal(2, Counted.Inits);
        }
    }

    [Collection("EngineLoop")]
    public class PoolTests
    {
        public class Recycled : MonoBehaviour, IRecycled
        {
            public int Clears;
            public int Resets;

            public void DoClear() { Clears++; }
            public void DoReset() { Resets++; }
        }

        [Fact]
        public void PooledComponentIsClearedHiddenAndHandedOutAgainReset()
        {
            GameObject root = new GameObject("PoolRoot");
            GameObject template = new GameObject("Template");
            template.AddComponent<Recycled>();
            // The template is inactive, so the pool has to activate what it hands out.
            template.SetActive(false);
            // The pool is built with root, a size of 1 and the template. Each GetObject hands out
            // an active component under root, and DoReset runs each time it is handed out.
            MonoBehaviourPool<Recycled> pool = new MonoBehaviourPool<Recycled>(root.transform, 1, template);

            Recycled first = pool.GetObject();
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(root.transform, first.transform.parent);
            Assert.Equal(1, first.Resets);

            // Returning the component hides it and runs DoClear. The next GetObject returns the
            // same component, and the one after that must be a new one.
            pool.PoolObject(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(1, first.Clears);

            Assert.Same(first, pool.GetObject());
            Assert.Equal(2, first.Resets);
            Assert.NotSame(first, pool.GetObject());
        }
    }
}
