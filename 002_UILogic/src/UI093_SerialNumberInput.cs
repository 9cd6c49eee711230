/*
 * A popup that collects a card number and an optional password. Its layout and behaviour are set
 * by the kind passed as the first show parameter. OnShow converts that value to eSNKind, and
 * SetBtnFun uses it to pick a one-field or two-field layout, a submit callback and character
 * limits, all taken from SerialNumberInputSys. On submit, the typed text is copied into
 * SerialNumberInputSys before the callback runs. The popup then closes, and Clear empties both the
 * input fields and the stored values. Any kind not matched by the switch closes the popup at once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UI093_SerialNumberInput : BaseUGUI
{
  [SerializeField]
  Text mTitle;

  [SerializeField]
  Button mBtn;

  [SerializeField]
  InputField mSerialNumber;

  [SerializeField]
  Text SubTitle1;

  [SerializeField]
  InputField mPassWord;

  [SerializeField]
  Text SubTitle2;

  [SerializeField]
  GameObject mPWObj;

  [SerializeField]
  RectTransform mSNTransform;

  /// <summary>
  /// 關閉視窗
  /// </summary>
  public void Close()
  {
    MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.SerialNumberInput);
    Clear();
  }

  /// <summary>
  /// 清除填過的資料
  /// </summary>
  void Clear()
  {
    mSerialNumber.text = string.Empty;
    mPassWord.text = string.Empty;
    Singleton<SerialNumberInputSys>.Inst.SerialNumber = string.Empty;
    Singleton<SerialNumberInputSys>.Inst.PassWord = string.Empty;
  }
  /// <summary>
  /// 設定密碼欄位
  /// </summary>
  /// <param name="Flag"></param>
  public void SetPWObj(bool Flag)
  {
    mPWObj.SetActive(Flag);
  }

  /// <summary>
  /// 卡號欄位移動
  /// </summary>
  /// <param name="vect2"></param>
  public void SetSNTransform(Vector2 vect2)
  {
    mSNTransform.anchoredPosition = vect2;
  }

  /// <summary>
  /// 設定標題
  /// </summary>
  /// <param name="titleName"></param>
  public void SetTitle(string titleName)
  {
    mTitle.text = titleName;
  }
  /// <summary>
  /// 設定卡號輸入框提示
  /// </summary>
  /// <param name="hintName"></param>
  public void SetSerialNumberHint(string hintName)
  {
    mSerialNumber.textComponent.text = hintName;
  }
  /// <summary>
  /// 設定密碼輸入框提示
  /// </summary>
  /// <param name="hintName"></param>
  public void SetPassWordHint(string hintName)
  {
    mPassWord.textComponent.text = hintName;
  }
  /// <summary>
  /// 設定卡號輸入上限
  /// </summary>
  /// <param name="Limit"></param>
  public void SetSerialNumberLimit(int Limit)
  {
    mSerialNumber.characterLimit = Limit;
  }
  /// <summary>
  /// 設定密碼輸入上限
  /// </summary>
  /// <param name="Limit"></param>
  public void SetPassWordLimit(int Limit)
  {
    mPassWord.characterLimit = Limit;
  }

  /// <summary>
  /// 設定按鈕函示
  /// </summary>
  /// <param name="callBack"></param>
  public void BtnFun(Action callBack)
  {
    // Old listeners are removed first so that showing the popup again, perhaps for another kind,
    // does not stack callbacks; otherwise one click would run every earlier callback.
    mBtn.onClick.RemoveAllListeners();
    mBtn.onClick.AddListener(() =>
    {
      // The values are stored before callBack runs so the callback can read them from
      // SerialNumberInputSys; Close comes after it, because Clear empties these values.
      Singleton<SerialNumberInputSys>.Inst.SerialNumber = mSerialNumber.text;
      Singleton<SerialNumberInputSys>.Inst.PassWord = mPassWord.text;
      callBack();
      Close();
    });
  }

  /// <summary>
  /// 一個欄位設定
  /// </summary>
  void SetOneField()
  {
    // Hides the password row and moves the serial field to ONE_FIELD_POS; the serial hint is left
    // unchanged.
    SetPWObj(false);
    SetSNTransform(Singleton<SerialNumberInputSys>.Inst.ONE_FIELD_POS);
    SetTitle(GText.Get(38227));
    SetPassWordHint(GText.Get(38229));
    SubTitle1.text = GText.Get(38225);
    SubTitle2.text = GText.Get(38226);
  }
  /// <summary>
  /// 兩個欄位設定
  /// </summary>
  void SetTwoField()
  {
    SetPWObj(true);
    SetSNTransform(Singleton<SerialNumberInputSys>.Inst.ORIGINAL_POS);
    SetTitle(GText.Get(38227));
    SetPassWordHint(GText.Get(38229));
    SetSerialNumberHint(GText.Get(38230));
    SubTitle1.text = GText.Get(38225);
    SubTitle2.text = GText.Get(38226);
  }

  /// <summary>
  /// 綁定手機設定
  /// </summary>
  void SetMobilePhoneField()
  {
    // Only the title and first subtitle are set here; SubTitle2 and both hints keep whatever text
    // they had before.
    SetPWObj(false);
    SetSNTransform(Singleton<SerialNumberInputSys>.Inst.ONE_FIELD_POS);
    SetTitle(GText.Get(240170));

    SubTitle1.text = GText.Get(240171);
  }

  /// <summary>
  /// 按鈕函示
  /// </summary>
  void SetBtnFun(SerialNumberInputSys.eSNKind Kind)
  {
    switch (Kind)
    {
      case SerialNumberInputSys.eSNKind.MyCard:
        SetTwoField();
        BtnFun(Singleton<SerialNumberInputSys>.Inst.MyCardProtocal);
        // MyCard and NineCard each use a single limit constant for both the serial and password
        // fields.
        SetSerialNumberLimit(Singleton<SerialNumberInputSys>.Inst.MYCARD_LIMIT);
        SetPassWordLimit(Singleton<SerialNumberInputSys>.Inst.MYCARD_LIMIT);
        break;
      case SerialNumberInputSys.eSNKind.NineCard:
        
        SetTwoField();
        BtnFun(Singleton<SerialNumberInputSys>.Inst.NineCardProtocal);
        SetSerialNumberLimit(Singleton<SerialNumberInputSys>.Inst.NINECARD_LIMIT);
        SetPassWordLimit(Singleton<SerialNumberInputSys>.Inst.NINECARD_LIMIT);
        break;
      case SerialNumberInputSys.eSNKind.ChangePrize:
        SetOneField();
        BtnFun(Singleton<SerialNumberInputSys>.Inst.ChangePrize);
        // Only the serial field gets a limit here; the hidden password field keeps whatever limit
        // it had.
        SetSerialNumberLimit(Singleton<SerialNumberInputSys>.Inst.CHANGE_PRIZE_LIMITE);
        break;
      case SerialNumberInputSys.eSNKind.MobilePhone:
        SetMobilePhoneField();
        BtnFun(Singleton<SerialNumberInputSys>.Inst.MobilePhoneProtocal);
        SetSerialNumberLimit(Singleton<SerialNumberInputSys>.Inst.MOBILE_PHONE_LIMITE);
        break;
      // Kinds with no case here, such as values outside the handled four, close the popup without
      // setting a callback.
      default:
        Close();
        break;
    }
  }

  public override string ResName
  {
    get
    {
      return name;
    }
  }

  
  protected override void OnShow(params int[] pageAy)
  {
    // The caller must pass at least one page value; the first one is read as the eSNKind.
    SetBtnFun(EnumUtil.ToEnum<SerialNumberInputSys.eSNKind>(pageAy[0]));
  }
}
