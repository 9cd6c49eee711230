/*
 * Builds one VIP row: title, info and message text, price and discount, a buy button and reward
 * icons. The data is traced from the VIP prize at this index to its item type, and from that
 * type's first base value UpBound to a prize whose rewards fill the icons. The store, item type
 * and prize structs are kept in fields and replaced on each in-range update.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VipMessageUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  private VipMessageUnit.sVipMessageUnit mItem = new VipMessageUnit.sVipMessageUnit();
  private sStore mStore = new sStore();
  private sItemType mItemType = new sItemType();
  private sPrizeType mPrize = new sPrizeType();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    // A count equal to Max_PlayVip is hidden, so there are Max_PlayVip rows, 0 through
    // Max_PlayVip - 1.
    if (count < 0 || count >= Singleton<VipSys>.Inst.Max_PlayVip)
    {
      this.mItem.Self.SetActive(false);
    }
    else
    {
      // The text helpers get count + 1, so count 0 passes 1 and count 4 passes 5.
      byte num1 = (byte) (count + 1);
      this.mStore = Singleton<VipSys>.Inst.GetVipPrize(count);
      this.mItemType = Singleton<GData>.Inst.GetItemType(this.mStore.ItemID);
      this.mPrize = Singleton<GData>.Inst.GetPrize(this.mItemType.BaseValueAy[0].UpBound);
      this.mItem.Self.SetActive(true);
      this.mItem.Title.text = GText.Get(this.mItemType.Name, new string[0]);
      this.mItem.Info.text = GFunction.GetVipInfo(num1);
      this.mItem.Message.text = GFunction.GetVipMessage(num1);
      this.mItem.CostSpend.text = string.Format(GText.Get(38153U, new string[0]), (object) this.mStore.Pricing.ToString());
      this.mItem.SpecialSpend.text = string.Format(GText.Get(38154U, new string[0]), (object) this.mStore.Discount.ToString());
      // The bar width grows with the number of digits in the price: a Pricing of 1500 has four
      // digits, giving a width of 114 + 13 × 4 = 166 and a height of 3.6.
      this.mItem.SpecialBar.rectTransform.sizeDelta = new Vector2((float) (114 + 13 * this.mStore.Pricing.ToString().Length), 3.6f);
      // A set BuySign flag disables the button and switches it to the but04 sprite and another
      // text colour; otherwise the button is enabled with but02.
      if (Singleton<GPlayerData>.Inst.CheckFlagAy(this.mStore.BuySign))
      {
        this.mItem.Button.interactable = false;
        this.mItem.ButtonText.text = GText.Get(38064U, new string[0]);
        this.mItem.ButtonSprite.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
        ((Graphic) this.mItem.ButtonText).color = GColor.Game_Color_1;
      }
      else
      {
        this.mItem.Button.interactable = true;
        this.mItem.ButtonText.text = GText.Get(38063U, new string[0]);
        this.mItem.ButtonSprite.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
        ((Graphic) this.mItem.ButtonText).color = GColor.Game_Color_94;
        // storeid copies count so the lambda keeps this row's index; a click points StoreSys at
        // the VIP prize list, selects that index and runs AutoSelect.
        int storeid = count;
        this.mItem.Button.onClick.RemoveAllListeners();
        this.mItem.Button.onClick.AddListener((UnityAction) (() =>
        {
          Singleton<StoreSys>.Inst.StoreList = Singleton<VipSys>.Inst.VipPrizeList;
          Singleton<StoreSys>.Inst.NowSelectIdx = storeid;
          Singleton<StoreSys>.Inst.AutoSelect();
        }));
      }
      RewardSys.sRewardInfo[] rewardData = ItemIconManager.GetRewardData(this.mPrize.Reward);
      for (int index = 0; index < this.mItem.ItemAy.Length; ++index)
      {
        // A reward ItemID of 0 hides that slot; every other slot is shown with its processed
        // reward.
        if ((int) this.mPrize.Reward[index].ItemID == 0)
        {
          this.mItem.ItemAy[index].Self.SetActive(false);
        }
        else
        {
          this.mItem.ItemAy[index].Self.SetActive(true);
          ItemIconManager.ProcessReward(ref this.mItem.ItemAy[index], rewardData[index], false, false);
          // Copies of id and isWarrior are captured for each slot, so a click opens the role view
          // for a warrior and the item hint for anything else.
          ushort id = rewardData[index].ID;
          bool isWarrior = rewardData[index].IsWarrior;
          this.mItem.ItemAy[index].Button.onClick.RemoveAllListeners();
          this.mItem.ItemAy[index].Button.onClick.AddListener((UnityAction) (() =>
          {
            if (isWarrior)
              Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(id, (WarriorSys.CloseSimRoleUICallBack) null);
            else
              GFunction.ItemHint(id);
          }));
        }
      }
    }
  }

  [Serializable]
  public struct sVipMessageUnit
  {
    public Text Title;
    public Text Info;
    public Text Message;
    public TextPic CostSpend;
    public TextPic SpecialSpend;
    public Image SpecialBar;
    public Text ButtonText;
    public Image ButtonSprite;
    public Button Button;
    public sItemIcon[] ItemAy;
    public GameObject Self;
  }
}
