/*
 * A view for one sign-in day. Init finds each child widget by path under the base object.
 * SyncDataToUI draws the reward icon, rarity frame, amount, bonus, claim and make-up states from
 * the bound SignInData. A target-month mode clears the hint markers and may show a role's star
 * rank. Taps are forwarded to OnClickAction2 with the view itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SignInUnitView : GUIView<SignInData>
{
  public Button BtnEvent;
  public Image ImgLv;
  public Image Img_CanGetFocus;
  public Image ImgFocusFrame;
  public Image ImgReward;
  public Text TextRewardAmount;
  public Image ImgGet;
  public Text TextGetInfo;
  public Text TextBonus;
  public Text Text_Retroactive;
  public Image ImgBonus;
  public Image StarLv;
  public Image MuitlImage;
  public bool isTargetMonth;

  //onClick
  public Action<SignInUnitView> OnClickAction2;

  /// <summary>
  /// Child paths under the base object, in the order Init reads them by index.
  /// </summary>
  private string[] componentName = { "Img_Lv", "Img_CanGetFocus", "Img_SelectFocus", "Img_Reward", "Img_Reward/Text_Reward", "Img_Get", "Img_Get/Text_Get", "Text_Bonus ", "Text_Retroactive", "Image_Bonus ", "StarLv", "MuitlImage" };


  public override void Init(GameObject baseObject, string[] componentNames)
  {
    _baseObject = baseObject;

    if (componentNames == null)
    {
      // The argument is only stored; the lookups below always use the built-in path list.
      componentNames = componentName;
    }
    _compomentNames = componentNames;

    BtnEvent = _baseObject.GetComponent<Button>();

    TextBonus = _baseObject.transform.Find(componentName[7]).GetComponent<Text>();
    ImgLv = _baseObject.transform.Find(componentName[0]).GetComponent<Image>();
    Img_CanGetFocus = _baseObject.transform.Find(componentName[1]).GetComponent<Image>();
    ImgFocusFrame = _baseObject.transform.Find(componentName[2]).GetComponent<Image>();
    ImgReward = _baseObject.transform.Find(componentName[3]).GetComponent<Image>();
    TextRewardAmount = _baseObject.transform.Find(componentName[4]).GetComponent<Text>();
    ImgGet = _baseObject.transform.Find(componentName[5]).GetComponent<Image>();
    TextGetInfo = _baseObject.transform.Find(componentName[6]).GetComponent<Text>();
    Text_Retroactive = _baseObject.transform.Find(componentName[8]).GetComponent<Text>();
    ImgBonus = _baseObject.transform.Find(componentName[9]).GetComponent<Image>();
    StarLv = _baseObject.transform.Find(componentName[10]).GetComponent<Image>();
    MuitlImage = _baseObject.transform.Find(componentName[11]).GetComponent<Image>();
  }

  public override void SyncDataToUI()
  {
    if (BtnEvent != null)
    {
      // Removing listeners before adding stops clicks from firing more than once after repeated
      // syncs.
      BtnEvent.onClick.RemoveAllListeners();
      BtnEvent.onClick.AddListener(OnItemClick);
    }

    TextRewardAmount.text = Data.Amount;
    ImgReward.overrideSprite = GFunction.GetItemIcon(Data.SignInItem.ID);
    ImgLv.overrideSprite = GFunction.GetColorLvIcon(Data.SignInItem.ColorLv);
    ImgBonus.gameObject.SetActive(Data.IsDoubleReward);
    TextBonus.gameObject.SetActive(Data.IsDoubleReward);
    // This text is replaced a few lines below by the double-reward info, so the bonus label ends
    // on that value.
    TextBonus.text = Data.GetRewardInfo;
    Img_CanGetFocus.gameObject.SetActive(Data.IsCurrentSignInDay || Data.IsRetroactiveSignInDay);
    EnableRetroactiveView(Data.IsRetroactiveSignInDay);
    // This runs after EnableRetroactiveView and sets the same three colors, so its colors are the
    // ones that remain.
    EnableAlreadyGet(Data.IsAlreadyGet);
    TextBonus.text = Data.GetDoubleInfo;
    TextGetInfo.color = Data.IsGetDoubleReward() ? GColor.Game_Color_92 : GColor.Game_Color_51;
    TextGetInfo.text = Data.GetRewardInfo;
    // The multiplier image shows only for rewards of the Coin_116 kind.
    MuitlImage.gameObject.SetActive(Data.SignInItem.Kind == (byte)ItemSys.eItemKind.Coin_116);
    StarLv.gameObject.SetActive(false);
    // In target-month mode the multiplier, bonus and hint markers are hidden. Role rewards instead
    // show a star icon for the role's rarity plus one.
    if (isTargetMonth)
    {
      MuitlImage.gameObject.SetActive(false);
      ImgBonus.gameObject.SetActive(false);
      ResetHintObjectShow();

      if (Data.IsRole)
      {
        StarLv.gameObject.SetActive(true);
        StarLv.overrideSprite = GFunction.GetRankStarIcon(Convert.ToByte((Singleton<GData>.Inst.GetWarriorData(Data.RoleID).Rarity + 1)));
      }
      else
      {
        StarLv.gameObject.SetActive(false);
      }
    }
  }

  private void HideItemHint()
  {
    MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
  }

  //when clicking the GameObject, invoke OnClickAction
  public void OnItemClick()
  {
    // Does nothing when no handler is attached.
    if (OnClickAction2 != null)
    {
      OnClickAction2(this);
    }
  }

  public bool VisibleImgFocusFrame
  {
    set
    {
      ImgFocusFrame.gameObject.SetActive(value);
    }
  }

  public void ResetHintObjectShow()
  {
    VisibleImgFocusFrame = false;
    Img_CanGetFocus.gameObject.SetActive(false);
    ImgGet.gameObject.SetActive(false);
    Text_Retroactive.gameObject.SetActive(false);

    // Role rewards hide the amount text; other rewards show it.
    if (Data.IsRole)
    {
      TextRewardAmount.gameObject.SetActive(false);
    }
    else
    {
      TextRewardAmount.gameObject.SetActive(true);
    }

    TextBonus.gameObject.SetActive(false);
  }

  /// <summary>
  /// enable retroactive view
  /// </summary>
  private void EnableRetroactiveView(bool isEnable)
  {
    Text_Retroactive.gameObject.SetActive(isEnable);
    // A make-up day grays out the icon, frame and amount; otherwise they are white.
    ImgReward.color = (isEnable == true) ? Color.gray : Color.white;
    ImgLv.color = (isEnable == true) ? Color.gray : Color.white;
    TextRewardAmount.color = (isEnable == true) ? Color.gray : Color.white;
  }

  /// <summary>
  /// enable already get view
  /// </summary>
  private void EnableAlreadyGet(bool isEnable)
  {
    // The cell is grayed only when it is claimed and the double reward has already been taken;
    // every other case sets white.
    bool bCanGet = !Data.IsGetDoubleReward();

    ImgGet.gameObject.SetActive(isEnable);
    ImgReward.color = (isEnable == true) ? ((bCanGet == true) ? Color.white : Color.gray) : Color.white;
    ImgLv.color = (isEnable == true) ? ((bCanGet == true) ? Color.white : Color.gray) : Color.white;
    TextRewardAmount.color = (isEnable == true) ? ((bCanGet == true) ? Color.white : Color.gray) : Color.white;
  }
}
