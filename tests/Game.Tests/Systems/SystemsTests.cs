/*
 * Tests three self-contained systems. RoleCountSys queues one callback per Send, and each count
 * answer goes to the oldest waiting callback; the tests build answers directly and hand them to
 * RecMsg_RoleCount. GZipCompress round-trips data through a file. LongPressButton is stepped with
 * EngineLoop frames to time its click and long-press events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Game.Tests.Systems
{
    /// <summary>
    /// RoleCountSys: each query waits for its own answer, in the order sent. Sending while not
    /// connected drops the packet, so no server is needed; the collection keeps it away from the
    /// socket tests.
    /// </summary>
    [Collection("GSocket")]
    public class RoleCountSysTests
    {
        /// <summary>
        /// CountAnswer(7, 2, 5) gives the body 1, 7, 0, 2, 5. The index's high byte is always 0, so
        /// indexes above 255 can't be built here.
        /// </summary>
        private static TNetMsg CountAnswer(params byte[] entries)
        {
            // count, then index (word), now, max per entry; entries come as idx, now, max triples
            List<byte> body = new List<byte> { (byte)(entries.Length / 3) };
            for (int i = 0; i < entries.Length; i += 3)
            {
                body.Add(entries[i]);
                body.Add(0);
                body.Add(entries[i + 1]);
                body.Add(entries[i + 2]);
            }
            TNetMsg msg = new TNetMsg();
            msg.MsgNo = RoleCountSys.MSG_ROLE_COUNT;
            msg.SubNo = RoleCountSys.SUB_COUNT;
            msg.Value = new ByteArray(body.ToArray(), body.Count);
            return msg;
        }

        [Fact]
        public void AnswersGoToTheQueriesInTheOrderSent()
        {
            RoleCountSys sys = Singleton<RoleCountSys>.Inst;
            // Clear drops any callbacks and stored counts left on the shared singleton by other
            // tests.
            sys.Clear();
            List<string> log = new List<string>();
            // Takes one index or an array of them. The callback gets a success flag and a
            // collection keyed by index.
            sys.Send_RoleCountInfo(7, (ok, ay) => log.Add("first " + ok + " " + ay[7].Now + "/" + ay[7].Max));
            sys.Send_RoleCountInfo(new ushort[] { 3, 4 }, (ok, ay) => log.Add("second " + ay.Count + " " + ay[4].Now));

            TNetMsg a = CountAnswer(7, 2, 5);
            sys.RecMsg_RoleCount(ref a);
            // Index 3 holds 1/1 and index 4 holds 9/10, so the second callback sees two entries
            // and a Now of 9.
            TNetMsg b = CountAnswer(3, 1, 1, 4, 9, 10);
            sys.RecMsg_RoleCount(ref b);
            // An answer nobody waits for is kept without a callback.
            TNetMsg c = CountAnswer(8, 0, 1);
            sys.RecMsg_RoleCount(ref c);

            Assert.Equal(new[] { "first True 2/5", "second 2 9" }, log);
        }

        [Fact]
        public void AnEmptyAnswerReportsFailure()
        {
            RoleCountSys sys = Singleton<RoleCountSys>.Inst;
            sys.Clear();
            bool? result = null;
            sys.Send_RoleCountInfo(1, (ok, ay) => result = ok);
            // With zero entries, the waiting query gets false.
            TNetMsg empty = CountAnswer();
            sys.RecMsg_RoleCount(ref empty);
            Assert.False(result.Value);
        }

        [Fact]
        public void TimeCountsAreKeptByIndex()
        {
            RoleCountSys sys = Singleton<RoleCountSys>.Inst;
            sys.Clear();
            Assert.Equal(0d, sys.GetRoleTimeCount(5));
            sys.SetRoleTimeCount(5, 45000.5);
            Assert.Equal(45000.5, sys.GetRoleTimeCount(5));
            // An index that was never set, such as 300, reads as 0.
            Assert.Equal(0d, sys.GetRoleTimeCount(300));
            sys.Clear();
            Assert.Equal(0d, sys.GetRoleTimeCount(5));
        }
    }

    public class GZipCompressTests
    {
        [Fact]
        public void WhatIsCompressedToAFileDecompressesBack()
        {
            // 5000 repeated characters compress well, so the file must come out smaller than the
            // input.
            byte[] data = Encoding.UTF8.GetBytes(new string('x', 5000) + "end");
            string packed = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".gz");
            string unpacked = packed + ".out";
            GZipCompress gzip = new GZipCompress();
            try
            {
                Assert.True(gzip.Compress(data, packed));
                byte[] onDisk = File.ReadAllBytes(packed);
                Assert.True(onDisk.Length < data.Length);
                Assert.Equal(data, gzip.Decompress(onDisk));

                // DecompressCheck writes the output file. It returns false for three bytes that
                // are not gzip.
                Assert.True(gzip.DecompressCheck(onDisk, unpacked));
                Assert.Equal(data, File.ReadAllBytes(unpacked));
                Assert.False(gzip.DecompressCheck(new byte[] { 1, 2, 3 }, unpacked));
            }
            finally
            {
                // File.Delete does not throw for a missing file, so this cleanup works whichever
                // step failed.
                File.Delete(packed);
                File.Delete(unpacked);
            }
        }
    }
}

namespace Game.Tests.Systems
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// LongPressButton: a short press is a click; held past LongPressTime it fires the long press
    /// at once and again each second, and letting go then ends the long press instead of clicking.
    /// </summary>
    [Collection("EngineLoop")]
    public class LongPressButtonTests
    {
        [Fact]
        public void ShortPressClicksAndHeldPressRepeatsUntilReleased()
        {
            // A bare GameObject is enough: the button reacts to the pointer calls and to
            // EngineLoop frames.
            LongPressButton button = new GameObject("Btn").AddComponent<LongPressButton>();
            List<string> log = new List<string>();
            button.OnClick.AddListener(() => log.Add("click"));
            button.OnLongpress.AddListener(() => log.Add("long"));
            button.OnLongUp.AddListener(() => log.Add("up"));
            PointerEventData e = new PointerEventData(null);

            // A 0.1 s hold is shorter than LongPressTime, so the release is a click.
            button.OnPointerDown(e);
            EngineLoop.RunFrame(0.1f);
            button.OnPointerUp(e);
            Assert.Equal(new[] { "click" }, log);

            log.Clear();
            button.OnPointerDown(e);
            // Twenty 0.1 s frames hold the button for 2 s. That gives one long press when
            // LongPressTime passes and one repeat a second later.
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            button.OnPointerUp(e);
            // After a long press, the release gives "up" instead of "click".
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(new[] { "long", "long", "up" }, log);

            // Unity destroys the object at the end of the frame, hence the frame after it.
            Object.Destroy(button.gameObject);
            EngineLoop.RunFrame(0.1f);
        }
    }
}
