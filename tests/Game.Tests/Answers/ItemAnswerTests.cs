/*
 * Tests that answers about bags, warriors, pets, formations, the auction, the contest and one open
 * screen reach their receivers. Each test pushes a payload in field order, calls Answer, and reads
 * the result back from the receiving singleton. The last test registers a screen by hand under key
 * 132, so an answer can find it, and always removes it again.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Answers
{
    /// <summary>
    /// Bag, warriors, pets, formations, the auction, the contest and a screen's answer.
    /// </summary>
    public class ItemAnswerTests : AnswerLink
    {
        [Fact]
        public void BagAnswerMarksTheNewItems()
        {
            TPacket.PushByte(0);          // none emptied
            TPacket.PushByte(1);
            // One entry, item 17, is expected to be marked as new.
            TPacket.PushWord(17);
            Answer(E_Proto.BagProto, (int)BagProto.TOS_BagUse);

            Assert.Contains((ushort)17, Field<List<ushort>>(Singleton<ItemSys>.Inst, "mNewItem"));
        }

        [Fact]
        public void WarriorsGainedPushShowsThemOneByOne()
        {
            GetWarriorSys got = Singleton<GetWarriorSys>.Inst;
            // Cleared so the list's length comes from this push alone.
            got.Clear();
            // Count 2, then for each warrior a word id and a byte: 8 then 2, 9 then 1.
            TPacket.PushByte(2);
            TPacket.PushWord(8);
            TPacket.PushByte(2);
            TPacket.PushWord(9);
            TPacket.PushByte(1);
            Answer(83, 1);

            // The first goes to UI086 at once, the second waits for it to close.
            Assert.Single(Field<System.Collections.IList>(got, "mWarriorList"));
        }

        [Fact]
        public void IncubatorAnswerSetsTheIncubator()
        {
            // The first byte selects the get command, followed by one incubator with mID 5, then
            // an empty prize list.
            TPacket.PushByte(PetSys.INCUBATOR_GET);
            TPacket.PushByte(1);
            TPacket.PushType(new sPetIncubator { mID = 5, mTime = 0 });
            TPacket.PushByte(0);          // no prizes
            Answer((int)EGameSvr.PetService, (int)EMsgPetService.PetIncubatorCommand);

            // The incubator pushed is read back through GetIncubator(1) with mID 5.
            Assert.Equal(5, Singleton<PetSys>.Inst.GetIncubator(1).mID);
        }

        [Fact]
        public void OthersFormationAnswerKeepsItForShowing()
        {
            TPacket.PushByte(1);
            TPacket.PushType(new sPartyPosMan { WarID = 3, EvoLv = 1, Pos = 4 });
            TPacket.PushType(new sSaveItem(true));
            // The level word 40 comes after the formation and its saved item.
            TPacket.PushWord(40);
            Answer(15, 103);

            FormationSys formation = Singleton<FormationSys>.Inst;
            Assert.Equal(40, Field<ushort>(formation, "mShowInfoPlayerLv"));
            Assert.Equal(3, Field<sPartyPosMan[]>(formation, "mPartyFormatoin")[0].WarID);
        }

        [Fact]
        public void AuctionPageAnswerReplacesTheItemsOnSale()
        {
            sAuctionData data = new sAuctionData();
            data.SeriaNo = 77;
            data.ItemData = new sSaveItem(true);
            TPacket.PushByte(1);
            TPacket.PushType(data);
            TPacket.PushByte(0);          // none of the player's own
            Answer((int)EServiceProtocols.C2GS_AUCTION, (int)EAuctionProtocol.C2GS_AUCTION_40);

            // Assert.Single shows that the page replaced the list rather than adding to it.
            Assert.Equal(77u, Assert.Single(Field<List<sAuctionData>>(Singleton<AuctionSys>.Inst, "AuctionDataList")).SeriaNo);
        }

        [Fact]
        public void RivalsAnswerSetsTheRivals()
        {
            sPKRival rival = new sPKRival { Idx = 1, Name = "Guan", Level = 30, WarriorID = 2, EvoLv = 2, Fight = 1000 };
            TPacket.PushByte(1);
            TPacket.PushType(rival);
            Answer((int)PROTOCOL.CSMG.MODULE, (int)CSPG.LADDER_CONTEST_QUERY_RIVAL);

            // The rival is stored at its own Idx, 1, in the array.
            Assert.Equal("Guan", Field<sPKRival[]>(Singleton<ContestSys>.Inst, "mRivalAy")[1].Name);
        }

        [Fact]
        public void ChangeClassAnswerReachesTheOpenScreen()
        {
            UI132_ChangeClass screen = new GameObject("UI132").AddComponent<UI132_ChangeClass>();
            // The private flag is set first, so its clearing can only come from the answer.
            typeof(UI132_ChangeClass).GetField("mRemoveWeapan", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(screen, true);
            // The answer can reach the screen only through UGUIManager's table under key 132.
            Field<Dictionary<int, BaseUGUI>>(MonoSingleton<UGUIManager>.Inst, "mComAy")[132] = screen;
            try
            {
                Answer(4, 135);

                Assert.False(Field<bool>(screen, "mRemoveWeapan"));
            }
            finally
            {
                // Runs even when an assertion fails, so the stray screen never stays registered
                // for other tests.
                Field<Dictionary<int, BaseUGUI>>(MonoSingleton<UGUIManager>.Inst, "mComAy").Remove(132);
            }
        }
    }
}
