/*
 * Concrete Friday payment unit. After InitData stores the Friday record and marks the unit ready,
 * BuyProduct resolves the product, builds its display name and customer ID, shows the spinner and
 * hands off to the base SDK call, whose results return through BuySuccess and BuyError.
 */
using UnityEngine;

/// <summary>
/// Friday 결제
/// </summary>
public class FridayCashFlow : FridayBase
{
    //*** FIELD
    //** PRIVATE
    private sCashFlowData _CashFlowData = new sCashFlowData(true);

    private bool _IsInit;

    //*** PROPERTY
    public override bool IsInit { get { return _IsInit; } }

    //** PUBLIC
    public void InitData(CashFlowDataBase dataBase)
    {
        Init(dataBase);
        _IsInit = true;
    }
    public override void BuyProduct(ushort productIdx)
    {
        // Any failed lookup returns silently, before the spinner opens, so the user sees nothing.
        if (!Singleton<GData>.Inst.GetCashFlowData(productIdx, ref _CashFlowData))
            return;

        CashFlowDataBase data = null;

        if (!Singleton<CashFlowDataManager>.Inst.GetData(eCashFlowDataKind.TW_Friday, ref data))
            return;

        if (data == null)
            return;

        OpenLoadingUI();
        // The product's CashFlowIdx goes into the price parameter, which is later stored and
        // signed as the amount.
        CallSDKBuyProduct(_CashFlowData.CashFlowIdx, GetProductName(), GetCusID(data));
    }

    private string GetProductName()
    {
        switch (_CashFlowData.Kind)
        {
            // Kinds 0 and 4 use the name text as a format string with Price in place of {0}; other
            // kinds show the text unchanged.
            case 0:
            case 4: return string.Format(GText.Get(_CashFlowData.NameNo), _CashFlowData.Price);
            default: return GText.Get(_CashFlowData.NameNo);
        }
    }

    private string GetCusID(CashFlowDataBase data)
    {
        // For example, account "abc", game type "g", DB 3 and GS 7 give "abc_g_3_7".
        return string.Format("{0}_{1}_{2}_{3}", data.Account, data.GameType, data.DB_ID, data.GS_ID);
    }

    public override void ClearAll()
    {
        _IsInit = false;
    }

    public override void BuyError()
    {
        CloseLoadingUI();
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(980008), GText.Get(21247));
    }

    public override void BuySuccess(string info)
    {
        CloseLoadingUI();
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Message_7, info);
    }
}
