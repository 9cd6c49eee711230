using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests.Account
{
    /// <summary>
    /// A purchase through CashFlowManager and the Google channel, set up as Main does it: the
    /// billing stand-in answers unpaid, so nothing is bought, tracked or kept as a receipt.
    /// </summary>
    public class PurchaseTests
    {
        [Fact]
        public void UnpaidStoreGrantsNothing()
        {
            // The region the build's "Global" and "Platform" symbols choose (CashFlowManager is built for Global).
            ProjectDataManager.Init();
            System.Collections.BitArray plugins = BitArrayUtil.Create();
            BitArrayUtil.SetBitArray(plugins, ePlugin.Platform.ToInt(), true);
            ProjectDataManager.SetCustomData(eArea.Global, eVersionDefine.Release, plugins, eBuildTarget.Android);
            string receipts = Path.Combine(Application.persistentDataPath, "GoogleReceiptInfo.text");
            File.Delete(receipts);
            sLoginType role = Singleton<GPlayerData>.Inst.Role;
            role.Account = "player1";
            Singleton<GPlayerData>.Inst.Role = role;
            List<sCashFlowTrackInfo> tracked = new List<sCashFlowTrackInfo>();
            CashFlowManager cash = Singleton<CashFlowManager>.Inst;
            cash.PluginInit();
            cash.InitCashFlowTrackCallBack(info => tracked.Add(info));

            cash.BuyProduct(1);

            Assert.Equal(eCashFlowType.Google, cash.FormalPlatform);
            Assert.False(cash.IsInit);
            Assert.Empty(tracked);
            Assert.False(File.Exists(receipts));
        }
    }
}
