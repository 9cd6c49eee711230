/*
 * Drives the bag, auction, pet, friends and mail singletons directly by filling their state by
 * hand, then checks the totals, sort orders, expiry checks and pruning that the screens rely on.
 * Each system is a shared singleton, so a test that fills one clears it again afterwards. The mail
 * test works through PlayerPrefs: it writes JSON under the key Load reads, then parses what Load
 * writes back.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    /// <summary>
    /// Rules the bag, auction, pet and friends screens rest on.
    /// </summary>
    public class ScreenRuleTests
    {
        [Fact]
        public void BagSysPricesGearAsOneUnitAndStacksByTheCountSelected()
        {
            WorldSetup.ItemTable();
            BagSys sys = Singleton<BagSys>.Inst;
            sys.ClearMultiSelect();
            // The returned list is the live selection, so items added here feed the price and
            // count queries below.
            List<ItemInfo> selected = sys.GetMultiSelectData();
            selected.Add(new ItemInfo { Kind = 101, SellMoney = 50, SoldNum = 3 });
            selected.Add(new ItemInfo { Kind = 1, SellMoney = 7, SoldNum = 4 });

            // The kind 101 entry counts once at 50 whatever its SoldNum, while the kind 1 stack
            // counts 7 × 4 = 28, giving 78.
            Assert.Equal(50u + 28u, sys.GetMultiSelectPrice());
            // The display count sums SoldNum across both entries: 3 + 4 = 7.
            Assert.Equal(7, sys.GetMultiSelectDisplayCount());
            sys.ClearMultiSelect();
        }

        [Fact]
        public void AuctionSysListsLaunchedItemsBySerialAndSkipsBadSlots()
        {
            AuctionSys sys = Singleton<AuctionSys>.Inst;
            sys.ClearAllLaunchDatAy();
            sys.SetLaunchData(0, new sAuctionData { SeriaNo = 9 });
            sys.SetLaunchData(1, new sAuctionData { SeriaNo = 0 });
            sys.SetLaunchData(2, new sAuctionData { SeriaNo = 4 });
            // Index LAUNCH_MAX_NUM is outside the slot range, so the test expects this write to be
            // ignored and the count to stay at 3.
            sys.SetLaunchData(AuctionSys.LAUNCH_MAX_NUM, new sAuctionData { SeriaNo = 1 });
            sys.LaunchDataSort();

            sAuctionData data = new sAuctionData();
            Assert.Equal(3, sys.GetLaunchListCount());
            // After sorting, the serial 0 entry sits first and reads back as false. The others
            // follow in ascending serial order, 4 then 9.
            Assert.False(sys.GetLaunchData(0, ref data));
            Assert.True(sys.GetLaunchData(1, ref data));
            Assert.Equal(4u, data.SeriaNo);
            Assert.True(sys.GetLaunchData(2, ref data));
            Assert.Equal(9u, data.SeriaNo);
            sys.ClearAllLaunchDatAy();
        }

        [Fact]
        public void PetSysEggIsDoneOnlyOnceItsTimeHasPassed()
        {
            PetSys sys = Singleton<PetSys>.Inst;
            Singleton<GData>.Inst.mServerDateTime = new DateTime(2026, 1, 1, 12, 0, 0);
            // Incubator times are stored as OLE Automation doubles. With the server clock at noon,
            // slot 0 finished an hour ago and slot 1 finishes an hour from now.
            sys.SetIncubator(0, new sPetIncubator { mID = 5, mTime = new DateTime(2026, 1, 1, 11, 0, 0).ToOADate() });
            sys.SetIncubator(1, new sPetIncubator { mID = 5, mTime = new DateTime(2026, 1, 1, 13, 0, 0).ToOADate() });

            Assert.True(sys.CheckIncubateEggEnd(0));
            Assert.False(sys.CheckIncubateEggEnd(1));
            // An occupied but unfinished slot is expected to report dirty.
            Assert.True(sys.CheckIncubatorDirty(1));
            // A slot past the three incubators reads as empty.
            Assert.False(sys.CheckIncubateEggEnd(3));
        }

        [Fact]
        public void FriendsSysSortsFriendsByStatus()
        {
            FriendsSys sys = Singleton<FriendsSys>.Inst;
            sys.FriendsInfoDicAy = new List<Friend>
            {
                new Friend { ManID = 1, TFriendStatus = 2 },
                new Friend { ManID = 2, TFriendStatus = 0 },
                new Friend { ManID = 3, TFriendStatus = 1 },
            };
            // Statuses 2, 0 and 1 sort ascending to 0, 1 and 2, so the IDs come out as 2, 3, 1.
            sys.FriendSetSortStatusResult(3);
            Assert.Equal(new uint[] { 2, 3, 1 }, sys.FriendsInfoDicAy.ConvertAll(f => f.ManID).ToArray());
        }

        [Fact]
        public void MailSysDropsEveryLetterPastItsEightDaysWhenLoading()
        {
            WorldSetup.Region();
            // The letters are dated days 1, 2 and 19 against a server date of day 20, so only the
            // one-day-old letter is within eight days.
            Singleton<GData>.Inst.mServerDateTime = new DateTime(2026, 1, 20);
            List<GetMailData> letters = new List<GetMailData>();
            foreach (int day in new[] { 1, 2, 19 })
            {
                GetMailData letter = new GetMailData(true);
                letter.MailData.MailDate = new DateTime(2026, 1, day).ToOADate();
                letters.Add(letter);
            }
            // The anonymous object's property names must match the fields Load reads. The three
            // IDs line up with the three letters by position.
            PlayerPrefs.SetString("SettingMailData", JsonConvert.SerializeObject(new { manIDAy = new uint[] { 1, 2, 3 }, amailData = letters }));

            Singleton<MailSys>.Inst.Load();

            JObject saved = JObject.Parse(PlayerPrefs.GetString("SettingMailData"));
            Assert.Single(saved["amailData"]);
            // The ID list is expected to shrink along with the letters.
            Assert.Single(saved["manIDAy"]);
        }
    }
}
