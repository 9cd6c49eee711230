/*
 * Fills the child widgets of an sItemIcon slot (frame, icon, name, count, badges, glow animation)
 * from one of several item sources: an ItemInfo looked up by ID, a static sItemType, a reward
 * entry, a bag ItemInfo or an auction sSaveItem. The list-style Process methods null-check every
 * widget, so a slot may omit parts. The bag-style methods (ProcessBag, ProcessBagStore,
 * ProcessWearEquip, ProcessBagCompound, ProcessBagExpand) dereference widgets directly and need
 * all of them assigned. Private helpers choose the corner badge, the stack marker and the glow
 * animation, and GetEquipBetterImage compares against the item BagSys reports as worn. The only
 * class-level state is the static mItemInfo used by the ID overload.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class ItemIconManager
{
    /// <summary>
    /// Scratch holder for the ID overload of ProcessNormal; every call overwrites it through the
    /// out argument, so it only ever reflects the most recent lookup and is not meant to be read
    /// elsewhere.
    /// </summary>
    private static ItemInfo mItemInfo;
    public static void ProcessNormal(ref sItemIcon itemUnit, ushort itemID, uint Num, bool isSelect = false)
    {
        // Builds an ItemInfo from the template ID plus the supplied count, so the displayed stack
        // text reflects Num rather than what the bag holds.
        if (!GFunction.TryGetItemInfo(itemID, Num, out mItemInfo))
        {
            // A failed lookup hides the whole slot before logging, so a stale item from earlier
            // use of this slot is not left on screen.
            ProcessClose(ref itemUnit);
            D.error("ItemInfo No Data");
            return;
        }
        // Hands off to the private ItemInfo overload, which does all widget writing; this overload
        // only adds the lookup and the close-on-failure path.
        ProcessNormal(ref itemUnit, mItemInfo, isSelect);
    }


    /// <summary>
    /// 显示空道具框，隐藏图标
    /// </summary>
    /// <param name="Item"></param>
    public static void ProcessNoItemData(ref sItemIcon Item)
    {
        // Every widget is guarded, so slots built without some parts still work. The frame is
        // shown, texts are cleared, the level-0 frame sprite is applied and the icon plus all
        // badges are hidden.
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Num != null)
        {
            Item.Num.text = string.Empty;
        }
        if (Item.StrengthenLv != null)
        {
            Item.StrengthenLv.text = string.Empty;
        }
        if (Item.ColorLv != null)
        {
            // Colour level 0 is the same frame sprite ProcessBagExpand uses for its non-item slot.
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(0);
        }
        if (Item.Icon != null)
        {
            Item.Icon.gameObject.SetActive(false);
        }
        if (Item.NewTip != null)
        {
            Item.NewTip.gameObject.SetActive(false);
        }
        if (Item.MuitlImage != null)
        {
            Item.MuitlImage.gameObject.SetActive(false);
        }
        if (Item.Compare != null)
        {
            Item.Compare.gameObject.SetActive(false);
        }
        if (Item.Wearing != null)
        {
            Item.Wearing.SetActive(false);
        }
        if (Item.Select != null)
        {
            Item.Select.SetActive(false);
        }
        if (Item.Fate != null)
        {
            Item.Fate.gameObject.SetActive(false);
        }
        if (Item.StarLv != null)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
        if (Item.EffectAnimation != null)
        {
            // Only Hide is called here, whereas SetEffectAnimation's no-effect branch calls
            // ResetState before Hide.
            Item.EffectAnimation.Hide();
        }
    }

    /// <summary>
    /// 开启没有道具框，通过icon名字加载图片
    /// </summary>
    /// <param name="Item"></param>
    /// <param name="iconName"></param>
    public static void ProcessNoItemData(ref sItemIcon Item, string iconName)
    {
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Num != null)
        {
            Item.Num.text = string.Empty;
        }
        if (Item.StrengthenLv != null)
        {
            Item.StrengthenLv.text = string.Empty;
        }
        if (Item.ColorLv != null)
        {
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(0);
        }
        if (Item.Icon != null)
        {
            // Unlike the parameterless overload, the icon stays visible and its sprite is fetched
            // by name from UGUIManager's sprite lookup, not from an item ID.
            Item.Icon.gameObject.SetActive(true);
            Item.Icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(iconName);
        }
        if (Item.NewTip != null)
        {
            Item.NewTip.gameObject.SetActive(false);
        }
        if (Item.MuitlImage != null)
        {
            Item.MuitlImage.gameObject.SetActive(false);
        }
        if (Item.Compare != null)
        {
            Item.Compare.gameObject.SetActive(false);
        }
        if (Item.Wearing != null)
        {
            Item.Wearing.SetActive(false);
        }
        if (Item.Select != null)
        {
            Item.Select.SetActive(false);
        }
        if (Item.Fate != null)
        {
            Item.Fate.gameObject.SetActive(false);
        }
        if (Item.StarLv != null)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
        if (Item.EffectAnimation != null)
        {
            Item.EffectAnimation.Hide();
        }
    }



    /// <summary>
    /// 关闭道具框
    /// </summary>
    /// <param name="Item"></param>
    public static void ProcessClose(ref sItemIcon Item)
    {
        // Only the root object is deactivated; child widgets keep their last values, so showing
        // the slot again should go through one of the Process methods to refresh them.
        if (Item.Self != null)
        {
            Item.Self.SetActive(false);
        }
    }
    /// <summary>
    /// 普通道具表现
    /// </summary>
    /// <param name="Item">显示列表</param>
    /// <param name="itemInfo">道具数据</param>
    private static void ProcessNormal(ref sItemIcon Item, ItemInfo itemInfo, bool isSelect = false)
    {
        // Runs first so the glow reflects this item whether or not the rest of the slot is shown;
        // SetEffectAnimation either starts the animation or resets and hides it.
        if (Item.EffectAnimation != null)
        {
            SetEffectAnimation(itemInfo, Item.EffectAnimation);
        }
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Name != null)
        {
            Item.Name.text = itemInfo.Name;
            // The name text is tinted with the colour for the item's ColorLv, matching the frame
            // sprite chosen from the same level further down.
            Item.Name.color = GColor.GetColorLv(itemInfo.ColorLv);
        }
        if (Item.Num != null)
        {
            //武将碎片，武将卡，武器间不显示数量
            if (Singleton<ItemSys>.Inst.CheckKindRange(itemInfo.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
                ItemSys.eItemKindRange.EquipRangeEnd_115) || itemInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.Num.text = string.Empty;
            }
            else
            {
                // StackStr comes from the ItemInfo built in the lookup, so for the ID overload it
                // carries the Num the caller passed.
                Item.Num.text = itemInfo.StackStr;
            }
            Item.Num.color = GColor.Game_Color_1;
        }
        if (Item.StrengthenLv != null)
        {
            // SetGrowLvStr receives the kind as well as GrowLv, so the formatting of the
            // strengthen label depends on the item kind.
            Item.StrengthenLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(itemInfo.Kind, itemInfo.GrowLv);
        }
        if (Item.ColorLv != null)
        {
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemInfo.ColorLv);
        }
        if (Item.Icon != null)
        {
            Item.Icon.gameObject.SetActive(true);
            Item.Icon.overrideSprite = GFunction.GetItemIcon(itemInfo.ID);
        }
        if (Item.Select != null)
        {
            // Selection is driven entirely by the caller's flag; nothing here reads selection
            // state from BagSys.
            Item.Select.SetActive(isSelect);
        }
        if (Item.NewTip != null)
        {
            // Uses the variant without the treasure-box rule, so in this path the badge appears
            // only for completable fragments or items flagged NewTip.
            SetNewImageNormal(itemInfo, ref Item.NewTip);
        }
        if (Item.MuitlImage != null)
        {
            SetMuitlImage(itemInfo.Kind, ref Item.MuitlImage);
        }
        // The star badge is always hidden in this path, regardless of the item's Rank;
        // ProcessAuction is the list-style method that shows it.
        if (Item.StarLv != null)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
        if (Item.Wearing != null)
        {
            Item.Wearing.SetActive(false);
        }
        if (Item.Compare != null)
        {
            Item.Compare.gameObject.SetActive(false);
        }
        if (Item.Fate != null)
        {
            Item.Fate.gameObject.SetActive(false);
        }
    }


    /// <summary>
    ///     显示静态道具数据
    /// </summary>
    /// <param name="Item">道具框列表</param>
    /// <param name="itemType">道具模板</param>
    /// <param name="Num">拥有值</param>
    /// <param name="select">是否选中</param>
    public static void ProcessNormal(ref sItemIcon Item, sItemType itemType, uint Num, bool select = false)
    {
        // An sItemType carries no effect data, so an ItemInfo is looked up by template ID alone
        // just to decide the glow; if that fails the animation is hidden.
        if (Item.EffectAnimation != null)
        {
            ItemInfo itemInfo = null;
            if (GFunction.TryGetItemInfo(itemType.ID, out itemInfo))
            {
                SetEffectAnimation(itemInfo, Item.EffectAnimation);
            }
            else
            {
                Item.EffectAnimation.Hide();
            }
        }
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Name != null)
        {
            // itemType.Name is a text key resolved through GText, whereas ItemInfo.Name is already
            // display text.
            Item.Name.text = GText.Get(itemType.Name);
            Item.Name.color = GColor.GetColorLv(itemType.ColorLv);
        }
        if (Item.Num != null)
        {
            //武将碎片，武将卡，武器间不显示数量
            if (Singleton<ItemSys>.Inst.CheckKindRange(itemType.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
                ItemSys.eItemKindRange.EquipRangeEnd_115)
                || itemType.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.Num.text = string.Empty;
            }
            else
            {
                // The count comes from the caller's Num, not from the bag, and is passed through
                // GetShortenerNumber for compact formatting.
                Item.Num.text = GFunction.GetShortenerNumber(Num);
            }
            Item.Num.color = GColor.Game_Color_1;
        }
        if (Item.ColorLv != null)
        {
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemType.ColorLv);
        }
        if (Item.Icon != null)
        {
            Item.Icon.gameObject.SetActive(true);
            // Warrior-kind templates take their picture from the warrior icon set; every other
            // kind uses the item icon table keyed by the same ID.
            if (itemType.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.Icon.overrideSprite = GFunction.GetWarriorIcon(itemType.ID);
            }
            else
            {
                Item.Icon.overrideSprite = GFunction.GetItemIcon(itemType.ID);
            }
        }

        if (Item.Select != null)
        {
            Item.Select.SetActive(select);
        }

        if (Item.MuitlImage != null)
        {
            SetMuitlImage(itemType.Kind, ref Item.MuitlImage);
        }

        if (Item.NewTip != null)
        {
            Item.NewTip.gameObject.SetActive(false);
        }
        if (Item.StrengthenLv != null)
        {
            // The strengthen label is hidden outright, since a static template carries no GrowLv.
            Item.StrengthenLv.gameObject.SetActive(false);
        }
        if (Item.Wearing != null)
        {
            Item.Wearing.SetActive(false);
        }
        if (Item.Compare != null)
        {
            Item.Compare.gameObject.SetActive(false);
        }
        if (Item.Fate != null)
        {
            Item.Fate.gameObject.SetActive(false);
        }
        if (Item.StarLv != null)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// 静态显示道具数据，显示客户端当前拥有数量和此静态道具数据
    /// </summary>
    /// <param name="Item">显示列表</param>
    /// <param name="itemType">需要的道具静态类型</param>
    /// <param name="NeedNum">需要的数量</param>
    public static void ProcessNeed(ref sItemIcon Item, sItemType itemType, uint NeedNum)
    {
        // Same layout as the sItemType overload of ProcessNormal except for the count, which
        // compares the bag total against a requirement.
        if (Item.EffectAnimation != null)
        {
            ItemInfo itemInfo = null;
            if (GFunction.TryGetItemInfo(itemType.ID, out itemInfo))
            {
                SetEffectAnimation(itemInfo, Item.EffectAnimation);
            }
            else
            {
                Item.EffectAnimation.Hide();
            }
        }
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Name != null)
        {
            Item.Name.text = GText.Get(itemType.Name);
            Item.Name.color = GColor.GetColorLv(itemType.ColorLv);
        }
        if (Item.Num != null)
        {
            // The owned amount is read from the bag via GetBagItemTotalNum. For example, owning 3
            // with NeedNum 5 gives "3/5" with the 3 in FontRed, while owning 5 or more uses the
            // normal colour; only the owned part is tinted.
            ushort itemNum = GFunction.GetBagItemTotalNum(itemType.ID);
            Color textColor = itemNum < NeedNum ? GColor.FontRed : GColor.Game_Color_1;
            Item.Num.text = GText.ColorText(itemNum.ToString(), textColor) + "/" + NeedNum;
        }
        if (Item.ColorLv != null)
        {
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemType.ColorLv);
        }
        if (Item.Icon != null)
        {
            Item.Icon.gameObject.SetActive(true);
            if (itemType.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.Icon.overrideSprite = GFunction.GetWarriorIcon(itemType.ID);
            }
            else
            {
                Item.Icon.overrideSprite = GFunction.GetItemIcon(itemType.ID);
            }
        }

        if (Item.Select != null)
        {
            // Requirement slots never show the selection highlight, whatever the slot had before.
            Item.Select.SetActive(false);
        }

        if (Item.MuitlImage != null)
        {
            SetMuitlImage(itemType.Kind, ref Item.MuitlImage);
        }

        if (Item.NewTip != null)
        {
            Item.NewTip.gameObject.SetActive(false);
        }
        if (Item.StrengthenLv != null)
        {
            Item.StrengthenLv.gameObject.SetActive(false);
        }
        if (Item.Wearing != null)
        {
            Item.Wearing.SetActive(false);
        }
        if (Item.Compare != null)
        {
            Item.Compare.gameObject.SetActive(false);
        }
        if (Item.Fate != null)
        {
            Item.Fate.gameObject.SetActive(false);
        }
        if (Item.StarLv != null)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 显示奖励数据
    /// </summary>
    /// <param name="Item">显示列表</param>
    /// <param name="rewardInfo">奖励</param>
    public static void ProcessReward(ref sItemIcon Item, RewardSys.sRewardInfo rewardInfo, bool select = false, bool formulaNum = false)
    {
        if (Item.EffectAnimation != null)
        {
            // Warrior rewards always hide the glow; other rewards look up an ItemInfo by reward ID
            // to decide it.
            if (rewardInfo.IsWarrior)
            {
                Item.EffectAnimation.Hide();
            }
            else
            {
                ItemInfo itemInfo = null;
                if (GFunction.TryGetItemInfo(rewardInfo.ID, out itemInfo))
                {
                    SetEffectAnimation(itemInfo, Item.EffectAnimation);
                }
                else
                {
                    Item.EffectAnimation.Hide();
                }
            }
        }
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Name != null)
        {
            Item.Name.text = rewardInfo.Name;
            Item.Name.color = GColor.GetColorLv(rewardInfo.ColorLv);
        }
        if (Item.Num != null)
        {
            //编队书
            if (rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.FormationBook_151))
            {
                // Formation books show text key 21101 formatted with a fixed 1, so rewardInfo.Num
                // is not displayed for this kind.
                Item.Num.text = string.Format(GText.Get(21101), 1);
            }
            else
            {
                //武将碎片，武将卡，武器间不显示数量
                if (Singleton<ItemSys>.Inst.CheckKindRange(rewardInfo.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
                ItemSys.eItemKindRange.EquipRangeEnd_115) || rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
                {
                    Item.Num.text = string.Empty;
                }
                else
                {
                    // The three formula value kinds are compared against the reward's Kind. Only
                    // when the caller passes formulaNum true is the amount routed through
                    // GetFormulaNumber; otherwise they fall through to the shortened number like
                    // any other reward.
                    if ((rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemValueKind.MoneyFormula_11)
                        || rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemValueKind.EXPFormula_12)
                        || rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemValueKind.SaveMilitaryMedalsFormula_17))
                        && formulaNum)
                    {
                        // The byte kind is converted back to eItemValueKind, so GetFormulaNumber
                        // is told which of the three formulas applies to rewardInfo.Num.
                        Item.Num.text = GFunction.GetFormulaNumber(EnumUtil.ToEnum<ItemSys.eItemValueKind>(rewardInfo.Kind), rewardInfo.Num);
                    }
                    else
                    {
                        Item.Num.text = GFunction.GetShortenerNumber(rewardInfo.Num);
                    }
                }
            }
            Item.Num.color = GColor.Game_Color_1;
        }
        if (Item.ColorLv != null)
        {
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(rewardInfo.ColorLv);
        }
        if (Item.Icon != null)
        {
            Item.Icon.gameObject.SetActive(true);
            if (rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.Icon.overrideSprite = GFunction.GetWarriorIcon(rewardInfo.ID);
            }
            else
            {
                Item.Icon.overrideSprite = GFunction.GetItemIcon(rewardInfo.ID);
            }
        }
        if (Item.Select != null)
        {
            Item.Select.SetActive(select);
        }

        if (Item.MuitlImage != null)
        {
            SetMuitlImage(rewardInfo.Kind, ref Item.MuitlImage);
        }

        if (Item.GetCard != null)
        {
            // The owned-card marker appears only for warrior-card rewards whose card CardSys
            // already reports as owned; every other kind clears it.
            if (rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.WarriorCard_154))
            {
                bool bHave = Singleton<CardSys>.Inst.Check_HaveCrad(rewardInfo.ID);
                Item.GetCard.gameObject.SetActive(bHave);
            }
            else
            {
                Item.GetCard.SetActive(false);
            }
        }
        if (Item.StarLv != null)
        {
            if (rewardInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.StarLv.gameObject.SetActive(true);
                // Star icon index is the warrior's Rarity plus one, e.g. Rarity 2 selects
                // rank-star icon 3. Convert.ToByte throws if the sum falls outside 0 to 255.
                Item.StarLv.overrideSprite =
                GFunction.GetRankStarIcon(Convert.ToByte(Singleton<GData>.Inst.GetWarriorData(rewardInfo.ID).Rarity + 1));
            }
            else 
            {
                Item.StarLv.gameObject.SetActive(false);
            }    
        }

        if (Item.NewTip != null)
        {
            Item.NewTip.gameObject.SetActive(false);
        }
        if (Item.StrengthenLv != null)
        {
            Item.StrengthenLv.gameObject.SetActive(false);
        }
        if (Item.Wearing != null)
        {
            Item.Wearing.SetActive(false);
        }
        if (Item.Compare != null)
        {
            Item.Compare.gameObject.SetActive(false);
        }
        if (Item.Fate != null)
        {
            Item.Fate.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 取得带数量的奖励数据
    /// </summary>
    /// <param name="dataAy"></param>
    public static RewardSys.sRewardInfo[] GetRewardData(sPrizeReward[] dataAy)
    {
        // Thin pass-through to RewardSys, so callers of this manager need not reach RewardSys
        // themselves.
        return Singleton<RewardSys>.Inst.GetRewardData(dataAy);
    }


    /// <summary>
    /// 取得奖励数据，不排序
    /// </summary>
    /// <param name="dataAy"></param>
    /// <returns></returns>
    public static RewardSys.sRewardInfo[] GetRewardDataNoSort(sPrizeReward[] dataAy)
    {
        // Same pass-through as GetRewardData but to RewardSys's unsorted variant, keeping the
        // input order.
        return Singleton<RewardSys>.Inst.GetRewardDataNoSort(dataAy);
    }

    /// <summary>
    /// 背包道具表现
    /// </summary>
    /// <param name="Item">显示实体</param>
    /// <param name="itemInfo">道具数据</param>
    /// <param name="select">是否选中</param>
    public static void ProcessBag(ref sItemIcon Item, ItemInfo itemInfo, bool select)
    {
        // No widget is null-checked here, so the slot must have every referenced part assigned.
        // The item template is fetched only to test its Kind for the star badge below.
        sItemType itemType = Singleton<GData>.Inst.GetItemType(itemInfo.ID);
        SetEffectAnimation(itemInfo, Item.EffectAnimation);
        // GetNumStack formats the count from the ItemInfo itself, so equipment and other kinds all
        // go through ItemSys's own rule rather than the blank-count rule used in list slots.
        Item.Num.text = Singleton<ItemSys>.Inst.GetNumStack(itemInfo);
        Item.Num.color = GColor.Game_Color_1;
        Item.StrengthenLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(itemInfo.Kind, itemInfo.GrowLv);
        Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemInfo.ColorLv);
        Item.Icon.overrideSprite = GFunction.GetItemIcon(itemInfo.ID);
        Item.Icon.gameObject.SetActive(true);
        Item.Select.SetActive(select);
        SetNewImage(itemInfo, ref Item.NewTip);
        SetMuitlImage(itemInfo.Kind, ref Item.MuitlImage);
        // The wearing marker follows IsUsing, and its label is always text 21148 in this view.
        Item.Wearing.SetActive(itemInfo.IsUsing);
        Item.WearText.text = GText.Get(21148);
        Item.Compare.gameObject.SetActive(false);
        Item.Fate.gameObject.SetActive(false);

        // Stars show only for weapon-to-equipment kinds with a positive Rank, e.g. Rank 3 in that
        // range shows rank-star icon 3, while Rank 0 or a non-equipment kind hides the badge.
        if (Singleton<ItemSys>.Inst.CheckKindRange(
            itemType.Kind,
            ItemSys.eItemKindRange.WeaponRangeStart_101,
            ItemSys.eItemKindRange.EquipRangeEnd_115)
            && itemInfo.Rank > 0)
        {
            Item.StarLv.gameObject.SetActive(true);
            Item.StarLv.overrideSprite = GFunction.GetRankStarIcon(itemInfo.Rank);
        }
        else
        {
            Item.StarLv.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Bag view used while multi-selecting; the highlight comes from BagSys's selection set instead
    /// of the select argument, which is not read.
    /// </summary>
    public static void ProcessBagStore(ref sItemIcon Item, ItemInfo itemInfo, bool select)
    {
        sItemType itemType = Singleton<GData>.Inst.GetItemType(itemInfo.ID);
        SetEffectAnimation(itemInfo, Item.EffectAnimation);
        Item.Num.color = GColor.Game_Color_1;
        Item.StrengthenLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(itemInfo.Kind, itemInfo.GrowLv);
        Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemInfo.ColorLv);
        Item.Icon.overrideSprite = GFunction.GetItemIcon(itemInfo.ID);
        Item.Icon.gameObject.SetActive(true);
        Item.Select.SetActive(Singleton<BagSys>.Inst.CheckMultiSelect(itemInfo));
        SetNewImage(itemInfo, ref Item.NewTip);
        SetMuitlImage(itemInfo.Kind, ref Item.MuitlImage);
        Item.Wearing.SetActive(itemInfo.IsUsing);
        Item.WearText.text = GText.Get(21148);
        Item.Compare.gameObject.SetActive(false);
        Item.Fate.gameObject.SetActive(false);
        // A selected item shows its SoldNum (blank for weapon-to-equipment kinds) instead of the
        // stack count, so the slot reflects the amount chosen for the batch action.
        if (Singleton<BagSys>.Inst.CheckMultiSelect(itemInfo))
        {
            if (Singleton<ItemSys>.Inst.CheckKindRange(itemInfo.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
                ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                Item.Num.text = string.Empty;
            }
            else
            {
                Item.Num.text = itemInfo.SoldNum.ToString();
            }
        }
        else
        {
            Item.Num.text = Singleton<ItemSys>.Inst.GetNumStack(itemInfo);
        }

        if (Singleton<ItemSys>.Inst.CheckKindRange(
            itemType.Kind,
            ItemSys.eItemKindRange.WeaponRangeStart_101,
            ItemSys.eItemKindRange.EquipRangeEnd_115)
            && itemInfo.Rank > 0)
        {
            Item.StarLv.gameObject.SetActive(true);
            Item.StarLv.overrideSprite = GFunction.GetRankStarIcon(itemInfo.Rank);
        }
        else
        {
            Item.StarLv.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Equipment picker for a warrior. Items not in use get a comparison arrow and a level-lock
    /// marker; the item in use gets the wearing label.
    /// </summary>
    public static void ProcessWearEquip(ref sItemIcon Item, ItemInfo itemInfo, bool select)
    {
        SetEffectAnimation(itemInfo, Item.EffectAnimation);
        Item.Num.text = Singleton<ItemSys>.Inst.GetNumStack(itemInfo);
        Item.Num.color = GColor.Game_Color_1;
        Item.StrengthenLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(itemInfo.Kind, itemInfo.GrowLv);
        Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemInfo.ColorLv);
        Item.Icon.overrideSprite = GFunction.GetItemIcon(itemInfo.ID);
        Item.Icon.gameObject.SetActive(true);
        Item.Select.SetActive(select);
        SetNewImage(itemInfo, ref Item.NewTip);
        SetMuitlImage(itemInfo.Kind, ref Item.MuitlImage);
        // Compare is first shown for every unused item; GetEquipBetterImage may hide it again when
        // battle points are equal. Fate follows BagSys's check on the item ID.
        Item.Compare.gameObject.SetActive(!itemInfo.IsUsing);
        Item.Fate.gameObject.SetActive(Singleton<BagSys>.Inst.CheckFate(itemInfo.ID));
        if (!itemInfo.IsUsing)
        {
            // Must run after Compare was activated above, because it only recolours, rotates or
            // hides the arrow and never reactivates it.
            GetEquipBetterImage(itemInfo.BattlePoint, ref Item.Compare);
            // Reuses the Wearing marker as a level lock: it shows text 21535 when the item's
            // LimitLv exceeds the current warrior's level, e.g. LimitLv 40 against level 35 shows
            // it.
            bool bWearing = itemInfo.LimitLv > Singleton<BagSys>.Inst.GetNowWarriorLv();
            Item.Wearing.SetActive(bWearing);
            if (bWearing)
            {
                Item.WearText.text = GText.Get(21535);
            }
        }
        else
        {
            // In-use branch: the marker is on and labelled with text 21148, the same label the
            // other bag views use.
            Item.Wearing.SetActive(itemInfo.IsUsing);
            Item.WearText.text = GText.Get(21148);
        }
        // Any non-zero Rank shows the rank-star icon for that rank, without the equipment-kind
        // test ProcessBag applies.
        if (itemInfo.Rank == 0)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
        else
        {
            Item.StarLv.gameObject.SetActive(true);
            Item.StarLv.overrideSprite = GFunction.GetRankStarIcon(itemInfo.Rank);
        }
    }


    /// <summary>
    /// 背包合成界面
    /// </summary>
    /// <param name="Item"></param>
    /// <param name="itemInfo"></param>
    /// <param name="select"></param>
    public static void ProcessBagCompound(ref sItemIcon Item, ItemInfo itemInfo, bool select)
    {
        // Same widget writes as ProcessBag, except the star badge depends only on Rank and no item
        // template is fetched.
        SetEffectAnimation(itemInfo, Item.EffectAnimation);
        Item.Num.text = Singleton<ItemSys>.Inst.GetNumStack(itemInfo);
        Item.Num.color = GColor.Game_Color_1;
        Item.StrengthenLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(itemInfo.Kind, itemInfo.GrowLv);
        Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemInfo.ColorLv);
        Item.Icon.overrideSprite = GFunction.GetItemIcon(itemInfo.ID);
        Item.Icon.gameObject.SetActive(true);
        Item.Select.SetActive(select);
        SetNewImage(itemInfo, ref Item.NewTip);
        SetMuitlImage(itemInfo.Kind, ref Item.MuitlImage);
        Item.Wearing.SetActive(itemInfo.IsUsing);
        Item.WearText.text = GText.Get(21148);
        Item.Compare.gameObject.SetActive(false);
        Item.Fate.gameObject.SetActive(false);
        if (itemInfo.Rank == 0)
        {
            Item.StarLv.gameObject.SetActive(false);
        }
        else
        {
            Item.StarLv.gameObject.SetActive(true);
            Item.StarLv.overrideSprite = GFunction.GetRankStarIcon(itemInfo.Rank);
        }
    }

    /// <summary>
    /// 背包扩容
    /// </summary>
    /// <param name="Item"></param>
    public static void ProcessBagExpand(ref sItemIcon Item)
    {
        // Fills the extra slot with a fixed sprite on a level-0 frame and hides every badge; Self
        // and EffectAnimation are not touched.
        Item.Num.text = string.Empty;
        Item.StrengthenLv.text = string.Empty;
        Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(0);
        // The sprite is taken by name from UGUIManager rather than from an item ID, as in the
        // named ProcessNoItemData overload.
        Item.Icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
        Item.Icon.gameObject.SetActive(true);
        Item.NewTip.gameObject.SetActive(false);
        Item.MuitlImage.gameObject.SetActive(false);
        Item.Compare.gameObject.SetActive(false);
        Item.Wearing.SetActive(false);
        Item.Select.SetActive(false);
        Item.StarLv.gameObject.SetActive(false);
        Item.Fate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Auction entries arrive as sSaveItem; conversion to ItemInfo lets the display reuse the same
    /// ItemInfo-based helpers.
    /// </summary>
    public static void ProcessAuction(ref sItemIcon Item, sSaveItem saveItem, bool isSelect = false)
    {
        ItemInfo itemInfo = null;
        // When conversion fails the method returns without hiding or clearing anything, so the
        // slot keeps whatever it showed before.
        if (!GFunction.TryGetItemInfo(saveItem, out itemInfo))
        {
            return;
        }
        if (Item.EffectAnimation != null)
        {
            SetEffectAnimation(itemInfo, Item.EffectAnimation);
        }
        if (Item.Self != null)
        {
            Item.Self.SetActive(true);
        }
        if (Item.Name != null)
        {
            Item.Name.text = itemInfo.Name;
            Item.Name.color = GColor.GetColorLv(itemInfo.ColorLv);
        }
        if (Item.Num != null)
        {
            //武将碎片，武将卡，武器间不显示数量
            if (Singleton<ItemSys>.Inst.CheckKindRange(itemInfo.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
                ItemSys.eItemKindRange.EquipRangeEnd_115) || itemInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Item.Num.text = string.Empty;
            }
            else
            {
                Item.Num.text = itemInfo.StackStr;
            }
            Item.Num.color = GColor.Game_Color_1;
        }
        if (Item.ColorLv != null)
        {
            Item.ColorLv.overrideSprite = GFunction.GetColorLvIcon(itemInfo.ColorLv);
        }
        if (Item.Icon != null)
        {
            Item.Icon.gameObject.SetActive(true);
            Item.Icon.overrideSprite = GFunction.GetItemIcon(itemInfo.ID);
        }
        if (Item.Select != null)
        {
            Item.Select.SetActive(isSelect);
        }
        if (Item.NewTip != null)
        {
            SetNewImageNormal(itemInfo, ref Item.NewTip);
        }
        if (Item.MuitlImage != null)
        {
            SetMuitlImage(itemInfo.Kind, ref Item.MuitlImage);
        }
        if (Item.StarLv != null)
        {
            // Unlike the private ProcessNormal, auction slots show rank stars, hidden only for
            // Rank 0.
            if (itemInfo.Rank == 0)
            {
                Item.StarLv.gameObject.SetActive(false);
            }
            else
            {
                Item.StarLv.gameObject.SetActive(true);
                Item.StarLv.overrideSprite = GFunction.GetRankStarIcon(itemInfo.Rank);
            }
        }
    }


    /// <summary>
    /// 多件道具图片处理
    /// </summary>
    /// <param name="Kind"></param>
    /// <param name="muitlImage"></param>
    public static void SetMuitlImage(byte Kind, ref Image muitlImage)
    {
        // Only fragments and warrior cards get the stacked-item marker, each with its own sprite
        // and size (35x35 and 32x32). The size is rewritten on each call because the same Image is
        // shared between both looks.
        if (Kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116))
        {
            muitlImage.gameObject.SetActive(true);
            muitlImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk200");
            muitlImage.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 35);
        }
        else if (Kind == GUtil.ToByte(ItemSys.eItemKind.WarriorCard_154))
        {
            muitlImage.gameObject.SetActive(true);
            muitlImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk198");
            muitlImage.GetComponent<RectTransform>().sizeDelta = new Vector2(32, 32);
        }
        else
        {
            muitlImage.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 设置星级
    /// </summary>
    /// <param name="info"></param>
    /// <param name="starLv"></param>
    public static void SetStarLv(ItemInfo info, ref Image starLv)
    {
        // Looks the template up by the item's ID; a missing template simply hides the star badge.
        sItemType itemType = new sItemType();
        if (!Singleton<GData>.Inst.TryGetItemType(info.ID, out itemType))
        {
            starLv.gameObject.SetActive(false);
            return;
        }
        // Only fragments whose first BaseValueAy entry has Kind 1 qualify; that entry's UpBound is
        // then used as a warrior ID. The array must have at least one entry for this check.
        if (itemType.Kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116) &&
            itemType.BaseValueAy[0].Kind == 1)
        {
            starLv.gameObject.SetActive(true);
            // Same rarity-plus-one mapping as ProcessReward, e.g. Rarity 4 selects rank-star icon
            // 5.
            starLv.overrideSprite = GFunction.GetRankStarIcon(
                Convert.ToByte
                (Singleton<GData>.Inst.GetWarriorData(itemType.BaseValueAy[0].UpBound).Rarity + 1));
        }
        else
        {
            starLv.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Shared glow routine; effectAnimation is dereferenced without a check, so callers either
    /// guard it or must supply one.
    /// </summary>
    public static void SetEffectAnimation(ItemInfo itemInfo, ImageAnimation effectAnimation)
    {
        Color color = new Color();
        // GetItemEffect both decides whether the item glows and supplies the tint through the out
        // colour.
        if (GFunction.GetItemEffect(itemInfo, out color))
        {
            effectAnimation.Display();
            // The sprite list and a DelayTime of 2 are set before StartPlay, then the tint from
            // GetItemEffect is applied last.
            effectAnimation.SetSpriteList(GConst.ITEM_ANIMATION);
            effectAnimation.DelayTime = 2;
            effectAnimation.StartPlay();
            effectAnimation.SetImageColor(color);
        }
        else
        {
            // State is reset before hiding, so a slot reused for a plain item does not keep the
            // previous item's running animation.
            effectAnimation.ResetState();
            effectAnimation.Hide();
        }
    }

    /// <summary>
    /// 设置装备对比图标
    /// </summary>
    /// <param name="battlepoint"></param>
    /// <param name="Compare"></param>
    private static void GetEquipBetterImage(int battlepoint, ref Image Compare)
    {
        //颜色，旋转角度
        Color color_Down = GColor.Game_Color_62;
        // The arrow is tinted and rotated rather than swapped: rotation 0 with Game_Color_62, or
        // 180 degrees with Game_Color_32.
        Color color_Up = GColor.Game_Color_32;
        float rotation_Down = 0;
        int rotation_Up = 180;
        float curRotation = 0;
        //当前没有穿戴的装备时返回
        if (Singleton<BagSys>.Inst.NowWearEquipRealIdx == 65535)
        {
            // This early exit still leaves the arrow visible with the Game_Color_62 tint at
            // rotation 0.
            Compare.color = color_Down;
            TransformUtil.SetLocalRotationZ(Compare.gameObject.transform, rotation_Down);
            return;
        }
        // Reads the battle point of the item BagSys reports as worn, to compare with the candidate
        // passed in.
        ItemInfo itemInfo = GFunction.GetBagItemInfoData(Singleton<BagSys>.Inst.NowWearEquipRealIdx);
        int curBattlepoint = itemInfo.BattlePoint;
        // Equal battle points hide the arrow entirely, overriding the activation done by
        // ProcessWearEquip.
        if (battlepoint == curBattlepoint)
        {
            Compare.gameObject.SetActive(false);
            return;
        }
        else
        {
            // A higher candidate keeps Game_Color_62 at 0 degrees; a lower one switches to
            // Game_Color_32 at 180. E.g. candidate 1200 against worn 1000 gives the 0-degree
            // arrow, 800 gives the flipped one.
            color_Down = battlepoint > curBattlepoint ? color_Down : color_Up;
            curRotation = battlepoint > curBattlepoint ? rotation_Down : rotation_Up;
        }
        Compare.color = color_Down;
        TransformUtil.SetLocalRotationZ(Compare.gameObject.transform, curRotation);
    }
    /// <summary>
    /// 判断显示符号
    /// </summary>
    /// <param name="info"></param>
    /// <param name="newImage"></param>
    private static void SetNewImage(ItemInfo info, ref Image newImage)
    {
        // A fragment qualifies when the bag total divided by MosaicNum is at least 1; for a
        // positive MosaicNum that means holding at least MosaicNum pieces, e.g. 30 of 30 qualifies
        // and 29 does not. Treasure boxes qualify unconditionally, and this badge takes priority
        // over the NewTip one.
        if ((Singleton<ItemSys>.Inst.CheckIsFragment(info.Kind) &&
            (GFunction.GetBagItemTotalNum(info.ID) / info.MosaicNum >= 1)) ||
            info.Kind == GUtil.ToInt(ItemSys.eItemKind.TreasureBox_194))
        {
            newImage.gameObject.SetActive(true);
            // Each badge look resets sprite, size and anchored position, because the one Image is
            // shared between both looks and must not inherit the other's layout.
            newImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk133");
            newImage.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
            newImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 30);
        }
        else if (info.NewTip)
        {
            // Second look, used when the item carries the NewTip flag and the first condition did
            // not match.
            newImage.gameObject.SetActive(true);
            newImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk197");
            newImage.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 20);
            newImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-20, 35);
        }
        else
        {
            newImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as SetNewImage without the treasure-box case; the list-style displays (private
    /// ProcessNormal, ProcessAuction) use this one.
    /// </summary>
    private static void SetNewImageNormal(ItemInfo info, ref Image newImage)
    {
        if ((Singleton<ItemSys>.Inst.CheckIsFragment(info.Kind) &&
            (GFunction.GetBagItemTotalNum(info.ID) / info.MosaicNum >= 1)))
        {
            newImage.gameObject.SetActive(true);
            newImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk133");
            newImage.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
            newImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 30);
        }
        else if (info.NewTip)
        {
            newImage.gameObject.SetActive(true);
            newImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk197");
            newImage.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 20);
            newImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-20, 35);
        }
        else
        {
            newImage.gameObject.SetActive(false);
        }
    }

}
