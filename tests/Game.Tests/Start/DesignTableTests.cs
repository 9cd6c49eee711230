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
    }
}
