/*
 * Checks the game's small helpers with no server: nibble and half splits, one-based bit flags,
 * name parsing, enum lookup by number, the pack header's file-info table, temp-value kinds, cost
 * and page arithmetic, and text tags. Pack builds a header in memory that ZPackHeader.ReadInfos
 * must read back. The bound tests then cut that same buffer short or run past its end.
 */
using System.Collections;
using System.IO;
using Xunit;

namespace Game.Tests.Plumbing
{
    public class UtilityTests
    {
        [Fact]
        public void BitUtilHalvesSplitAndJoin()
        {
            // 0xAB splits into the high nibble 0xA and the low nibble 0xB, and SetHi replaces only
            // the high nibble, so 5 gives 0x5B. For ushort and uint the halves are a byte and a
            // word: 0xABCD with 0x12 becomes 0x12CD.
            Assert.Equal(0xA, ((byte)0xAB).GetHi());
            Assert.Equal(0xB, ((byte)0xAB).GetLo());
            Assert.Equal((byte)0x5B, ((byte)0xAB).SetHi(5));
            Assert.Equal((ushort)0x12CD, ((ushort)0xABCD).SetHi((ushort)0x12));
            Assert.Equal(0x1234FFFFu, 0x12340000u.SetLo(0xFFFFu));
        }

        [Fact]
        public void BitArrayFlagsByValueAndOutOfRangeIsIgnored()
        {
            BitArray bits = BitArrayUtil.Create();
            bits.SetBitArray((int)eBuildTarget.Android, true);
            // 200 and -1 lie outside the array. Setting them must neither throw nor set a bit,
            // which the Have(200) check confirms.
            bits.SetBitArray(200, true);
            bits.SetBitArray(-1, true);

            Assert.True(bits.Have(eBuildTarget.Android));
            Assert.False(bits.Have(eBuildTarget.iOS));
            Assert.False(bits.Have(200));
        }

        [Fact]
        public void FlagsCountFromOneAcrossBytes()
        {
            // Flags count from 1 at the lowest bit: 0x0100 has flag 9 set. Flag 0 reads false even
            // on 0xFF.
            Assert.True(((ushort)0x0100).GetFlag(9));
            Assert.False(((ushort)0x0100).GetFlag(1));
            Assert.False(((byte)0xFF).GetFlag(0));
            Assert.True(0x80000000u.GetFlag(32));

            byte[] flags = new byte[2];
            // In a byte array, flag 10 is bit 1 of byte 1 (value 2). Flag 17 would fall past a
            // two-byte array and leaves it unchanged.
            flags.SetFlag(10, true);
            flags.SetFlag(17, true);
            Assert.Equal(new byte[] { 0, 2 }, flags);
            Assert.Equal((byte)0xFE, ((byte)0xFF).SetFlag(1, false));
        }

        [Fact]
        public void ModelAndAnimationNamesSplitAtTheMarker()
        {
            // The number is padded to five digits after the prefix. The digits before the @ give
            // the skeleton number, and the text after it gives the lower-cased animation name.
            // Without an @ the skeleton is 0, and ToInt of "x1" is 0 too.
            Assert.Equal("m00042", StringUtil.GetModelName("m", 42));
            Assert.Equal(12, StringUtil.SplitAnimaionSkeleton("a12@Run"));
            Assert.Equal("run", StringUtil.SplitAnimaionName("a12@Run"));
            Assert.Equal(0, StringUtil.SplitAnimaionSkeleton("Run"));
            Assert.Equal(0, "x1".ToInt());
        }

        [Fact]
        public void EnumValuesFoundByNumberAndMissingGivesDefault()
        {
            // eBuildTarget has the values 9 and 13 but not 6. A missing number gives the enum's
            // default instead of throwing.
            Assert.Equal(eBuildTarget.iOS, 9.ToEnum<eBuildTarget>());
            Assert.True(((byte)13).CheckHaveEnum<eBuildTarget>());
            Assert.False(6.CheckHaveEnum<eBuildTarget>());
            Assert.Equal(default(eBuildTarget), 6.ToEnum<eBuildTarget>());
        }

        /// <summary>
        /// Writes the layout ReadInfos expects: an int with the header's full length (8 bytes for
        /// the two ints plus the saved infos), the entry count, then each ZFileInfo as Save writes
        /// it.
        /// </summary>
        private static byte[] Pack(params ZFileInfo[] infos)
        {
            MemoryStream body = new MemoryStream();
            foreach (ZFileInfo info in infos)
            {
                info.Save(body);
            }
            MemoryStream all = new MemoryStream();
            ZlibFilesPack.writeint(all, 8 + (int)body.Length);
            ZlibFilesPack.writeint(all, infos.Length);
            body.WriteTo(all);
            return all.ToArray();
        }

        [Fact]
        public void PackHeaderReadsBackTheSavedFileInfos()
        {
            // The first name has non-ASCII characters, so it must come through Save and ReadInfos
            // unchanged.
            byte[] data = Pack(new ZFileInfo { name = "ui/界面.ab", cmpSize = 300, rawSize = 1024 },
                               new ZFileInfo { name = "t", cmpSize = 1, rawSize = 2 });

            ZPackHeader header = new ZPackHeader();
            ZFileInfo[] infos = header.ReadInfos(data, 0, data.Length);

            Assert.Equal(2, header.fileNum);
            Assert.Equal("ui/界面.ab", infos[0].name);
            Assert.Equal(300, infos[0].cmpSize);
            Assert.Equal(1024, infos[0].rawSize);
            Assert.Equal("t", infos[1].name);
            Assert.Equal(2, infos[1].rawSize);
        }

        [Fact]
        public void PackHeaderRefusesSlicesThatCannotHoldTheEntries()
        {
            byte[] data = Pack(new ZFileInfo { name = "abc", cmpSize = 1, rawSize = 2 }, new ZFileInfo { name = "d", cmpSize = 3, rawSize = 4 });
            ZPackHeader header = new ZPackHeader();

            // Each case is refused with null rather than a partial list: 7 bytes cannot hold the
            // two ints, one slice runs a byte past the buffer, and one is 3 bytes short of the
            // recorded length.
            Assert.Null(header.ReadInfos(data, 0, 7));
            Assert.Null(header.ReadInfos(data, 0, data.Length + 1));
            Assert.Null(header.ReadInfos(data, 0, data.Length - 3));
        }

        [Fact]
        public void FlatBonusKindAndItsReadKindMeetOnTheSameField()
        {
            sManTemp man = new sManTemp();
            // Kind 1 adds up, so 7 then 5 make 12, which kind 29 reads back: kinds 1 and 29 share
            // a field. Kind 27's 9 lands elsewhere. GetPToValue gives 1 for kind 29 and 0 for kind
            // 28.
            GCalculate.SetTempValue(1, 7, ref man);
            GCalculate.SetTempValue(1, 5, ref man);
            GCalculate.SetTempValue(27, 9, ref man);

            Assert.Equal(12, GCalculate.GetTempValue(29, man));
            Assert.Equal(1, GCalculate.GetPToValue(29));
            Assert.Equal(0, GCalculate.GetPToValue(28));
        }

        [Fact]
        public void CostPagesAndObjectIndexesFollowTheirBounds()
        {
            // With bounds 10 and 50 and step 1: 80 is capped at 50, 10 gives 1, and 20.2 rounds up
            // to 21.
            Assert.Equal(50, GFunction.GetRealCost(80f, 10, 50, 1));
            Assert.Equal(1, GFunction.GetRealCost(10f, 10, 50, 1));
            Assert.Equal(21, GFunction.GetRealCost(20.2f, 10, 50, 1));

            // 10 items at 4 per page with argument 1 give 7. No items give 0 pages.
            Assert.Equal(7, GFunction.GetMaxPage(10, 4, 1));
            Assert.Equal(0, GFunction.GetMaxPage(0, 8, 1));

            // The digits after the name's first letter, 12, plus 1 give 13. A name with no digits
            // gives -1.
            Assert.Equal(13, GFunction.GetIndexByUIObject("B12", 1));
            Assert.Equal(-1, GFunction.GetIndexByUIObject("Btn", 1));
        }

        [Fact]
        public void TextTagsAreReplacedAndUnknownTagsShownInRed()
        {
            // A <t=.../> tag is replaced by its text, and a c=2 part colours that text PureBlue. A
            // tag of unknown kind stays literally, in LightRed. A closing tag such as </t> makes
            // ParseCheck fail.
            string input = "a <t=Hi/> b <t=Yo,c=2/> <z=1/>";
            Assert.True(UITextParserUtil.ParseCheck(input));
            Assert.False(UITextParserUtil.ParseCheck("a </t> b"));

            string expected = "a Hi b " + GColor.FormatHtmlColor(GColor.PureBlue, "Yo") + " " + GColor.FormatHtmlColor(GColor.LightRed, "<z=1/>");
            Assert.Equal(expected, UITextParserUtil.ParseString(input));
        }
    }
}
