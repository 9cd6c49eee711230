/*
 * Reports a cash-flow order to the server. SendData fills one reused sCashFlowOrderData with the
 * plugin kind, the fixed release version and mode, Unity's runtime platform, the custom state, the
 * order text, a state string and the device MAC. SendProtocol then serializes it as indented JSON
 * and sends it as message 1-101.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Text;
using UnityEngine;

public class OrderTransferSys : Singleton<OrderTransferSys>
{
    private readonly string Clinet_Error = "Clinet Data Error";
    /// <summary>
    /// A single instance reused across calls; each SendData overwrites every field before sending.
    /// </summary>
    private sCashFlowOrderData mCashFlowOrderData = new sCashFlowOrderData();

    public OrderTransferSys()
    {

    }

    /// <summary>
    /// cashFlowState defaults to "None" when the caller has no state to report.
    /// </summary>
    public void SendData(ePlugin cashFlowKind, eCashFlowCsutomState cashFlowCsutomState, string Order, string cashFlowState = "None")
    {
        mCashFlowOrderData.CashFlowKind = cashFlowKind.ToString();
        mCashFlowOrderData.Version = GetVersion().ToString();
        mCashFlowOrderData.CashFlowMode = GeteCashFlowMode().ToString();
        mCashFlowOrderData.RuntimePlatform = Application.platform.ToString();
        mCashFlowOrderData.CashFlowCsutomState = cashFlowCsutomState.ToString();
        mCashFlowOrderData.Order = ProcessOrder(Order);
        mCashFlowOrderData.CashFlowState = cashFlowState;
        mCashFlowOrderData.MAC = MACAddressUtil.MAC;
        SendProtocol();
    }

    /// <summary>
    /// Returns the order string unchanged.
    /// </summary>
    public string ProcessOrder(string order)
    {
        string mOrder = string.Empty;
        mOrder = order;

        return mOrder;
    }

    private string GetIOSBase64(string order)
    {
        string mBase64Code = string.Empty;
        try
        {
            string[] mSplitOrder = order.Split('&');
            if (!GUtil.CheckIndex(mSplitOrder, 4))
                return string.Empty;

            mBase64Code = mSplitOrder[4].Substring(5);

        }
        catch
        {
            return string.Empty;
        }

        return mBase64Code;
    }

    private string DeBase64ToJson(string base64Code)
    {
        string mOrder = string.Empty;
        try
        {
            byte[] bytes = Convert.FromBase64String(base64Code);
            mOrder = Encoding.ASCII.GetString(bytes);
            mOrder = mOrder.Replace('=', ':').Replace(';', ',').Replace('-', '_');
        }
        catch
        {
            return string.Empty;
        }
        return mOrder;
    }

    private struct sIOSRaw
    {
        public string signature;
        public string purchase_info;
        public string environment;
        public string pod;
        public string signing_status;
        public sIOSRaw(bool flag)
        {
            signature = string.Empty;
            purchase_info = string.Empty;
            environment = string.Empty;
            pod = string.Empty;
            signing_status = string.Empty;
        }
    }

    private struct sIOSInfo
    {
        public string original_purchase_date_pst;
        public string unique_identifier;
        public string original_transaction_id;
        public string bvrs;
        public string transaction_id; // 訂單的唯一辨識 ID
        public string quantity;
        public string original_purchase_date_ms;
        public string unique_vendor_identifier;
        public string product_id;
        public string item_id;
        public string bid;
        public string purchase_date_ms;
        public string purchase_date;
        public string purchase_date_pst;
        public string original_purchase_date; // 購買日期
        public sIOSInfo(bool flag)
        {
            original_purchase_date_pst = string.Empty;
            unique_identifier = string.Empty;
            original_transaction_id = string.Empty;
            bvrs = string.Empty;
            transaction_id = string.Empty;
            quantity = string.Empty;
            original_purchase_date_ms = string.Empty;
            unique_vendor_identifier = string.Empty;
            product_id = string.Empty;
            item_id = string.Empty;
            bid = string.Empty;
            purchase_date_ms = string.Empty;
            purchase_date = string.Empty;
            purchase_date_pst = string.Empty;
            original_purchase_date = string.Empty;
        }
    }

    private struct sIOSSendData
    {
        public string environment;
        public string pod;
        public string signing_status;
        public string product_id;
        public string original_purchase_date;
        public string bid;
        public sIOSSendData(bool flag)
        {
            environment = string.Empty;
            pod = string.Empty;
            signing_status = string.Empty;
            product_id = string.Empty;
            original_purchase_date = string.Empty;
            bid = string.Empty;
        }
    }

    private string GetIOSFilterOrder(string base64Code)
    {
        if (base64Code == string.Empty)
            return Clinet_Error;

        string mIOSFilterOrder = string.Empty;
        sIOSRaw mIOSRaw = new sIOSRaw(true);
        sIOSInfo mIOSInfo = new sIOSInfo(true);
        sIOSSendData mIOSSendData = new sIOSSendData(true);

        try
        {
            mIOSRaw = JsonConvert.DeserializeObject<sIOSRaw>(DeBase64ToJson(base64Code));
            mIOSInfo = JsonConvert.DeserializeObject<sIOSInfo>(DeBase64ToJson(mIOSRaw.purchase_info));
            mIOSSendData.environment = mIOSRaw.environment;
            mIOSSendData.pod = mIOSRaw.pod;
            mIOSSendData.signing_status = mIOSRaw.signing_status;
            mIOSSendData.product_id = mIOSInfo.product_id;
            mIOSSendData.original_purchase_date = mIOSInfo.original_purchase_date;
            mIOSSendData.bid = mIOSInfo.bid;
            mIOSFilterOrder = JsonConvert.SerializeObject(mIOSSendData);
        }
        catch
        {
            return string.Empty;
        }

        return mIOSFilterOrder;
    }

    /// <summary>
    /// Always reports Release, so the sent version does not depend on the build.
    /// </summary>
    private eVersionDefine GetVersion()
    {
        return eVersionDefine.Release;
    }

    private eCashFlowMode GeteCashFlowMode()
    {
        // Always reports CashFlowRelease.
        return eCashFlowMode.CashFlowRelease;
    }

    private void SendProtocol()
    {
        // The JSON string is pushed into TPacket first and carried by the following SendMsg.
        TPacket.PushString(JsonConvert.SerializeObject(mCashFlowOrderData, Formatting.Indented));
        GSocket.SendMsg(1, 101, true, null);
    }
}
