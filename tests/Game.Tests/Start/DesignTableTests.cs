using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    /// <summary>
    /// Design tables: GData.LoadData first reads the server list and the notice list as JSON from
    /// the base server (here a proxy on 127.0.0.1), then the packed tables (none on this machine).
    /// </summary>
    [Collection("EngineLoop")]
    public class DesignTableTests
    {
        [Fact]
        public void LoadDataReadsTheServerAndNoticeListsDroppingEmptyRowsAndSortingServersByIdDown()
        {
            BootTests.Serve(line =>
            {
                if (line.Contains("ServerList"))
                {
                    return "[{\"ID\":1,\"Kind\":0,\"Name\":\"A\",\"IP\":\"127.0.0.1\",\"PORT\":\"1\"},"
                        + "{\"ID\":3,\"Kind\":0,\"Name\":\"\",\"IP\":\"127.0.0.1\",\"PORT\":\"3\"},"
                        + "{\"ID\":2,\"Kind\":0,\"Name\":\"B\",\"IP\":\"127.0.0.1\",\"PORT\":\"2\"}]";
                }
                return line.Contains("Notice") ? "[{\"Kind\":1,\"MSG\":\"hi\",\"QuickLogin\":true},{\"Kind\":2,\"MSG\":\"\",\"QuickLogin\":false}]" : "null";
            });
            GData data = Singleton<GData>.GetInstance();
            CoroutineMgr.StartCoroutineEx(data.LoadData(), null);
            for (int i = 0; i < 40 && (data.NoticeList == null || data.NoticeList.Count != 1 || data.ServerListAy.Count != 2); i++)
            {
                EngineLoop.RunFrame(0.1f);
                System.Threading.Thread.Sleep(5);
            }

            Assert.Equal(new[] { "B", "A" }, data.ServerListAy.ConvertAll(s => s.Name));
            Assert.Single(data.NoticeList);
            Assert.Equal("hi", data.NoticeList[0].MSG);
            Assert.True(Singleton<SettingSys>.Inst.ShowQuickLogin);
        }

        /// <summary>
        /// A packed table is a record count and the records field by field; a blob with bytes left
        /// over disagrees with the layout and is rejected, not read misaligned.
        /// </summary>
        [Fact]
        public void PackedTableReadsItsRecordsAndRejectsLeftoverBytes()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            bw.Write(2);
            foreach (ushort no in new ushort[] { 7, 300 })
            {
                bw.Write(no);
                bw.Write((byte)1);
                bw.Write((byte)2);
                bw.Write((byte)3);
                bw.Write((byte)4);
                bw.Write((ushort)(no + 1));
            }
            byte[] blob = ms.ToArray();

            sMapBlockType[] rows = StructReader.ReadsMapBlockTypeArray(blob);
            Assert.Equal(2, rows.Length);
            Assert.Equal(300, rows[1].BlockNo);
            Assert.Equal(4, rows[1].MapNo);
            Assert.Equal(301, rows[1].MapRotateY);

            byte[] longer = new byte[blob.Length + 1];
            blob.CopyTo(longer, 0);
            Assert.ThrowsAny<System.Exception>(() => StructReader.ReadsMapBlockTypeArray(longer));
        }

        /// <summary>
        /// The editor's reader of the packed tables loads the table it names from Resources/Table
        /// and unpacks it: the text table's rows read as at boot.
        /// </summary>
        [Fact]
        public void EditorReaderLoadsTheNamedTable()
        {
            sLoadText[] rows = StructReader.ReadsLoadTextArray(GData.LoadByteData("TextData", true));
            Assert.Contains(rows, r => r.stringID == 21477);
        }
    }
}
