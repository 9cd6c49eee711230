/*
 * Drives the pet rank-up and evolution screen, where a pet is picked from a scrolling list and its
 * current and next state are compared side by side. OnLoadComplete wires every panel's buttons
 * once. OnShow(int[]) then picks the mode from the first page argument and InitShow fills the
 * list, the title bar, the model pair and the one right-hand panel that fits the mode. The nested
 * panels keep no link to their owner: they reach it through Singleton<PetSys>.Inst.PetReinforceUI
 * and read the shared UIShowKind and SelectedPetInfoIdx. A confirm button sends a packet and
 * stores the appearance for the success popup; closing that popup calls RefreshShow to rebuild the
 * screen.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each nested panel class is serialized, so its references are set in the inspector and it is
/// driven only through the Init and Show calls below.
/// </summary>
public class UI150_PetReinforce : BaseUGUI
{
    /// <summary>
    /// 界面类型 用于初始化具体显示
    /// </summary>
    public enum eUIShowKind : int
    {
        RankUp = 1,
        Evolution = 2,
    }

    /// <summary>
    /// Resource name under which this screen's prefab is looked up.
    /// </summary>
    public override string ResName { get { return "UI150"; } }


    /// <summary>
    /// Title bar: title text, close and back buttons, hint button and the two currency readouts.
    /// </summary>
    [SerializeField]
    private sTop mTop;
    [Serializable]
    public class sTop
    {
        [SerializeField]
        private Text mTxtTitle;
        [SerializeField]
        private Button mBtnClose;
        [SerializeField]
        private Button mBtnGoBack;
        [SerializeField]
        private Button mBtnShowHint;
        [SerializeField]
        private GameObject mObjShowHint;

        [SerializeField]
        private Text mTxtMoney;
        [SerializeField]
        private Text mTxtGold;

        /// <summary>
        /// Called once from Init. RemoveAllListeners before each AddListener means a second call
        /// replaces the handlers rather than stacking duplicates.
        /// </summary>
        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(delegate { MonoSingleton<UGUIManager>.Inst.ReturnToMainUI(); });

            mBtnGoBack.onClick.RemoveAllListeners();
            mBtnGoBack.onClick.AddListener(delegate { MonoSingleton<UGUIManager>.Inst.LastPage(); });

            mBtnShowHint.onClick.RemoveAllListeners();
            mBtnShowHint.onClick.AddListener(OnShowHint);

            UpdateMoney();
        }


        /// <summary>
        /// Picks the title text by mode; for any other mode the title and hint toggle keep whatever
        /// they last showed.
        /// </summary>
        public void Show()
        {
            switch (Singleton<PetSys>.Inst.PetReinforceUI.UIShowKind)
            {
                case eUIShowKind.RankUp:
                    mObjShowHint.SetActive(true);
                    mTxtTitle.text = GText.Get((int)eTextID.ePetReinforce_01);
                    break;
                case eUIShowKind.Evolution:
                    mObjShowHint.SetActive(true);
                    mTxtTitle.text = GText.Get((int)eTextID.ePetReinforce_03);
                    break;
            }
        }

        /// <summary>
        /// Called from Init and from the owner's Update every frame, so both currency texts follow
        /// the player's balance without event hooks.
        /// </summary>
        public void UpdateMoney()
        {
            mTxtMoney.text = Singleton<GPlayerData>.Inst.Money.ToString();
            mTxtGold.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
        }

        public void OnShowHint()
        {
            Singleton<PetSys>.Inst.PetReinforceUI.ShowHint();
        }
    }

    /// <summary>
    /// Left side: the selected pet now (mPetOrg) and after the operation (mPetNext).
    /// </summary>
    [SerializeField]
    private sLeft mLeft;
    [Serializable]
    public class sLeft
    {
        /// <summary>
        /// References for one pet slot: model anchor, name, star-rank image and growth-level text.
        /// </summary>
        [Serializable]
        public struct sShowPet
        {
            public GameObject mPetModel;
            public Text mPetName;
            public Image mPetStarRank;
            public Text mPetGrowLv;
        }

        [SerializeField]
        private sShowPet mPetOrg;

        [SerializeField]
        private sShowPet mPetNext;

        /// <summary>
        /// Fills both pet slots from the pet at SelectedPetInfoIdx. An Id of 0 means there is no
        /// pet, so every field is blanked and the models are hidden.
        /// </summary>
        public void Show()
        {
            eUIShowKind tKind = Singleton<PetSys>.Inst.PetReinforceUI.UIShowKind;

            PetInfo info = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (info.Id == 0)
            {
                mPetOrg.mPetGrowLv.text = string.Empty;
                mPetOrg.mPetName.text = string.Empty;
                mPetOrg.mPetStarRank.gameObject.SetActive(false);
                mPetOrg.mPetModel.gameObject.SetActive(false);

                mPetNext.mPetGrowLv.text = string.Empty;
                mPetNext.mPetName.text = string.Empty;
                mPetNext.mPetStarRank.gameObject.SetActive(false);
                mPetNext.mPetModel.gameObject.SetActive(false);
                return;
            }

            // Turns the model anchors back on, since the empty-pet branch or a popup may have
            // hidden them.
            ShowPetModel(true);

            // PetType 0 sets the model anchors at y = -280; every other type sets them at y =
            // -140. x and z are the same for both.
            if (info.PetType == 0)
            {
                mPetOrg.mPetModel.transform.localPosition = new Vector3(-315.0f, -280.0f, -1000.0f);
                mPetNext.mPetModel.transform.localPosition = new Vector3(-315.0f, -280.0f, -1000.0f);
            }
            else
            {
                mPetOrg.mPetModel.transform.localPosition = new Vector3(-315.0f, -140.0f, -1000.0f);
                mPetNext.mPetModel.transform.localPosition = new Vector3(-315.0f, -140.0f, -1000.0f);
            }
            // Loads the current appearance on its own coroutine into render slot RankUp_PetOrg, so
            // the text fields below are filled before the model arrives.
            CoroutineMgr.StartCoroutineEx(Singleton<PetSys>.Inst.LoadUIPetModel(info.AppearanceData, (int)eUIShowRtType.RankUp_PetOrg, mPetOrg.mPetModel.transform));

            // Growth level shows as "+3" for GrowLv 3 and as empty text for 0.
            if (info.GrowLv > 0)
            {
                mPetOrg.mPetGrowLv.text = "+" + info.GrowLv;
            }
            else
            {
                mPetOrg.mPetGrowLv.text = string.Empty;
            }

            if (info.StarRank > 0)
            {
                mPetOrg.mPetStarRank.gameObject.SetActive(true);
                mPetOrg.mPetStarRank.overrideSprite = GFunction.GetRankStarIcon(info.StarRank);
            }
            else
            {
                mPetOrg.mPetStarRank.gameObject.SetActive(false);
            }

            // Name is the evolution title followed by the base name, coloured by ColorLv.
            mPetOrg.mPetName.text = info.GetEvoTitle() + info.Name;
            mPetOrg.mPetName.color = GColor.GetColorLv(info.ColorLv);
            // The next slot depends on the mode: rank-up keeps the same model and growth and
            // raises the star rank by one, while evolution loads the next evolution's model and
            // title and hides star and growth.
            switch (tKind)
            {
                case eUIShowKind.RankUp:
                    CoroutineMgr.StartCoroutineEx(Singleton<PetSys>.Inst.LoadUIPetModel(info.AppearanceData, (int)eUIShowRtType.RankUp_PetNext, mPetNext.mPetModel.transform));

                    if (info.GrowLv > 0)
                    {
                        mPetNext.mPetGrowLv.text = "+" + info.GrowLv;
                    }
                    else
                    {
                        mPetNext.mPetGrowLv.text = string.Empty;
                    }
                    mPetNext.mPetStarRank.gameObject.SetActive(true);
                    // The byte cast wraps, so StarRank 255 would ask for icon 0.
                    mPetNext.mPetStarRank.overrideSprite = GFunction.GetRankStarIcon((byte)(info.StarRank + 1));
                    mPetNext.mPetName.text = info.GetEvoTitle() + info.Name;
                    mPetNext.mPetName.color = GColor.GetColorLv(info.ColorLv);
                    break;
                case eUIShowKind.Evolution:
                    // GetPetModel(Evolution + 1) supplies the next evolution's appearance, so the
                    // preview already shows the evolved model.
                    CoroutineMgr.StartCoroutineEx(Singleton<PetSys>.Inst.LoadUIPetModel(info.GetPetModel(info.Evolution + 1), (int)eUIShowRtType.RankUp_PetNext, mPetNext.mPetModel.transform));

                    mPetNext.mPetGrowLv.text = string.Empty;
                    mPetNext.mPetStarRank.gameObject.SetActive(false);
                    mPetNext.mPetName.text = info.GetEvoTitle(info.Evolution + 1) + info.Name;
                    mPetNext.mPetName.color = GColor.GetColorLv(info.ColorLv);
                    break;
            }

        }

        /// <summary>
        /// Shown and hidden as a pair. Popups hide them on open and show them again on close.
        /// </summary>
        public void ShowPetModel(bool show = true)
        {
            mPetOrg.mPetModel.SetActive(show);
            mPetNext.mPetModel.SetActive(show);
        }
    }

    /// <summary>
    /// Right-hand panel used only in RankUp mode.
    /// </summary>
    [SerializeField]
    private sRightRankUp mRightRankUp;

    /// <summary>
    /// One attribute row: root object, name text and value text.
    /// </summary>
    [Serializable]
    public struct sAttr
    {
        public GameObject mSelf;
        public Text mAttrName;
        public Text mAttrValue;
    }

    /// <summary>
    /// Shows the current and next added attributes of the selected pet, the cost of the next star
    /// rank and the rank-up button.
    /// </summary>
    [Serializable]
    public class sRightRankUp
    {
        [SerializeField]
        private GameObject mSelf;

        /// <summary>
        /// Both arrays are indexed 0 to 2 by the loops below, so each needs at least three entries.
        /// </summary>
        [SerializeField]
        private sAttr[] mOrgAttr;

        [SerializeField]
        private sAttr[] mNextAttr;

        [SerializeField]
        private sItemIcon mCostItem;
        [SerializeField]
        private Text mTxtCostItem;
        [SerializeField]
        private Text mTxtCostMoney;

        [SerializeField]
        private Button mBtnRankUp;

        [SerializeField]
        private GameObject mGroupTop;
        [SerializeField]
        private Text mTxtNoPet;

        /// <summary>
        /// Hides itself outside RankUp mode, so the screen only has to call Show on both right
        /// panels.
        /// </summary>
        public void Show()
        {
            if (Singleton<PetSys>.Inst.PetReinforceUI.UIShowKind != eUIShowKind.RankUp)
            {
                mSelf.SetActive(false);
                return;
            }
            PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);

            // With no pet selected, costData keeps this default and the cost widgets below are
            // filled from it.
            sPetReinforce costData = new sPetReinforce(true);
            // Id 0 swaps the attribute group for the no-pet text.
            if (petInfo.Id == 0)
            {
                mGroupTop.SetActive(false);
                mTxtNoPet.gameObject.SetActive(true);
            }
            else
            {
                mGroupTop.SetActive(true);
                mTxtNoPet.gameObject.SetActive(false);

                // The first lookup is for the current star rank. A second lookup below, for
                // StarRank + 1, overwrites costData, so the cost shown and checked is the one for
                // the next rank.
                byte reinforceId = 0;
                reinforceId = Singleton<PetSys>.Inst.GetRankReinforceId(petInfo.StarRank, petInfo.Evolution);
                Singleton<GData>.Inst.TryGetPetReinforceById(reinforceId, out costData);

                // Three added-attribute slots. A kind of 0 means the slot is empty and its row is
                // hidden.
                for (byte i = 0; i < 3; ++i)
                {
                    byte attrKind = petInfo.GetAddAttrKind(i);
                    if (attrKind == 0)
                    {
                        mOrgAttr[i].mSelf.gameObject.SetActive(false);
                    }
                    else
                    {
                        mOrgAttr[i].mSelf.gameObject.SetActive(true);
                        mOrgAttr[i].mAttrName.text = GFunction.ItemEffect(attrKind);

                        // Shown value is floor(base × rate). For example, base 120 at rate 1.5
                        // shows 180, and base 125 at rate 1.5 gives 187.5, shown as 187.
                        float reinforceRate = Singleton<PetSys>.Inst.GetAddAttrReinforceRate(petInfo.StarRank, petInfo.Evolution, petInfo.ColorLv);
                        ushort orgAttrValue = petInfo.GetOrgAddAttrValue(i);
                        mOrgAttr[i].mAttrValue.text = GFunction.GetItemEffectValueStr(attrKind, (int)Math.Floor(orgAttrValue * reinforceRate));
                    }
                }

                reinforceId = Singleton<PetSys>.Inst.GetRankReinforceId((byte)(petInfo.StarRank + 1), petInfo.Evolution);
                Singleton<GData>.Inst.TryGetPetReinforceById(reinforceId, out costData);

                // Same three slots again, valued at the rate for StarRank + 1 with evolution and
                // colour level unchanged.
                for (byte i = 0; i < 3; ++i)
                {
                    byte attrKind = petInfo.GetAddAttrKind(i);
                    if (attrKind == 0)
                    {
                        mNextAttr[i].mSelf.gameObject.SetActive(false);
                    }
                    else
                    {
                        mNextAttr[i].mSelf.gameObject.SetActive(true);
                        mNextAttr[i].mAttrName.text = GFunction.ItemEffect(attrKind);

                        float reinforceRate = Singleton<PetSys>.Inst.GetAddAttrReinforceRate((byte)(petInfo.StarRank + 1), petInfo.Evolution, petInfo.ColorLv);
                        ushort orgAttrValue = petInfo.GetOrgAddAttrValue(i);
                        mNextAttr[i].mAttrValue.text = GFunction.GetItemEffectValueStr(attrKind, (int)Math.Floor(orgAttrValue * reinforceRate));
                    }
                }

            }

            // An item type ID of 0 means the table has no such item; the icon then shows a
            // placeholder and cannot be clicked.
            sItemType itemType = Singleton<GData>.Inst.GetItemType(costData.mNeedItemId);
            if (itemType.ID == 0)
            {
                ItemIconManager.ProcessNoItemData(ref mCostItem, "Item_01557");
                mCostItem.Button.interactable = false;
            }
            else
            {
                ItemIconManager.ProcessNeed(ref mCostItem, itemType, costData.mNeedItemNum);
                mCostItem.Button.interactable = true;

                // The lambda captures the local costData, so a click hints the item from the last
                // lookup in this Show call.
                mCostItem.Button.onClick.RemoveAllListeners();
                mCostItem.Button.onClick.AddListener(
                    () =>
                    {
                        GFunction.ItemHint(costData.mNeedItemId);
                    }
                    );
            }


            mTxtCostItem.text = string.Format(GText.Get((int)eTextID.eItemIconManager_3), costData.mNeedItemNum.ToString());
            mTxtCostMoney.text = costData.mNeedMoney.ToString();

            // The button is enabled only when a pet exists, the bag holds at least mNeedItemNum of
            // the item and Money covers mNeedMoney; otherwise it gets the "but04" sprite and is
            // not interactable.
            if (petInfo.Id == 0 ||
                GFunction.GetBagItemTotalNum(costData.mNeedItemId) < costData.mNeedItemNum ||
                Singleton<GPlayerData>.Inst.Money < costData.mNeedMoney)
            {
                mBtnRankUp.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                mBtnRankUp.interactable = false;
            }
            else
            {
                mBtnRankUp.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                mBtnRankUp.interactable = true;
            }


            mSelf.SetActive(true);
        }

        /// <summary>
        /// Called once from the owner's Init; the handler rereads the selection on each click.
        /// </summary>
        public void Init()
        {
            mBtnRankUp.onClick.RemoveAllListeners();
            mBtnRankUp.onClick.AddListener(OnRankUp);
        }


        /// <summary>
        /// Builds a rank-up request for the selected pet and sends it, then stores the current
        /// appearance for the success popup.
        /// </summary>
        void OnRankUp()
        {
            PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);

            // Reinforce id for the next star rank, the same key Show used for the cost it
            // displayed.
            byte reinforceId = Singleton<PetSys>.Inst.GetRankReinforceId((byte)(petInfo.StarRank + 1), petInfo.Evolution);

            // The pushes set the packet layout: kind byte, the pet's RealIdx word, then the
            // reinforce id word. They must come before SendMsg.
            TPacket.PushByte((sbyte)PetOp.ReinforceType.RankUp);
            TPacket.PushWord(petInfo.RealIdx);
            TPacket.PushWord((Int16)reinforceId);

            // Rank-up and evolution both send MsgType.PetRankUp; the kind byte pushed first tells
            // them apart.
            GSocket.SendMsg((int)MsgKind.UI, (int)MsgType.PetRankUp, true);

            Singleton<PetSys>.Inst.PetReinforceUI.SetSussesEffectShowData(petInfo.AppearanceData);
        }
    }

    /// <summary>
    /// Right-hand panel used only in Evolution mode.
    /// </summary>
    [SerializeField]
    private sRightEvolution mRightEvolution;
    [Serializable]
    public class sRightEvolution
    {
        [SerializeField]
        private GameObject mSelf;

        [SerializeField]
        private sAttr[] mOrgAttr;

        /// <summary>
        /// One "+N" text per base-attribute row, filled from the difference worked out in Show.
        /// </summary>
        [SerializeField]
        private Text[] mTxtAddAttr;
        [SerializeField]
        private GameObject mAddAttr;

        [SerializeField]
        private GameObject mAddSkillSlot;
        [SerializeField]
        private Image mSkillIcon;
        [SerializeField]
        private Image mSkillColor;
        [SerializeField]
        private Button mBtnSkillInfo;

        /// <summary>
        /// Slot 0 shows the reinforce item and slot 1 shows the pet's egg cost.
        /// </summary>
        [SerializeField]
        private sItemIcon[] mCostItem;

        [SerializeField]
        private Button mBtnEvolute;

        [SerializeField]
        private GameObject mGroupTop;
        [SerializeField]
        private Text mTxtNoPet;

        [SerializeField]
        private Text mTxtCostMoney;

        /// <summary>
        /// Called once from the owner's Init; both handlers work on whatever pet is selected when
        /// clicked.
        /// </summary>
        public void Init()
        {
            mBtnSkillInfo.onClick.RemoveAllListeners();
            mBtnSkillInfo.onClick.AddListener(OnSkillInfo);

            mBtnEvolute.onClick.RemoveAllListeners();
            mBtnEvolute.onClick.AddListener(OnEvolution);
        }

        /// <summary>
        /// Hides itself outside Evolution mode; otherwise fills base attributes, gains, costs and
        /// the next evolution's skill.
        /// </summary>
        public void Show()
        {
            if (Singleton<PetSys>.Inst.PetReinforceUI.UIShowKind != eUIShowKind.Evolution)
            {
                mSelf.SetActive(false);
                return;
            }
            PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            // Target evolution is the current one plus one; its reinforce entry supplies the item,
            // egg and money costs.
            byte reinforceTargetEvo = (byte)(petInfo.Evolution + 1);

            byte reinforceId = Singleton<PetSys>.Inst.GetEvoReinforceId((byte)(petInfo.Evolution + 1));
            sPetReinforce costData;
            Singleton<GData>.Inst.TryGetPetReinforceById(reinforceId, out costData);

            //下一进化数值
            byte nextReinforceId = Singleton<PetSys>.Inst.GetEvoReinforceId((byte)(reinforceTargetEvo));
            // Item, egg and money checks below read from this entry, while the money text at the
            // end reads from costData.
            sPetReinforce nextReinforceData;
            Singleton<GData>.Inst.TryGetPetReinforceById(nextReinforceId, out nextReinforceData);

            if (petInfo.Id == 0)
            {
                mGroupTop.SetActive(false);
                mTxtNoPet.gameObject.SetActive(true);
            }
            else
            {
                mGroupTop.SetActive(true);
                mTxtNoPet.gameObject.SetActive(false);

                // The added-attribute block appears only when ColorLv is 2 or more.
                if (petInfo.ColorLv < 2)
                {
                    mAddAttr.SetActive(false);
                }
                else
                {
                    mAddAttr.SetActive(true);
                }

                // The new-skill slot appears only when the target evolution is 2.
                if (reinforceTargetEvo == 2)
                {
                    mAddSkillSlot.SetActive(true);
                }
                else
                {
                    mAddSkillSlot.SetActive(false);
                }

                // Three base-attribute slots, with kind 0 meaning an empty row.
                for (byte i = 0; i < 3; ++i)
                {
                    byte attrKind = petInfo.GetBaseAttrKind(i);
                    if (attrKind == 0)
                    {
                        mOrgAttr[i].mSelf.gameObject.SetActive(false);
                    }
                    else
                    {
                        mOrgAttr[i].mSelf.gameObject.SetActive(true);
                        mOrgAttr[i].mAttrName.text = GFunction.ItemEffect(attrKind);

                        float reinforceRate = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate(petInfo.GrowLv,
                            petInfo.Evolution,
                            petInfo.ColorLv);
                        ushort orgAttrValue = petInfo.GetOrgBaseAttrValue(i);
                        // Current value is floor(base × rate at current GrowLv, Evolution and
                        // ColorLv).
                        int currValue = (int)Math.Floor(orgAttrValue * reinforceRate);
                        mOrgAttr[i].mAttrValue.text = GFunction.GetItemEffectValueStr(attrKind, currValue);

                        //后 - 前 = 增加值
                        float reinforceRateTarget = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate(0,
                            reinforceTargetEvo,
                            petInfo.ColorLv);
                        // Target value uses growth level 0 at the target evolution. For example,
                        // base 100 with current rate 1.2 gives 120 and target rate 1.5 gives 150,
                        // so the row shows "+30"; a lower target rate gives a text like "+-5".
                        int targetValue = (int)Math.Floor(orgAttrValue * reinforceRateTarget);
                        mTxtAddAttr[i].text = "+" + (targetValue - currValue);
                    }
                }


            }


            // Item type ID 0 means no such item, so the slot shows a placeholder and its button is
            // disabled.
            sItemType itemType = Singleton<GData>.Inst.GetItemType(nextReinforceData.mNeedItemId);
            if (itemType.ID == 0)//无道具
            {
                ItemIconManager.ProcessNoItemData(ref mCostItem[0], "Item_01459");
                mCostItem[0].Button.interactable = false;
            }
            else
            {
                ItemIconManager.ProcessNeed(ref mCostItem[0], itemType, nextReinforceData.mNeedItemNum);
                mCostItem[0].Button.interactable = true;

                mCostItem[0].Button.onClick.RemoveAllListeners();
                mCostItem[0].Button.onClick.AddListener(
                    () =>
                    {
                        GFunction.ItemHint(nextReinforceData.mNeedItemId);
                    });
            }

            // The egg item comes from the pet's RankUpCostEgg, and the count shown is the entry's
            // mNeedEggNum.
            itemType = Singleton<GData>.Inst.GetItemType(petInfo.RankUpCostEgg);
            if (itemType.ID == 0)//无道具
            {
                ItemIconManager.ProcessNoItemData(ref mCostItem[1], "Item_01559");
                mCostItem[1].Button.interactable = false;
            }
            else
            {
                ItemIconManager.ProcessNeed(ref mCostItem[1], itemType, nextReinforceData.mNeedEggNum);
                mCostItem[1].Button.interactable = true;

                mCostItem[1].Button.onClick.RemoveAllListeners();
                mCostItem[1].Button.onClick.AddListener(
                    () =>
                    {
                        GFunction.ItemHint(petInfo.RankUpCostEgg);
                    });
            }


            //---技能
            ushort skillId = petInfo.GetEvoSkillId(reinforceTargetEvo);
            // Skill preview for the target evolution; a skill ID of 0 hides the icon and clears
            // the frame.
            sSkillType skillType = Singleton<GData>.Inst.GetSkillData(skillId);
            // Frame sprite uses Rank + 1, as the skill popup does.
            if (skillType.ID == 0)
            {
                mSkillIcon.gameObject.SetActive(false);
                mSkillColor.overrideSprite = null;
            }
            else
            {
                mSkillIcon.gameObject.SetActive(true);

                mSkillIcon.overrideSprite = GFunction.GetSkillIcon(skillType.Icon);
                mSkillColor.overrideSprite = GFunction.GetColorLvIcon((byte)(skillType.Rank + 1));
            }

            // Enabled only with a pet, enough reinforce items, at least one egg in the bag and
            // enough Money for mNeedMoney.
            if (petInfo.Id == 0 ||
                GFunction.GetBagItemTotalNum(nextReinforceData.mNeedItemId) < nextReinforceData.mNeedItemNum ||
                GFunction.GetBagItemTotalNum(petInfo.RankUpCostEgg) < 1 ||
                Singleton<GPlayerData>.Inst.Money < nextReinforceData.mNeedMoney)
            {
                mBtnEvolute.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                mBtnEvolute.interactable = false;
            }
            else
            {
                mBtnEvolute.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                mBtnEvolute.interactable = true;
            }

            mTxtCostMoney.text = costData.mNeedMoney.ToString();
            mSelf.SetActive(true);

        }

        public void Hide()
        {
            mSelf.SetActive(false);
        }

        /// <summary>
        /// Opens the skill popup, which reads the selected pet again itself.
        /// </summary>
        void OnSkillInfo()
        {
            Singleton<PetSys>.Inst.PetReinforceUI.ShowSkillInfo();
        }

        /// <summary>
        /// Sends the evolution request in the same layout as rank-up, but with the Evolution kind
        /// and the id for Evolution + 1.
        /// </summary>
        void OnEvolution()
        {
            PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            // Must match the id Show used, so the server receives the cost entry the player saw.
            byte reinforceId = Singleton<PetSys>.Inst.GetEvoReinforceId((byte)(petInfo.Evolution + 1));

            TPacket.PushByte((sbyte)PetOp.ReinforceType.Evolution);
            TPacket.PushWord(petInfo.RealIdx);
            TPacket.PushWord((Int16)reinforceId);

            GSocket.SendMsg((int)MsgKind.UI, (int)MsgType.PetRankUp, true);

            // Stores the next evolution's appearance, so the success popup shows the evolved
            // model.
            Singleton<PetSys>.Inst.PetReinforceUI.SetSussesEffectShowData(petInfo.GetPetModel(petInfo.Evolution + 1));
        }

    }


    /// <summary>
    /// Pet list. CommonExpand sizes it to the pet count and RefreshData refills its units.
    /// </summary>
    [SerializeField]
    private InfiniteScrollSys mScroll;

    /// <summary>
    /// Used by popups to hide the left-side models while they are open and to show them again on
    /// close.
    /// </summary>
    public void ShowPetModel(bool show = true)
    {
        mLeft.ShowPetModel(show);
    }

    #region ShowSussesEffect

    /// <summary>
    /// Success popup that shows the pet model with a looping effect after a confirmed operation.
    /// </summary>
    [SerializeField]
    private sSussesShow mSussesShow;

    [Serializable]
    public class sSussesShow
    {
        [SerializeField]
        private GameObject mSelf;

        [SerializeField]
        private GameObject mPetModel;
        [SerializeField]
        private Transform mEffect;

        [SerializeField]
        private Button mBtnClose;

        /// <summary>
        /// Created on the first Show and reused afterwards via Play and Hide.
        /// </summary>
        private EffectData mEffectData;
        /// <summary>
        /// Set through SetAppearance before Show; LoadUIPetModel builds the model from it.
        /// </summary>
        sSimpleAppearanceData mAppearance;

        /// <summary>
        /// Starts hidden; only the close button is wired here.
        /// </summary>
        public void Init()
        {
            mSelf.SetActive(false);
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);

        }

        /// <summary>
        /// Hides the main left-side models before the popup and its model appear.
        /// </summary>
        public void Show()
        {
            Singleton<PetSys>.Inst.PetReinforceUI.ShowPetModel(false);
            mSelf.SetActive(true);
            // The first call creates the effect under mEffect; later calls replay the stored
            // instance.
            if (mEffectData == null)
            {
                mEffectData = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Backdrop, (ushort)ParticleEffectCsvData.EffectId.E_24,
                    true, mEffect);
            }
            else
            {
                mEffectData.Play();
            }

            CoroutineMgr.StartCoroutineEx(LoadUIPetModel());

            mPetModel.SetActive(true);
        }

        /// <summary>
        /// Wraps the stored appearance as a pet Appearance and waits for the render-texture model
        /// to load into slot Evolution under mPetModel.
        /// </summary>
        public IEnumerator LoadUIPetModel()
        {
            Appearance apperance = new Appearance((uint)Appearance.eAppearanceType.Pet, mAppearance.ID, mAppearance);

            yield return CoroutineMgr.StartCoroutineEx(
                RenderTextureManager.ShowModel_Complete((int)eUIShowRtType.Evolution, mPetModel.transform, apperance, LoadPetEndCallback, true)
                );
        }

        /// <summary>
        /// Once the model is loaded, plays its Victory animation in the same render slot.
        /// </summary>
        void LoadPetEndCallback(int idx, GameObject obj)
        {
            RenderTextureManager.PlayAni(idx, EPlayAniType.Victory);
        }

        public void SetAppearance(sSimpleAppearanceData data)
        {
            mAppearance = data;
        }

        /// <summary>
        /// Hides effect, model and popup, then calls RefreshShow so lists and panels reflect the
        /// pet's new state.
        /// </summary>
        void OnBtnClose()
        {
            if (mEffectData != null)
            {
                mEffectData.Hide();
            }
            mPetModel.SetActive(false);
            mSelf.SetActive(false);
            Singleton<PetSys>.Inst.PetReinforceUI.RefreshShow();
        }
    }

    /// <summary>
    /// Opens the success popup with the appearance last stored by SetSussesEffectShowData.
    /// </summary>
    public void ShowSussesEffect()
    {
        mSussesShow.Show();
    }

    public void SetSussesEffectShowData(sSimpleAppearanceData data)
    {
        mSussesShow.SetAppearance(data);
    }

    /// <summary>
    /// 进阶或升阶后刷新
    /// </summary>
    public void RefreshShow()
    {
        // Rebuilds the pet array for the current mode before the list is resized from GetPetCount.
        switch (UIShowKind)
        {
            case eUIShowKind.RankUp:
                Singleton<PetSys>.Inst.UpdatePetInfoAyWithRankUp();
                break;
            case eUIShowKind.Evolution:
                Singleton<PetSys>.Inst.UpdatePetInfoAyWithEvo();
                break;
        }

        // Keeps the selection across the rebuild. If refreshing the list leaves a different
        // RealIdx selected, the list scrolls back to the first unit.
        ushort selectRealIdx = Singleton<PetSys>.Inst.SelectedPetRealIdx;


        Singleton<PetSys>.Inst.SelectedPetRealIdx = selectRealIdx;
        mScroll.CommonExpand(Singleton<PetSys>.Inst.GetPetCount());

        mScroll.RefreshData();
        if (Singleton<PetSys>.Inst.SelectedPetRealIdx != selectRealIdx)
        {
            mScroll.MoveToSomeOneForOneUnit(0);
        }
        
        // Unlike InitShow, this skips the title bar, which does not change after an operation.
        mTxtNoPet.text = GetStrNoPet();
        mLeft.Show();
        mRightRankUp.Show();
        mRightEvolution.Show();
    }
    #endregion

    /// <summary>
    /// Help popup whose text depends on the mode.
    /// </summary>
    [SerializeField]
    private sHint mHint;

    [Serializable]
    public class sHint
    {
        [SerializeField]
        private GameObject mSelf;

        [SerializeField]
        private Button mBtnClose;

        [SerializeField]
        private ScrollRect mScroll;
        [SerializeField]
        private Text mTxtHintInfo;
        [SerializeField]
        private Text mTxtHintTitle;

        /// <summary>
        /// Starts hidden; the hint button in the title bar opens it through ShowHint.
        /// </summary>
        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mSelf.SetActive(false);
        }

        public void Show()
        {
            // Hides the left-side models while the popup is open; OnBtnClose shows them again.
            Singleton<PetSys>.Inst.PetReinforceUI.ShowPetModel(false);
            mSelf.SetActive(true);
            // A value of 1 scrolls the hint text back to the top on each opening.
            mScroll.verticalNormalizedPosition = 1;
            // Unknown modes clear both texts, so no stale hint remains.
            switch (Singleton<PetSys>.Inst.PetReinforceUI.UIShowKind)
            {
                case eUIShowKind.RankUp:
                    mTxtHintInfo.text = GText.Get((int)eTextID.ePetReinforce_05);
                    mTxtHintTitle.text = GText.Get((int)eTextID.ePetReinforce_09);
                    break;
                case eUIShowKind.Evolution:
                    mTxtHintInfo.text = GText.Get((int)eTextID.ePetReinforce_07);
                    mTxtHintTitle.text = GText.Get((int)eTextID.ePetReinforce_06);
                    break;
                default:
                    mTxtHintInfo.text = string.Empty;
                    mTxtHintTitle.text = string.Empty;
                    break;
            }

        }

        void OnBtnClose()
        {
            Singleton<PetSys>.Inst.PetReinforceUI.ShowPetModel();
            mSelf.SetActive(false);
        }
    }

    public void ShowHint()
    {
        mHint.Show();
    }




    /// <summary>
    /// Popup with details of the skill gained at the next evolution.
    /// </summary>
    [SerializeField]
    private sSkill mSkill;

    [Serializable]
    public class sSkill
    {
        [SerializeField]
        private GameObject mSelf;

        [SerializeField]
        private Text mSkillName;
        [SerializeField]
        private Image mSkillIcon;
        [SerializeField]
        private Image mSkillColor;
        [SerializeField]
        private Text mSkillRange;
        [SerializeField]
        private Text mSkillCD;
        [SerializeField]
        private Image mSkillRank;
        [SerializeField]
        private Text mSkillInfo;

        [SerializeField]
        private Button mBtnClose;
        [SerializeField]
        private ScrollRect mScroll;

        /// <summary>
        /// ID of the skill last shown; set in Show from the selected pet's next evolution.
        /// </summary>
        private ushort mSkillId;

        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mSelf.SetActive(false);
        }

        /// <summary>
        /// Returns without opening when there is no pet, so the button does nothing in that case.
        /// </summary>
        public void Show()
        {
            PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (petInfo.Id == 0)
            {
                return;
            }
            // Skill for Evolution + 1, the same one shown in the evolution panel's preview.
            mSkillId = petInfo.GetEvoSkillId(petInfo.Evolution + 1);

            sSkillType skillType = Singleton<GData>.Inst.GetSkillData(mSkillId);
            // Name, range and description are text ids, resolved through GText and WarriorSys.
            mSkillName.text = GText.Get(skillType.Name);
            // An icon id of 0 hides the icon image.
            if (skillType.Icon > 0)
            {
                mSkillIcon.overrideSprite = GFunction.GetSkillIcon(skillType.Icon);
                mSkillIcon.gameObject.SetActive(true);
            }
            else
            {
                mSkillIcon.gameObject.SetActive(false);
            }
            
            // Colour and rank icons both use Rank + 1, as in the evolution panel.
            mSkillColor.overrideSprite = GFunction.GetColorLvIcon((byte)(skillType.Rank + 1));
            mSkillRange.text = string.Format(GText.Get((int)eTextID.eItemInfo_13), GText.Get(skillType.RangeInfo));
            mSkillCD.text = string.Format(GText.Get((int)eTextID.eItemInfo_14), skillType.CountDown.ToString());
            mSkillRank.overrideSprite = GFunction.GetLvRankIcon((byte)(skillType.Rank + 1));
            mSkillInfo.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(skillType.ID, (int)eSkillDesType.PreView);

            // Models are hidden and the popup shown only after all fields are set; the scroll
            // resets to the top.
            Singleton<PetSys>.Inst.PetReinforceUI.ShowPetModel(false);
            mSelf.SetActive(true);
            mScroll.verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// Shows the left-side models again and closes the popup.
        /// </summary>
        void OnBtnClose()
        {
            Singleton<PetSys>.Inst.PetReinforceUI.ShowPetModel();
            mSelf.SetActive(false);
        }
    }

    public void ShowSkillInfo()
    {
        mSkill.Show();
    }

    /// <summary>
    /// Message shown when the current mode has no pets; set from GetStrNoPet.
    /// </summary>
    [SerializeField]
    private Text mTxtNoPet;

    /// <summary>
    /// Mode read by every panel through PetSys; set only in OnShow(int[]) from the first page
    /// argument.
    /// </summary>
    public eUIShowKind UIShowKind { get; private set; }


    /// <summary>
    /// Returns empty when any pet exists; otherwise returns the mode's no-pet message, or empty for
    /// an unknown mode.
    /// </summary>
    private string GetStrNoPet()
    {
        int petNum = Singleton<PetSys>.Inst.GetPetCount();
        if (petNum > 0)
        {
            return string.Empty;
        }
        switch (UIShowKind)
        {
            case eUIShowKind.RankUp:
                return GText.Get((int)eTextID.ePetReinforce_15);
            case eUIShowKind.Evolution:
                return GText.Get((int)eTextID.ePetReinforce_14);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Full fill used on opening: rebuild the pet array, resize and refresh the list, scroll to the
    /// first unit, then draw the title bar and all three panels.
    /// </summary>
    void InitShow()
    {
        switch (UIShowKind)
        {
            case eUIShowKind.RankUp:
                Singleton<PetSys>.Inst.UpdatePetInfoAyWithRankUp();
                break;
            case eUIShowKind.Evolution:
                Singleton<PetSys>.Inst.UpdatePetInfoAyWithEvo();
                break;
        }
        // The list must be resized before RefreshData so units match the rebuilt pet count.
        mScroll.CommonExpand(Singleton<PetSys>.Inst.GetPetCount());

        mScroll.RefreshData();
        // Opening always starts at the first unit, unlike RefreshShow, which keeps the position.
        mScroll.MoveToSomeOneForOneUnit(0);


        mTxtNoPet.text = GetStrNoPet();
        mTop.Show();
        mLeft.Show();
        mRightRankUp.Show();
        mRightEvolution.Show();
    }



    /// <summary>
    /// Refreshes the currency texts every frame while this screen is active.
    /// </summary>
    void Update()
    {
        mTop.UpdateMoney();
    }

    #region Init



    /// <summary>
    /// Runs once when the prefab finishes loading, before any page-argument OnShow, so buttons are
    /// wired and popups hidden before the first fill.
    /// </summary>
    void Init()
    {
        mScroll.Init();
        mTop.Init();
        mRightEvolution.Init();
        mRightRankUp.Init();

        mHint.Init();
        mSkill.Init();
        mSussesShow.Init();
    }

    #endregion

    #region override

    /// <summary>
    /// Resets the selection to index 0 on each show or hide.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        Singleton<PetSys>.Inst.SelectedPetInfoIdx = 0;
    }


    /// <summary>
    /// The first page argument chooses the mode: 1 for RankUp and 2 for Evolution.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        // Without an argument the screen keeps its last contents and mode.
        if (pageAy.Length < 1)
        {
            return;
        }

        // Any other value leaves UIShowKind unchanged, and InitShow still runs for the old mode.
        switch ((eUIShowKind)pageAy[0])
        {
            case eUIShowKind.RankUp:
                UIShowKind = eUIShowKind.RankUp;
                Singleton<PetSys>.Inst.UpdatePetInfoAyWithRankUp();
                break;
            case eUIShowKind.Evolution:
                UIShowKind = eUIShowKind.Evolution;
                Singleton<PetSys>.Inst.UpdatePetInfoAyWithEvo();
                break;
        }
        InitShow();
    }

    /// <summary>
    /// Load-complete hook that runs the one-time button and popup wiring.
    /// </summary>
    protected override void OnLoadComplete()
    {
        Init();
    }
    #endregion
}
