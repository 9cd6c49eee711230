/*
 * A popup that offers payment methods for the product index held by CashFlowSelectSys. When shown,
 * it closes at once unless that system is flagged as initialised; otherwise it shows only the
 * payment rows that are allowed and fills in their prices. The MyCard and Alipay buttons pass the
 * stored index to CashFlowManager.BuyProduct. The third button opens the serial number input popup
 * instead. Every button then closes the popup, which clears the initialised flag so the popup
 * needs fresh setup before it can be shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI092_CashFlowSelect : BaseUGUI {

  [SerializeField]
  sUint[] mUnitAy = new sUint[3];

  public override string ResName {
    get {
      return name;
    }
  }

  [System.Serializable]
  public struct sUint {
    public GameObject Self;
    public Text Price;
  }

  protected override void OnShow(bool isShow) {
    if (isShow) {
      if (!Singleton<CashFlowSelectSys>.Inst.IsInit) {
        Close();
        return;
      }
      SetUI();
    }
  }

  public void Close() {
    Singleton<CashFlowSelectSys>.Inst.IsInit = false;
    MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.CashFlowSelect);
  }

  //按鈕(金流:MyCard)
  public void MyCardBtn() {
    Singleton<CashFlowManager>.Inst.BuyProduct(Singleton<CashFlowSelectSys>.Inst.Idx, eCashFlowType.MyCard);
    Close();
  }


  //按鈕(金流:AliPay)
  public void AlipayBtn() {
    Singleton<CashFlowManager>.Inst.BuyProduct(Singleton<CashFlowSelectSys>.Inst.Idx, eCashFlowType.Alipay);
    Close();
  }

  //按鈕(金流:枚亞卡)
  public void NineCardBtn() {
    Singleton<SerialNumberInputSys>.Inst.OpenUI(SerialNumberInputSys.eSNKind.NineCard);
    Close();
  }

  /// <summary>
  /// UI設定
  /// </summary>
  public void SetUI() {
    for (int i = 0 ; i < mUnitAy.Length ; i++) {
      // Row i is shown only if Select has flag 2^i, so rows 0, 1 and 2 check 1, 2 and 4, and
      // PriceStrAy uses the same index.
      mUnitAy[i].Self.SetActive(Singleton<CashFlowSelectSys>.Inst.Select.Have((eComplexSelect)System.Enum.ToObject(typeof(eComplexSelect), (int)System.Math.Pow(2, i))));
      mUnitAy[i].Price.text = Singleton<CashFlowSelectSys>.Inst.PriceStrAy[i];
    }
  }
}
