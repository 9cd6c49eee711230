/*
 * Drives the auction page for listing the player's own items, using five fixed slots in the mid
 * scroll, with state shared through the AuctionSys singleton. InitUI requests the role count,
 * resets selection, wires the remove and launch buttons, and calls InitData to draw the slots.
 * UpdateMainUnit fills each slot from launch data. Clicking an empty slot selects it and calls
 * OpenLaunchUI, which LaunchLimit gates on BuyNowCount before it opens the pop-up inventory list.
 * PageSwitch changes that list's category, and LaunchItem checks the typed price before handing
 * off to CheckLaunchItem.
 */
using Framework;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AuctionLaunch 
: IAuction
, IAuctionLaunch
{
    /// <summary>
    /// This class never assigns it, so it keeps int's default of 0; OpenLaunchUI uses it as the
    /// launch scroll's row count when no item can be launched.
    /// </summary>
    private readonly int No_Item_Can_Launch;


    private AuctionSys.eAuctionGroup mAuctionGroup 
    = AuctionSys.eAuctionGroup.G_Left02 | AuctionSys.eAuctionGroup.G_Down02;

    /// <summary>
    /// Text ids handed as a whole to SetPageName in InitUI.
    /// </summary>
    private readonly uint[] PAGE_NAME = new uint[]{20127, 20474, 0};
    /// <summary>
    /// Category shown in the pop-up list. PageSwitch compares against it, and InitUI and
    /// OpenLaunchUI reset it to Equip.
    /// </summary>
    private AuctionSys.ePageKind mNowPageKind;

    private sAuctionData mAuctionData;
    private sItemType mItemType;

    /// <summary>
    /// Same switch as the browse page but without the VIP check. It sets NotRefreshLeftScroll so
    /// the browse page keeps its left kind when shown again.
    /// </summary>
    public void TopPageSwitch(ref GameObject Obj)
    {
        AuctionSys.eAuction kind
        = GFunction.GetBtnConverKind<AuctionSys.eAuction>(Obj.name);

        if (Singleton<AuctionSys>.Inst.NowTopPageKind == kind)
        {
            return;
        }

        Singleton<AuctionSys>.Inst.NotRefreshLeftScroll = true;
        Singleton<AuctionSys>.Inst.NowTopPageKind = kind;
        Singleton<AuctionSys>.Inst.UI.UISwitch(Singleton<AuctionSys>.Inst.NowTopPageKind);
        Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.MidScroll);
    }

    /// <summary>
    /// Reloads ItemDataList for the new category. It then enables launching only when items exist
    /// and rewinds the launch scroll, which gets ItemDataCount even when that count is 0.
    /// </summary>
    public void PageSwitch(ref GameObject Obj)
    {
        AuctionSys.ePageKind kind
        = GFunction.GetBtnConverKind<AuctionSys.ePageKind>(Obj.name);

        if (mNowPageKind == kind)
        {
            return;
        }

        mNowPageKind = kind;
        Singleton<AuctionSys>.Inst.ItemDataList = Singleton<ItemSys>.Inst.GetAuctionLaunchResult(mNowPageKind);
        Singleton<AuctionSys>.Inst.UI.SetLaunchBtnInteractable(Singleton<AuctionSys>.Inst.ItemDataCount > 0);
        Singleton<AuctionSys>.Inst.UI.SetSecondaryPageColor<AuctionSys.ePageKind>(mNowPageKind);
        Singleton<AuctionSys>.Inst.UI.ScrollExpand(Singleton<AuctionSys>.Inst.ItemDataCount, AuctionSys.eScrollSysKind.LaunchScroll);
        Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.LaunchScroll);
    }

    #region Function

    /// <summary>
    /// Returns true when the selected slot may not be used. Slot 0 is always open. Slot n from 1 to
    /// 4 opens once BuyNowCount reaches n; otherwise it calls BuyField and blocks. For example,
    /// BuyNowCount 2 opens slots 0 to 2 and blocks slot 3. Any other index is blocked without
    /// calling BuyField.
    /// </summary>
    private bool LaunchLimit()
    {
        if(Singleton<AuctionSys>.Inst.MainSelectIdx == 0)
        {
            return false;
        }

        if (Singleton<AuctionSys>.Inst.MainSelectIdx == 1)
        {
            if (Singleton<AuctionSys>.Inst.BuyNowCount >= 1)
            {
                return false;
            }
            else
            {
                Singleton<AuctionSys>.Inst.BuyField();
                return true;
            }
        }

        if (Singleton<AuctionSys>.Inst.MainSelectIdx == 2)
        {
            if (Singleton<AuctionSys>.Inst.BuyNowCount >= 2)
            {
                return false;
            }
            else
            {
                Singleton<AuctionSys>.Inst.BuyField();
                return true;
            }
        }

        if (Singleton<AuctionSys>.Inst.MainSelectIdx == 3)
        {
            if (Singleton<AuctionSys>.Inst.BuyNowCount >= 3)
            {
                return false;
            }
            else
            {
                Singleton<AuctionSys>.Inst.BuyField();
                return true;
            }
        }

        if (Singleton<AuctionSys>.Inst.MainSelectIdx == 4)
        {
            if (Singleton<AuctionSys>.Inst.BuyNowCount >= 4)
            {
                return false;
            }
            else
            {
                Singleton<AuctionSys>.Inst.BuyField();
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true when MainSelectIdx is not selectIdx. When it is, the result is whether
    /// BuyNowCount has reached buyNowCount.
    /// </summary>
    private bool CheckFieldBuy(int selectIdx, int buyNowCount)
    {
        if (Singleton<AuctionSys>.Inst.MainSelectIdx == selectIdx)
        {
            return Singleton<AuctionSys>.Inst.BuyNowCount >= buyNowCount;
        }
        return true;
    }

    /// <summary>
    /// Counts 1 plus each threshold from 1 to 4 that BuyNowCount meets, giving min(BuyNowCount, 4)
    /// + 1 for non-negative counts. For example, 2 gives 3 and 7 gives 5. InitData shows it beside
    /// the launch list count.
    /// </summary>
    private byte LaunchCount()
    {
        // 增加擺賣空間
        byte paymentFee = 1;//上架
        if (Singleton<AuctionSys>.Inst.BuyNowCount >= 1)
        {
            paymentFee = (byte)(paymentFee + 1);// 第二欄
        }
        if (Singleton<AuctionSys>.Inst.BuyNowCount >= 2)
        {
            paymentFee = (byte)(paymentFee + 1);// 第三欄
        }
        if (Singleton<AuctionSys>.Inst.BuyNowCount >= 3)
        {
            paymentFee = (byte)(paymentFee + 1);// 第四欄
        }
        if (Singleton<AuctionSys>.Inst.BuyNowCount >= 4)
        {
            paymentFee = (byte)(paymentFee + 1);// 第五欄
        }

        return paymentFee;
    }

    #endregion

    /// <summary>
    /// Stops at once when LaunchLimit blocks the selected slot, so nothing below runs and no pop-up
    /// opens. Otherwise it always opens on Equip, preselects the first item with LaunchSelectIdx 0
    /// and clears the price field.
    /// </summary>
    private void OpenLaunchUI()
    {        
        if (LaunchLimit()) return;

        mNowPageKind = AuctionSys.ePageKind.Equip;
        Singleton<AuctionSys>.Inst.ItemDataList = Singleton<ItemSys>.Inst.GetAuctionLaunchResult(mNowPageKind);
        Singleton<AuctionSys>.Inst.UI.SetPopGroup(true);
        Singleton<AuctionSys>.Inst.UI.SetSecondaryPageColor<AuctionSys.ePageKind>(mNowPageKind);
        Singleton<AuctionSys>.Inst.UI.SetLaunchBtnInteractable(Singleton<AuctionSys>.Inst.ItemDataCount > 0);
        Singleton<AuctionSys>.Inst.LaunchSelectIdx = 0;
        Singleton<AuctionSys>.Inst.UI.SetPopLaunchPriceText(string.Empty);

        if (Singleton<AuctionSys>.Inst.ItemDataCount > 0)
        {
            Singleton<AuctionSys>.Inst.UI.SetPopItemEmpty(false);
            Singleton<AuctionSys>.Inst.UI.ScrollExpand(Singleton<AuctionSys>.Inst.ItemDataCount, AuctionSys.eScrollSysKind.LaunchScroll);
        }
        else
        {
            Singleton<AuctionSys>.Inst.UI.SetPopItemEmpty(true);
            Singleton<AuctionSys>.Inst.UI.ScrollExpand(No_Item_Can_Launch, AuctionSys.eScrollSysKind.LaunchScroll);
        }       
    }

    /// <summary>
    /// Checks the selection, then empty text, then parsing. uint.TryParse writes straight into
    /// LaunchPrice and leaves it 0 on failure, so "abc", "-5" or anything above uint.MaxValue gets
    /// message 28107.
    /// </summary>
    private void LaunchItem()
    {
        if(Singleton<AuctionSys>.Inst.LaunchSelectIdx < 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Description, 
            GText.Get(20171));
            return;
        }
        else if (Singleton<AuctionSys>.Inst.UI.GetPopLaunchPriceText() == string.Empty)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Description,
            GText.Get(20490));
            return;
        }
        else if(!uint.TryParse(Singleton<AuctionSys>.Inst.UI.GetPopLaunchPriceText(), out Singleton<AuctionSys>.Inst.LaunchPrice))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Description,
            GText.Get(28107));
            return;
        }
        else
        {
            // Prices below 10 are raised to 10 in both the field and LaunchPrice, so typing 3
            // lists the item at 10.
            if(Singleton<AuctionSys>.Inst.LaunchPrice < 10)
            {
                Singleton<AuctionSys>.Inst.UI.SetPopLaunchPriceText(10.ToString());
                Singleton<AuctionSys>.Inst.LaunchPrice = 10;
            }
        }
        Singleton<AuctionSys>.Inst.CheckLaunchItem();
    }

    public void CloseUI()
    {
        UGUIManager.Inst.ReturnToMainUI();
    }

    /// <summary>
    /// SendRoleCount is requested before anything else. The remove button calls
    /// AuctionSys.SendRemoveItem directly, while the launch button goes through LaunchItem's
    /// checks.
    /// </summary>
    public void InitUI()
    {

        // 上架請求政報
        Singleton<AuctionSys>.Inst.SendRoleCount();
        Singleton<AuctionSys>.Inst.MainSelectIdx = 0;
        mNowPageKind = AuctionSys.ePageKind.Equip;
        Singleton<AuctionSys>.Inst.UI.SetSecondaryPageColor<AuctionSys.ePageKind>(mNowPageKind);
        Singleton<AuctionSys>.Inst.UI.SetPageName(PAGE_NAME);
        Singleton<AuctionSys>.Inst.UI.SetTopPageKind(GUtil.ToInt<AuctionSys.eAuction>(Singleton<AuctionSys>.Inst.NowTopPageKind));
        Singleton<AuctionSys>.Inst.UI.SetUIGroup(mAuctionGroup);
        Singleton<AuctionSys>.Inst.UI.SetPlayerMoney();
        Singleton<AuctionSys>.Inst.UI.SetDown02RemoveItemBtn(Singleton<AuctionSys>.Inst.SendRemoveItem);
        Singleton<AuctionSys>.Inst.UI.SetLaunchBtn(LaunchItem);
        Singleton<AuctionSys>.Inst.UI.SetMidText02(false);
        InitData();
    }

    /// <summary>
    /// The mid scroll always has five rows, indices 0 to 4, matching the slots LaunchLimit knows.
    /// Remove is enabled only while at least one listing exists.
    /// </summary>
    public void InitData()
    {
        Singleton<AuctionSys>.Inst.UI.SetPlayerMoney();
        Singleton<AuctionSys>.Inst.UI.ScrollExpand(5, AuctionSys.eScrollSysKind.MidScroll);
        Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.MidScroll);
        Singleton<AuctionSys>.Inst.UI.SetDown02PriceText(Singleton<AuctionSys>.Inst.GetLaunchListCount(), 
        LaunchCount());
        Singleton<AuctionSys>.Inst.UI.SetDown02RemoveItemBtnInteractable(Singleton<AuctionSys>.Inst.GetLaunchListCount() > 0);
    }


    /// <summary>
    /// count is the slot index. A filled slot also shows the Share button and binds chat for its
    /// listing. An empty slot, or a listing whose item ID is missing from the item table, shows the
    /// default hint row.
    /// </summary>
    public void UpdateMainUnit(int count, ref AuctionMainUnit.sAuctionMainUnit MainUnit)
    {


        if (Singleton<AuctionSys>.Inst.GetLaunchData(count, ref mAuctionData))
        {
            // An item missing from the item table shows the empty hint instead of the row.
            if (!Singleton<GData>.Inst.TryGetItemType(mAuctionData.ItemData.ID, out mItemType))
            {
                MainUnit.HintGroup.SetActive(true);
                MainUnit.ItemIcon.Select.SetActive(false);
                MainUnit.AuctionGroup.SetActive(false);
                MainUnit.HintText.text = GText.Get(20484);
                SetNoAuctionItemBtn(ref MainUnit.Btn, count);
                return;
            }

            MainUnit.HintGroup.SetActive(false);
            MainUnit.AuctionGroup.SetActive(true);
            MainUnit.Share.gameObject.SetActive(true);
            ItemIconManager.ProcessAuction(ref MainUnit.ItemIcon, mAuctionData.ItemData, Singleton<AuctionSys>.Inst.MainSelectIdx == count);
            MainUnit.Lv.text = string.Format(GText.Get(20008), mItemType.LimitLV);
            MainUnit.Coin.sprite = UGUIManager.Inst.GetSprite("bk298");
            MainUnit.Price.text = mAuctionData.Price.ToString();
            MainUnit.Time.text = Singleton<AuctionSys>.Inst.GetRemoveTime(mAuctionData.RemoveTime);
            SetHaveAuctionItemBtn(ref MainUnit.Btn, count);
            SetItemHint(ref MainUnit.ItemIcon.Button, mAuctionData.ItemData, count);
            SetChat(ref MainUnit.Share, mAuctionData, count);

            if (Singleton<ItemSys>.Inst.CheckKindRange(mItemType.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                MainUnit.Num.gameObject.SetActive(false);
            }
            else
            {
                MainUnit.Num.gameObject.SetActive(true);
                MainUnit.Num.text = mAuctionData.ItemData.NumStack.ToString();
            }
        }
        else
        {
            MainUnit.HintGroup.SetActive(true);
            MainUnit.ItemIcon.Select.SetActive(false);
            MainUnit.AuctionGroup.SetActive(false);
            MainUnit.HintText.text = GText.Get(20484);
            SetNoAuctionItemBtn(ref MainUnit.Btn, count);

            // For slots 1 to 4 still locked (BuyNowCount below the index), the default text is
            // replaced. With BuyNowCount 1, slot 1 keeps the default while slots 2 to 4 get their
            // locked texts. Slot 0 is never replaced.
            if (count == 1)
            {
                if (Singleton<AuctionSys>.Inst.BuyNowCount < 1)
                {
                    MainUnit.HintText.text = GText.Get(20483);
                }
            }
            else if (count == 2)
            {
                if (Singleton<AuctionSys>.Inst.BuyNowCount < 2)
                {
                    MainUnit.HintText.text = GText.Get(20483);
                }
            }
            else if (count == 3)
            {
                if (Singleton<AuctionSys>.Inst.BuyNowCount < 3)
                {
                    MainUnit.HintText.text = GText.Get(210661);
                }
            }
            else if (count == 4)
            {
                if (Singleton<AuctionSys>.Inst.BuyNowCount < 4)
                {
                    MainUnit.HintText.text = GText.Get(210662);
                }
            }
        }

    }

    /// <summary>
    /// MainSelectIdx must be set before OpenLaunchUI, because LaunchLimit reads it to decide
    /// whether this slot may open.
    /// </summary>
    private void SetNoAuctionItemBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            Singleton<AuctionSys>.Inst.MainSelectIdx = Idx;
            Singleton<AuctionSys>.Inst.UI.ScrollRefreshData(AuctionSys.eScrollSysKind.MidScroll);
            OpenLaunchUI();
        }
        );
    }

    /// <summary>
    /// Selecting a filled slot only redraws the list, so RemoveItem can act on it.
    /// </summary>
    private void SetHaveAuctionItemBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            Singleton<AuctionSys>.Inst.MainSelectIdx = Idx;
            Singleton<AuctionSys>.Inst.UI.ScrollRefreshData(AuctionSys.eScrollSysKind.MidScroll);
        }
        );
    }

    /// <summary>
    /// Unlike the browse page, this also clears NotRefreshLeftScroll, so the browse page's next
    /// InitUI resets its left kind.
    /// </summary>
    private void SetItemHint(ref Button Btn, sSaveItem saveItem, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            GFunction.ItemHint(saveItem);
            Singleton<AuctionSys>.Inst.MainSelectIdx = Idx;
            Singleton<AuctionSys>.Inst.UI.ScrollRefreshData(AuctionSys.eScrollSysKind.MidScroll);
            Singleton<AuctionSys>.Inst.NotRefreshLeftScroll = false;
        }
        );
    }

    /// <summary>
    /// The handler keeps the Data passed in for this slot and sends it with the player's name.
    /// </summary>
    private void SetChat(ref Button Btn, sAuctionData Data, int Idx)
    {
        // 上架物品才有聊天
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {       
            // 發送聊天
            Singleton<ChatRoomSys>.Inst.SendAuctionChatMSG(1, 
            Singleton<ChatRoomSys>.Inst.otherManID, Data, GText.GetRealString(Singleton<GPlayerData>.Inst.Name), false);

            // 回到拍賣場 預設位置
            Singleton<AuctionSys>.Inst.NotRefreshLeftScroll = false;
            Singleton<AuctionSys>.Inst.ComeBack = false;
        }
        );
    }
}
