/*
 * Prepares the payment-method choice for one cash-flow entry, then opens the CashFlowSelect
 * screen. OpenUI looks the entry up by index, formats one price string per method, and sets a flag
 * in Select for each method whose display value is nonzero.
 */
using System;
using System.Diagnostics;

public class CashFlowSelectSys : Singleton<CashFlowSelectSys>
{
    public const byte MAX_NUM = 3;

    private const uint RMB = 38223u;

    private const uint POINTS = 38224u;

    public ushort Idx;

    public eComplexSelect Select;

    public string[] PriceStrAy = new string[3];

    public bool IsInit;

    public void OpenUI(ushort dataIdx)
    {
        this.Idx = dataIdx;
        // Select is cleared first so that flags from an earlier entry do not carry over.
        this.Select = eComplexSelect.None;
        // Convert.ToByte throws OverflowException for an index above 255.
        sCashFlowData sCashFlowData = Singleton<GData>.Inst.CashFlowDataDic[Convert.ToByte(dataIdx)];
        // Slot 0 is MyCard, slot 1 is Alipay and slot 2 is NineCard. Slots 0 and 2 use text 38224
        // (POINTS) and slot 1 uses 38223 (RMB).
        this.PriceStrAy[0] = string.Format(GText.Get(38224u, new string[0]), sCashFlowData.MyCardDisPlay);
        this.PriceStrAy[1] = string.Format(GText.Get(38223u, new string[0]), sCashFlowData.AlipayDisPlay);
        this.PriceStrAy[2] = string.Format(GText.Get(38224u, new string[0]), sCashFlowData.NineCardDisPlay);
        if (sCashFlowData.MyCardDisPlay != 0)
        {
            GFunction.AddComplexSelect(eComplexSelect.MyCard, ref this.Select);
        }
        if (sCashFlowData.AlipayDisPlay != 0)
        {
            GFunction.AddComplexSelect(eComplexSelect.Alipay, ref this.Select);
        }
        if (sCashFlowData.NineCardDisPlay != 0)
        {
            GFunction.AddComplexSelect(eComplexSelect.NineCard, ref this.Select);
        }
        this.IsInit = true;
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.CashFlowSelect, new int[0]);
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method unless the TH symbol is defined.
    /// </summary>
    [Conditional("TH")]
    private void THWebOpen()
    {
        Singleton<CashFlowManager>.Inst.BuyProduct(0, eCashFlowType.Web);
    }
}
