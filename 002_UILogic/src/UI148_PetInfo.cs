/*
 * Runs the pet detail screen: a scrolling pet list, and for the pet at PetSys.SelectedPetInfoIdx
 * its name, rendered model, stats, skills, and pop-ups for hints, fate ties, growth upgrade and
 * skill details. Each serializable nested class owns one region of the prefab, wires its buttons
 * in Init and redraws from a PetInfo it fetches again from PetSys on every Show. The pop-ups hide
 * the rendered model when they open and restore it when they close, reaching the panel through
 * Singleton<PetSys>.Inst.PetInfoUI. Player actions become server requests: fields are pushed onto
 * TPacket in a fixed order and then GSocket.SendMsg is called. OnLoadComplete runs Init once, each
 * OnShow runs InitShow, RefreshShow rebuilds the list and details on request, and Update drives
 * the currency text and the effect timer every frame.
 */
using System;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 宠物详情Panel
/// </summary>
public class UI148_PetInfo : BaseUGUI
{
    /// <summary>
    /// Init calls Init on each of these eight objects, so every reference inside them must be
    /// assigned in the prefab or the first Init throws.
    /// </summary>
    [SerializeField]
    private sTop mTop;
    [SerializeField]
    private sHint mHint;
    [SerializeField]
    private sMind mMind;
    [SerializeField]
    private sRight mRight;
    [SerializeField]
    private sLink mLink;
    [SerializeField]
    private sNextLevel mNextLevel;
    [SerializeField]
    private sSkill mSkill;
    [SerializeField]
    private InfiniteScrollSys mScroll;

    #region 内部结构

    /// <summary>
    /// Header strip with close, back and hint buttons and the two currency labels, which the
    /// panel's Update rewrites every frame through UpdateMoney.
    /// </summary>
    [Serializable]
    public class sTop
    {
        [SerializeField]
        private Button mBtnClose;
        [SerializeField]
        private Button mBtnBack;
        [SerializeField]
        private Button mBtnHint;
        [SerializeField]
        private Text mTxtMoney;
        [SerializeField]
        private Text mTxtGold;

        /// <summary>
        /// Each RemoveAllListeners before AddListener clears handlers added in code, so running
        /// Init again does not stack a second handler that would fire twice per click.
        /// </summary>
        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnUIClose);
            mBtnBack.onClick.RemoveAllListeners();
            mBtnBack.onClick.AddListener(BackToLastUI);
            mBtnHint.onClick.RemoveAllListeners();
            mBtnHint.onClick.AddListener(ShowHint);
            UpdateMoney();
        }

        /// <summary>
        /// Called from Init and again every frame from the panel's Update, so the labels follow
        /// Money and FakeMoney without needing any change event.
        /// </summary>
        public void UpdateMoney()
        {
            mTxtMoney.text = Singleton<GPlayerData>.Inst.Money.ToString();
            mTxtGold.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
        }

        /// <summary>
        /// Close goes back to the main UI and back goes to the previous page. Neither clears the
        /// pet selection here; OnShow(false) does that.
        /// </summary>
        private void OnUIClose()
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }
        private void BackToLastUI()
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }

        /// <summary>
        /// Goes through PetSys.PetInfoUI rather than the sibling sHint, because the nested sections
        /// hold no reference to the panel that contains them.
        /// </summary>
        private void ShowHint()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowHint();
        }
    }

    /// <summary>
    /// Scrollable help pop-up. IsShow mirrors the activeSelf of its GameObject, and RefreshShow
    /// reads it to decide whether the model may reappear.
    /// </summary>
    [Serializable]
    public class sHint
    {
        [SerializeField]
        private GameObject mSelf;
        [SerializeField]
        private Button mBtnClose;
        [SerializeField]
        private ScrollRect mScroll;

        public bool IsShow
        {
            get { return mSelf.activeSelf; }
        }

        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mSelf.SetActive(false);
        }

        /// <summary>
        /// Hides the model first so it does not render over the pop-up, then sets the scroll to 1,
        /// the top of ScrollRect's normalized range, so every opening starts at the beginning.
        /// </summary>
        public void Show()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel(false);
            mSelf.SetActive(true);
            mScroll.verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// Restores the model before closing. RefreshShow follows the same rule and shows the model
        /// only when no pop-up is active.
        /// </summary>
        private void OnBtnClose()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel(true);
            mSelf.SetActive(false);
            
        }
    }

    /// <summary>
    /// Centre region with the name label, the model, the equip, ties, growth and refine buttons,
    /// and the upgrade particle effect, whose lifetime is counted down in Update.
    /// </summary>
    [Serializable]
    public class sMind
    {
        [SerializeField]
        private GameObject mModel;
        [SerializeField]
        private Button mBtnEquip;
        [SerializeField]
        private Button mBtnGrowLv;
        [SerializeField]
        private GameObject mGrowLvDot;
        [SerializeField]
        private Button mBtnTies;
        [SerializeField]
        private Text mTxtEquip;
        [SerializeField]
        private Button mBtnRefine;
        [SerializeField]
        private Text mTxtPetName;
        [SerializeField] private Image mImgStarRank;
        //培养特效
        [SerializeField]
        private Transform mParticleEffect;

        /// <summary>
        /// Created on the first ShowReinforceEffect and reused after that. It stays null until
        /// then, which is why Update checks it before hiding.
        /// </summary>
        private EffectData mEffect;
        

        //培养特效要重播的时间
        float mEffectTimeNow = -1f;
        //培养特效的播放特效
        const float EffectTime = 1.5f;
        /// <summary>
        /// RealIdx of the pet drawn by the last Show. SendPetRefine sends this cached value, so a
        /// refine targets the pet shown at the last Show.
        /// </summary>
        private ushort mRealIdx;

        /// <summary>
        /// The label is the evolution title plus the name, and " +GrowLv" is appended only when
        /// GrowLv is above 0. A pet at grow level 3 reads "&lt;title&gt;&lt;name&gt; +3"; at level
        /// 0 there is no suffix. The colour comes from ColorLv.
        /// </summary>
        public void Show()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            mRealIdx = showPet.RealIdx;
            string petNamestr = showPet.GetEvoTitle();
            petNamestr += showPet.Name;
            if (showPet.GrowLv > 0)
            {
                petNamestr = petNamestr + " +" + showPet.GrowLv;
            }
            mTxtPetName.text = petNamestr;
            mTxtPetName.color = GColor.GetColorLv(showPet.ColorLv);
            // The ties button sprite depends only on whether FateTieId is 0 or set; sLink.Show
            // refuses to open for tie id 0.
            if (showPet.FateTieId == 0)
            {
                mBtnTies.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
            }
            else
            {
                mBtnTies.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
            }
            // The growth dot lights when Growing is exactly 10000 (shown by sRight as 100.00%) and
            // GrowLv is still below the cap for this Evolution. PET_MAX_GROW_LEVEL is indexed by
            // Evolution, so Evolution must be a valid index into it.
            if (showPet.Growing == 10000 && showPet.GrowLv < GConst.PET_MAX_GROW_LEVEL[showPet.Evolution])
            {
                mGrowLvDot.SetActive(true);
            }
            else
            {
                mGrowLvDot.SetActive(false);
            }

            // StarRank 0 hides the star image. Any positive rank is cast to byte for the icon
            // lookup.
            if (showPet.StarRank > 0)
            {
                mImgStarRank.gameObject.SetActive(true);
                mImgStarRank.overrideSprite = GFunction.GetRankStarIcon((byte)showPet.StarRank);
            }
            else
            {
                mImgStarRank.gameObject.SetActive(false);
            }

            // UseId 255 picks the first equip label and any other value picks the second.
            // OnBtnEquip branches on the same test, so the label and the action always agree.
            if (showPet.UseId == 255)
            {
                mTxtEquip.text = GText.Get(370844);
            }
            else
            {
                mTxtEquip.text = GText.Get(370845);
            }
            // Id 0 is treated as an empty slot: the model is hidden, refine is hidden, and no
            // model load starts.
            if (showPet.Id != 0)
            {
                // The model is made visible and moved before the load starts, so the loaded
                // appearance lands under mModel at the offset for its PetType: y 0 for type 0 and
                // y 90 for any other type.
                ShowPetModel();
                if (showPet.PetType == 0)
                {
                    mModel.transform.localPosition = new Vector3(77, 0, -1000);
                }
                else
                {
                    mModel.transform.localPosition = new Vector3(77, 90, -1000);
                }
                // The load runs as a coroutine, so Show returns without waiting for the model.
                // None of the text fields set above depend on it.
                CoroutineMgr.StartCoroutineEx(Singleton<PetSys>.Inst.LoadUIPetModel(
                    showPet.AppearanceData,0,mModel.transform));
              
                // Refine is offered only when Id is above 4; ids 1 to 4 keep the button hidden.
                if (showPet.Id > 4)
                {
                    mBtnRefine.gameObject.SetActive(true);
                }
                else
                {
                    mBtnRefine.gameObject.SetActive(false);
                }
            }
            else
            {
                ShowPetModel(false);
                mBtnRefine.gameObject.SetActive(false);
            }

            
        }
        #region 初始化与事件处理函数

        /// <summary>
        /// Wires the four buttons, clearing listeners added in code first, as the other Init
        /// methods do.
        /// </summary>
        public void Init()
        {            
            mBtnEquip.onClick.RemoveAllListeners();
            mBtnEquip.onClick.AddListener(OnBtnEquip);
            mBtnTies.onClick.RemoveAllListeners();
            mBtnTies.onClick.AddListener(OnBtnTies);
            mBtnGrowLv.onClick.RemoveAllListeners();
            mBtnGrowLv.onClick.AddListener(OnBtnGrowLv);
            mBtnRefine.onClick.RemoveAllListeners();
            mBtnRefine.onClick.AddListener(OnBtnRefine);
        }

        /// <summary>
        /// Opens a confirmation box and passes SendPetRefine as its callback, so nothing reaches
        /// the server until the player confirms. The two GText ids supply the box text.
        /// </summary>
        private void OnBtnRefine()
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(370849), GText.Get(370850),
                null, 0,null , 0, string.Empty, SendPetRefine, 0,string.Empty, TextAnchor.MiddleCenter );
        }

        /// <summary>
        /// The packet body is a word with mRealIdx, then a byte from GetPetDestroyId for the
        /// currently selected pet, in that order, sent as SendMsg(26, 6).
        /// </summary>
        private void SendPetRefine(GameObject obj, int tagIndex)
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            byte petId = Singleton<GData>.Inst.GetPetDestroyId(showPet);
            TPacket.PushWord(mRealIdx);
            TPacket.PushByte(petId);
            GSocket.SendMsg(26, 6);
        }

        private void OnBtnTies()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowTies();
        }

        private void OnBtnGrowLv()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowGrowLv();
        }


        #endregion

        /// <summary>
        /// Every model show or hide in this panel ends here, switching the HitWarNode
        /// render-texture slot. The default of true makes ShowPetModel() a plain "show" call.
        /// </summary>
        public void ShowPetModel(bool active = true)
        {
            if (active)
            {
                RenderTextureManager.AppearModel(RenderTexType.HitWarNode);
            }
            else
            {
                RenderTextureManager.HideModel(RenderTexType.HitWarNode);
            }
        }

        /// <summary>
        /// Plays the Victory animation on the rendered model. On first use it starts particle
        /// effect 24 under mParticleEffect and keeps it; later calls replay the stored effect. It
        /// then arms the 1.5 s timer, so triggering again mid-effect restarts the countdown instead
        /// of adding a second effect.
        /// </summary>
        public void ShowReinforceEffect()
        {
            //播放宠物胜利动作和正。。。。信息
            RenderTextureManager.PlayAni(RenderTexType.HitWarNode, EPlayAniType.Victory);
            //播放增强成功特效
            if (mEffect == null)
            {
                mEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, (ushort)24,
                    true, mParticleEffect);
            }
            else
            {
                mEffect.Play();
            }
            //增强动画显示一定的时间
            mEffectTimeNow = EffectTime;
        }

        /// <summary>
        /// sMind is a plain serializable class, so this runs only because the panel's Update calls
        /// it. It counts the timer down and hides the effect on the frame the timer drops below 0.
        /// At about 0.016 s per frame, 1.5 s ends after roughly 94 frames. After that the &gt;0
        /// guard keeps it idle until the next ShowReinforceEffect.
        /// </summary>
        public void Update()
        {
            if (mEffectTimeNow > 0)
            {
                mEffectTimeNow -= Time.deltaTime;
                if (mEffectTimeNow < 0)
                {
                    if (mEffect != null)
                        mEffect.Hide();
                }
            }
        }

        #region 初始化与事件处理函数

        /// <summary>
        /// An empty slot (Id 0) returns before anything is recorded or sent.
        /// </summary>
        private void OnBtnEquip()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Id == 0)
            {
                return;
            }
            //记录当前战分以在操作后显示战分变化
            Singleton<PetSys>.Inst.mTempBattlePoint = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
            // With UseId 255 and no warrior preset (SelectedWarrior 255), the request is byte 0,
            // word RealIdx, byte 1. If InitShow preset a warrior from the page arguments, the
            // choice goes to OnSelectWarrior instead. Any other UseId sends that UseId, RealIdx
            // and byte 2. Both sends use SendMsg(26, 5).
            if (showPet.UseId == 255)
            {
                if(Singleton<PetSys>.Inst.SelectedWarrior == 255)
                {
                    TPacket.PushByte((sbyte)0);
                    TPacket.PushWord(showPet.RealIdx);
                    TPacket.PushByte((sbyte)1);
                    GSocket.SendMsg(26, 5);
                }
                else
                {
                    Singleton<PetSys>.Inst.OnSelectWarrior(Singleton<PetSys>.Inst.SelectedWarrior);
                }
            }
            else
            {
                //换宠物
                TPacket.PushByte(showPet.UseId);
                TPacket.PushWord(showPet.RealIdx);
                TPacket.PushByte((sbyte)2);
                GSocket.SendMsg(26, 5);
            }
         
        }

        #endregion
    }

    /// <summary>
    /// Right column with stamina, growth, quality, the three attribute groups, and the innate and
    /// acquired skill slots with their in-use toggles.
    /// </summary>
    [Serializable]
    public class sRight
    {
        [SerializeField]
        private Text mTxtStamina;
        [SerializeField]
        private Button mBtnAddStamina;
        [SerializeField]
        private Text mTxtGrowing;
        [SerializeField]
        private Image mImgQuality;
        /// <summary>
        /// One attribute row. mSelf hides the whole row when the pet has no attribute in that slot.
        /// </summary>
        [Serializable]
        private struct sAttr
        {
            public GameObject   mSelf;
            public Text         mAttr;
            public Text         mAttrValue;
        }

        /// <summary>
        /// A titled block of rows. Show indexes mAttrGroup as base (0), added (1) and effect (2),
        /// so all three must be assigned in that order.
        /// </summary>
        [Serializable]
        private struct sAttrGroup
        {
            public GameObject mSelf;
            public sAttr[] AttrAy;
        }


        /// <summary>
        /// Private to sRight and separate from the outer sSkill pop-up class, even though the names
        /// match.
        /// </summary>
        [Serializable]
        private struct sSkill
        {
            public Button mBtnSkill;
            public Image mImgSkillIcon;
            public Image mImgSkillColor;
            public Text mTxtSkillName;
            public Text mTxtSkillTarget;
            public Text mTxtSkillCD;
            public Toggle mUsedSkill;
        }

        [SerializeField]
        private sAttrGroup[] mAttrGroup;
        [SerializeField]
        private sSkill mInnateSkill;
        [SerializeField]
        private sSkill mAcquiredSkill;

        /// <summary>
        /// Each toggle listener passes a fixed slot number, 0 for innate and 1 for acquired. The
        /// same number is what SkillSelectedIdx holds and the byte sent to the server.
        /// </summary>
        public void Init()
        {
            mInnateSkill.mBtnSkill.onClick.RemoveAllListeners();
            mInnateSkill.mBtnSkill.onClick.AddListener(OnShowInnateSkillInfo);
            mInnateSkill.mUsedSkill.onValueChanged.RemoveAllListeners();

                mInnateSkill.mUsedSkill.onValueChanged.AddListener((selected) =>
                {
                    OnSkillChange(selected, 0);
                });

            mAcquiredSkill.mBtnSkill.onClick.RemoveAllListeners();
            mAcquiredSkill.mBtnSkill.onClick.AddListener(OnShowAcquiredSkillInfo);
            mAcquiredSkill.mUsedSkill.onValueChanged.RemoveAllListeners();
                mAcquiredSkill.mUsedSkill.onValueChanged.AddListener((selected) =>
                {
                    OnSkillChange(selected, 1);
                });

            mBtnAddStamina.onClick.RemoveAllListeners();
            mBtnAddStamina.onClick.AddListener(OnAddStamina);
        }

        public void Show()
        {
            //刷新列表右侧数据
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            // Stamina and Growing are stored in hundredths of a percent: 7550 prints "75.50%" and
            // 10000 prints "100.00%". The "#0.00" format keeps at least one integer digit and two
            // decimals.
            mTxtStamina.text = (showPet.Stamina / 100.0f).ToString("#0.00") + "%";
            mTxtGrowing.text = (showPet.Growing / 100.0f).ToString("#0.00") + "%";
            mImgQuality.sprite = GFunction.GetLvRankIcon((byte)showPet.Quality);

            byte attrKind = 0;

            // The group header starts hidden and the first non-zero attribute kind turns it on, so
            // a pet without base attributes shows no empty block. Kind 0 marks an empty slot and
            // hides only that row.
            mAttrGroup[0].mSelf.gameObject.SetActive(false);
            for (byte i = 0; i < mAttrGroup[0].AttrAy.Length; i++)
            {
                attrKind = showPet.GetBaseAttrKind(i);
                if (attrKind ==0)
                {
                    mAttrGroup[0].AttrAy[i].mSelf.SetActive(false);
                }
                else
                {
                    mAttrGroup[0].AttrAy[i].mSelf.SetActive(true);
                    mAttrGroup[0].AttrAy[i].mAttr.text = GFunction.ItemEffect(attrKind);
                    //计算成长进度时间增强加成
                    float timeRate = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate(showPet.GrowLv, showPet.Evolution, showPet.ColorLv);
                    // The shown value is the original attribute times the rate from GrowLv,
                    // Evolution and ColorLv, then floored: 120 × 1.25 = 150, and 101 × 1.15 =
                    // 116.15 shows "116". sNextLevel uses the same rate and floor, so both screens
                    // agree.
                    UInt16 totalAttr = showPet.GetOrgBaseAttrValue(i);
                    // 修改基础属性显示为向下取整
                    mAttrGroup[0].AttrAy[i].mAttrValue.text = ((uint)Math.Floor(totalAttr * timeRate)).ToString();
                    mAttrGroup[0].mSelf.gameObject.SetActive(true);
                }
            }

            mAttrGroup[1].mSelf.gameObject.SetActive(false);
            for (byte i = 0; i < mAttrGroup[1].AttrAy.Length; i++)
            {
                attrKind = showPet.GetAddAttrKind(i);
                if (attrKind == 0)
                {
                    mAttrGroup[1].AttrAy[i].mSelf.SetActive(false);
                }
                else
                {
                    mAttrGroup[1].AttrAy[i].mSelf.SetActive(true);
                    mAttrGroup[1].AttrAy[i].mAttr.text = GFunction.ItemEffect(attrKind);
                    //计算星级增强加成
                    float timeRate = Singleton<PetSys>.Inst.GetAddAttrReinforceRate(showPet.StarRank, showPet.Evolution, showPet.ColorLv);
                    // Added attributes take their rate from StarRank instead of GrowLv and use the
                    // same floor. Raising the star rank changes this block but leaves the base
                    // block above unchanged.
                    UInt16 totalAttr = showPet.GetOrgAddAttrValue(i);
                    mAttrGroup[1].AttrAy[i].mAttrValue.text = ((uint)Math.Floor(totalAttr * timeRate)).ToString();
                    mAttrGroup[1].mSelf.gameObject.SetActive(true);
                }
            }

            mAttrGroup[2].mSelf.gameObject.SetActive(false);
            for (byte i = 0; i < mAttrGroup[2].AttrAy.Length; i++)
            {
                attrKind = showPet.GetEffectAttrKind(i);
                if (attrKind == 0)
                {
                    mAttrGroup[2].AttrAy[i].mSelf.SetActive(false);
                }
                else
                {
                    mAttrGroup[2].AttrAy[i].mSelf.SetActive(true);
                    mAttrGroup[2].AttrAy[i].mAttr.text = GFunction.ItemEffect(attrKind);
                    // Effect attributes show the stored value without any rate scaling.
                    UInt16 totalAttr = showPet.GetEffectAttrValue(i);
                    if (attrKind < 29 || attrKind == 56)
                    {
                        mAttrGroup[2].AttrAy[i].mAttrValue.text = totalAttr.ToString();
                    }
                    else
                    {
                        mAttrGroup[2].AttrAy[i].mAttrValue.text = totalAttr.ToString();
                    }
                }
                mAttrGroup[2].mSelf.gameObject.SetActive(true);
            }

            // Innate skill data is looked up again on every Show. The cooldown and target lines
            // are the skill values formatted into the GText templates 21451 and 21450.
            sSkillType skill = Singleton<GData>.Inst.GetSkillData(showPet.InnateSkillId);

            mInnateSkill.mTxtSkillName.text = GText.Get(skill.Name);
            mInnateSkill.mImgSkillIcon.overrideSprite = GFunction.GetSkillIcon(skill.Icon);
            // The colour frame uses Rank + 1, so rank 0 maps to colour level 1. The acquired slot
            // and the skill pop-up use the same offset.
            mInnateSkill.mImgSkillColor.overrideSprite = GFunction.GetColorLvIcon((byte)(skill.Rank + 1));

            mInnateSkill.mTxtSkillCD.text = string.Format(GText.Get(21451), skill.CountDown.ToString());
            mInnateSkill.mTxtSkillName.text = GText.Get(skill.Name);
            mInnateSkill.mTxtSkillTarget.text = string.Format(GText.Get(21450), GText.Get(skill.RangeInfo));

            // Setting isOn fires onValueChanged whenever the value changes. OnSkillChange sends
            // only when SkillSelectedIdx differs from the slot, so syncing the toggle from the
            // data here does not echo a request back.
            mInnateSkill.mUsedSkill.isOn = showPet.SkillSelectedIdx == 0;

            //宠物进阶到低1级可使用 
            skill = Singleton<GData>.Inst.GetSkillData(showPet.AcquiredSkillId);

            mAcquiredSkill.mTxtSkillName.text = GText.Get(skill.Name);

            // The acquired slot has three cases. Below Blue evolution it shows a 32×32 fixed
            // sprite, hides the toggle and uses a fixed label. At Blue or above with no skill (ID
            // 0) it shows a 64×64 fixed sprite with the toggle visible and an empty name.
            // Otherwise it shows the real icon, the rank frame and the name.
            if (showPet.Evolution < (byte)EPetEvolution.Blue)
            {
                mAcquiredSkill.mImgSkillIcon.rectTransform.sizeDelta = new Vector2(32, 32);
                mAcquiredSkill.mImgSkillIcon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
                mAcquiredSkill.mImgSkillColor.overrideSprite = null;
                mAcquiredSkill.mImgSkillIcon.gameObject.SetActive(true);
                mAcquiredSkill.mUsedSkill.gameObject.SetActive(false);

                mAcquiredSkill.mTxtSkillName.text = GText.Get(370852);
            }
            else if (skill.ID == 0)
            {
                mAcquiredSkill.mImgSkillIcon.rectTransform.sizeDelta = new Vector2(64, 64);
                mAcquiredSkill.mImgSkillIcon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk118");
                mAcquiredSkill.mImgSkillIcon.gameObject.SetActive(true);
                mAcquiredSkill.mImgSkillColor.overrideSprite = null;
                mAcquiredSkill.mUsedSkill.gameObject.SetActive(true);

                mAcquiredSkill.mTxtSkillName.text = "";

            }
            else
            {
                mAcquiredSkill.mImgSkillIcon.rectTransform.sizeDelta = new Vector2(64, 64);
                mAcquiredSkill.mImgSkillIcon.overrideSprite =GFunction.GetSkillIcon(skill.Icon);
                mAcquiredSkill.mImgSkillIcon.gameObject.SetActive(true);
                mAcquiredSkill.mImgSkillColor.overrideSprite = GFunction.GetColorLvIcon((byte)(skill.Rank + 1)); ;
                mAcquiredSkill.mUsedSkill.gameObject.SetActive(true);

                mAcquiredSkill.mTxtSkillName.text = GText.Get(skill.Name);
            }



            // The cooldown and target lines are written after the branch in all three cases, from
            // whatever GetSkillData returned for AcquiredSkillId.
            mAcquiredSkill.mTxtSkillCD.text = string.Format(GText.Get(21451), skill.CountDown.ToString());
            mAcquiredSkill.mTxtSkillTarget.text = string.Format(GText.Get(21450), GText.Get(skill.RangeInfo));

        }

        private void OnShowInnateSkillInfo()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowSkill(false);
        }
        /// <summary>
        /// Follows the slot's three states. Below Blue the click is ignored. With no acquired skill
        /// it opens the pet-skill bag. Otherwise the skill pop-up opens in changeable mode.
        /// </summary>
        private void OnShowAcquiredSkillInfo()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Evolution < (byte)EPetEvolution.Blue)
            {
                return;
            }  
            if (showPet.AcquiredSkillId == 0)
            {
                Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.BagPetSkill);
                return;
            }
            Singleton<PetSys>.Inst.PetInfoUI.ShowSkill(true);
        }

        /// <summary>
        /// Only the "on" event does anything; an "off" event never sends.
        /// </summary>
        private void OnSkillChange(bool selected, byte idx)
        {
            if (selected)
            {
                PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
                // Picking the acquired slot with no acquired skill forces the innate toggle back
                // on and shows a warning. That assignment re-enters this method with idx 0, which
                // sends only if SkillSelectedIdx is not already 0.
                if (idx == 1 && showPet.AcquiredSkillId == 0)
                {
                    mInnateSkill.mUsedSkill.isOn = true;
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning,
                        GText.Get(370950));
                    return;
                }
                if (showPet.SkillSelectedIdx != idx)
                {                  
                    // The request is word RealIdx, then byte slot, sent as SendMsg(26, 8).
                    TPacket.PushWord(showPet.RealIdx);
                    TPacket.PushByte(idx);
                    GSocket.SendMsg(26, 8);
                }
            }
        }

        /// <summary>
        /// 10000 means full (100.00%), so a full pet gets a warning and no query. Otherwise the
        /// price query is sent and the flow continues in UIQueryCallBack when the reply arrives.
        /// </summary>
        private void OnAddStamina()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Stamina == 10000)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(370948));
            }
            else
            {
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PetBuyStamina, UIQueryCallBack);
            }
        }

        /// <summary>
        /// Ignores failed or null replies and handles each returned id. Only PetBuyStamina opens a
        /// prompt, which shows the bag count of item 11902 and the next price from UIConsumeSys,
        /// with CancelAddStamina and SendAddStamina as its two callbacks.
        /// </summary>
        private void UIQueryCallBack(bool success, EUISell[] id)
        {
            if (!success)
            {
                return;
            }
            if (id == null)
            {
                return;
            }

            for (int i = 0; i < id.Length; i ++)
            {
                EUISell data = id[i];
                switch (data)
                {
                    case EUISell.Promote:
                        break;
                    case EUISell.PetBuyStamina:
                        string msg = GText.Get(370938);
                        ushort num = GFunction.GetBagItemTotalNum((ushort)11902);
                        {
                            string toolTip = string.Format(GText.Get(370847), num);
                            Singleton<GMessage>.Inst.ShowPromptMessageBox(msg,
                                toolTip, string.Empty, GFunction.GetItemIcon(1),
                                Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.PetBuyStamina).ToString(),
                                GText.Get(370848),null,0, CancelAddStamina, 0, string.Empty, SendAddStamina, 0, string.Empty);
                            // Once the prompt is built, its element positions are adjusted, but
                            // only if the shared message box instance exists.
                            UI001_PublicInquiry publicInquiry = Singleton<GMessage>.Inst.uiMessageBox;
                        if(publicInquiry != null)
                                publicInquiry.SetPromptInquiryInfoPos(new Vector3(0,17.4f), new Vector3(-44f, -48.7f),new Vector3(95f,-54.1f));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 取消花费
        /// </summary>
        /// <param name="Obj"></param>
        /// <param name="tagIndex"></param>
        private void CancelAddStamina(GameObject Obj, int tagIndex)
        {
        }

        /// <summary>
        /// 花费
        /// </summary>
        /// <param name="Obj"></param>
        /// <param name="tagIndex"></param>
        private void SendAddStamina(GameObject Obj, int tagIndex)
        {
            // With no item 11902 in the bag and a positive tagIndex, the purchase goes through
            // Send_UIConsume for this pet. Otherwise one item is used via SendMsg(3, 71) with the
            // item RealIdx, item ID, pet RealIdx and byte 1. If the bag holds no stack of that
            // item, nothing is sent.
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            ushort itemNum = GFunction.GetBagItemTotalNum((ushort)11902);
            if (itemNum <= 0 && tagIndex > 0)
            {
                TPacket.SendBufToTemp();
                Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PetBuyStamina, TPacket.TempBuf, null, showPet.RealIdx);
            }
            else
            {
                //使用体力恢复道具
                ItemInfo[] itemAy = GFunction.GetBagItemStackAy(11902);
                if (itemAy.Length > 0)
                {
                    //第一个道具视为列表最后一个
                    ItemInfo item = itemAy[itemAy.Length - 1];
                    TPacket.PushWord(item.RealIdx);
                    TPacket.PushWord(item.ID);
                    TPacket.PushWord(showPet.RealIdx);
                    TPacket.PushByte((sbyte)1);
                    GSocket.SendMsg(3, 71);
                }
            }
        }
    }

    /// <summary>
    /// Fate tie pop-up showing the warrior this pet is bound to and the two attribute bonuses of
    /// the tie.
    /// </summary>
    [Serializable]
    public class sLink
    {
        [SerializeField]
        private GameObject mSelf;
        [SerializeField]
        private Text mTxtTitle;
        [SerializeField]
        private sPetIcon mPetIcon;
        [SerializeField]
        private Image mWarriorIcon;
        [SerializeField]
        private Image mWarriorIconColor;
        [SerializeField]
        private Button mBtnClose;
        [SerializeField]
        private Button mBtnEquip;
        [SerializeField]
        private Text[] mTxtAttrName;
        [SerializeField]
        private Text[] mTxtAttrValue;

        public bool IsShow
        {
            get { return mSelf.activeSelf; }
        }

        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mBtnEquip.onClick.RemoveAllListeners();
            mBtnEquip.onClick.AddListener(OnEquipPet);
            mSelf.SetActive(false);
        }

        /// <summary>
        /// Any missing piece (empty pet, warrior id 0 or tie id 0) returns before anything is drawn
        /// or the model is hidden, so the pop-up just stays closed.
        /// </summary>
        public void Show()
        {
            //获取宠物数据及羁绊数据
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Id == 0) { return; }
            sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(showPet.FateWarriorId);
            if (warriorData.ID == 0) { return; }
            sTiesType tiesData = Singleton<GData>.Inst.GetTiesData(showPet.FateTieId);
            if (tiesData.ID == 0) { return; }
            //刷新UI界面数据
            mWarriorIcon.overrideSprite = GFunction.GetWarriorIcon(warriorData.ID);
            mWarriorIconColor.color = GFunction.GetWarColorLv(warriorData.Rarity);
            mTxtTitle.text = string.Format(GText.Get(370916), GText.Get(warriorData.Name));
            PetIconManager.ProcessNormal(ref mPetIcon, showPet);
            mTxtAttrName[0].text = GFunction.ItemEffect(tiesData.AddID1);
            // Bonus ids up to 29 print the raw value. Higher ids treat the value as tenths and
            // print a floored percent: AddValue 155 gives 15.5, shown as "15%".
            if (tiesData.AddID1 <= 29)
            {
                mTxtAttrValue[0].text = tiesData.AddValue1.ToString();
            }
            else
            {
                mTxtAttrValue[0].text = Mathf.FloorToInt(tiesData.AddValue1 / 10.0f).ToString() + "%";
            }
            mTxtAttrName[1].text = GFunction.ItemEffect(tiesData.AddID2);
            if (tiesData.AddID2 <= 29)
            {
                mTxtAttrValue[1].text = tiesData.AddValue2.ToString();
            }
            else
            {
                mTxtAttrValue[1].text = Mathf.FloorToInt(tiesData.AddValue2 / 10.0f).ToString() + "%";
            }
            //取消右侧模型显示
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel(false);
            //打开UI
            mSelf.SetActive(true);
        }

        /// <summary>
        /// Hides the pop-up and brings the model back.
        /// </summary>
        private void OnBtnClose()
        {
            mSelf.SetActive(false);
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel();
        }

        /// <summary>
        /// Opens the role list in its Pet_Ties mode with the fate warrior id. Only this pop-up is
        /// closed here; the model is not restored before the page changes.
        /// </summary>
        private void OnEquipPet()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Id == 0 || showPet.FateWarriorId == 0)
            {
                return;
            }
            mSelf.SetActive(false);            
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.RoleList, (int)UI016_RoleList.eUIKind.Pet_Ties, showPet.FateWarriorId);

        }
    }

    /// <summary>
    /// Growth upgrade pop-up comparing the current and next GrowLv values, with the cost and an
    /// upgrade button that is disabled at the cap.
    /// </summary>
    [Serializable]
    public class sNextLevel
    {
        [Serializable]
        private struct sPetBaseAttr
        {
            [SerializeField]
            public GameObject mSelf;
            [SerializeField]
            public Text mAttrName;
            [SerializeField]
            public Text mOrgAttr;
            [SerializeField]
            public Text mNextAttr;
           
        }

        [SerializeField]
        private GameObject mSelf;
        [SerializeField]
        private Button mBtnClose;
        [SerializeField]
        private Button mBtnCancel;
        [SerializeField]
        private Button mBtnLvUp;
        [SerializeField]
        private Text mTxtMoney;
        [SerializeField]
        private Text mOrgGrowLv;
        [SerializeField]
        private Text mNextNextGrowLv;
        /// <summary>
        /// Show writes indexes 0 to 2 without checking the length, so at least three rows must be
        /// assigned.
        /// </summary>
        [SerializeField]
        private sPetBaseAttr[] mBaseAttrAy;

        public bool IsShow
        {
            get { return mSelf.activeSelf; }
        }

        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mBtnCancel.onClick.RemoveAllListeners();
            mBtnCancel.onClick.AddListener(OnBtnCancel);
            mBtnLvUp.onClick.RemoveAllListeners();
            mBtnLvUp.onClick.AddListener(OnLvUp);
            mSelf.SetActive(false);
        }

        /// <summary>
        /// Below the cap, the reinforce id for the next level is looked up. If
        /// TryGetPetReinforceById fails, the method returns and the pop-up stays closed with the
        /// model still visible.
        /// </summary>
        public void Show()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Id == 0) { return; }
            if (showPet.GrowLv < GConst.PET_MAX_GROW_LEVEL[showPet.Evolution])
            {
                byte nextLevelReinforceId = Singleton<PetSys>.Inst.GetGrowReinforceId((byte)(showPet.GrowLv + 1), showPet.Evolution);
                sPetReinforce levelSum;
                if (Singleton<GData>.Inst.TryGetPetReinforceById(nextLevelReinforceId, out levelSum))
                {
                    //刷新成长数据
                    mOrgGrowLv.text = "+" + showPet.GrowLv;
                    mNextNextGrowLv.text = "+" + (showPet.GrowLv + 1);
                    //数值刷新
                    float orgBaseRate = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate(showPet.GrowLv, showPet.Evolution, showPet.ColorLv);
                    // Both columns use the same floor(original × rate) as sRight and differ only
                    // in GrowLv. With original 120 and rates 1.25 and 1.30, the row shows 150 then
                    // 156.
                    float nextBaseRate = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate((byte)(showPet.GrowLv + 1), showPet.Evolution, showPet.ColorLv);

                    for (byte i = 0; i < 3; i++)
                    {
                        byte attr = showPet.GetBaseAttrKind(i);
                        if (attr == 0)
                        {
                            mBaseAttrAy[i].mSelf.SetActive(false);
                        }
                        else
                        {
                            mBaseAttrAy[i].mAttrName.text = GFunction.ItemEffect(attr);
                            //刷新基准属性加成
                            UInt16 orgTotal = showPet.GetOrgBaseAttrValue(i);
                            // 修改基础属性显示为向下取整
                            mBaseAttrAy[i].mOrgAttr.text = ((uint)Math.Floor(orgTotal * orgBaseRate)).ToString();
                            mBaseAttrAy[i].mNextAttr.text = ((uint)Math.Floor(orgTotal * nextBaseRate)).ToString();
                            mBaseAttrAy[i].mSelf.SetActive(true);
                        }
                    }

                    //刷新养成花费
                    mTxtMoney.text = levelSum.mNeedMoney.ToString();
                    // Sprite and interactable are set together in both branches, because a pop-up
                    // last drawn for a capped pet would otherwise keep the disabled button.
                    mBtnLvUp.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                    mBtnLvUp.interactable = true;
                }
                else
                {
                    return;
                }
            }
            else
            {
                //刷新数据为满属性
                mOrgGrowLv.text = "+" + showPet.GrowLv;
                // At the cap, both level labels and both value columns show the current figures,
                // and the cost reads "0".
                mNextNextGrowLv.text = "+" + showPet.GrowLv;

                float orgBaseRate = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate(showPet.GrowLv, showPet.Evolution, showPet.ColorLv);

                for (byte i = 0; i < 3; i++)
                {
                    byte attr = showPet.GetBaseAttrKind(i);
                    if (attr == 0)
                    {
                        mBaseAttrAy[i].mSelf.SetActive(false);
                    }
                    else
                    {
                        mBaseAttrAy[i].mAttrName.text = GFunction.ItemEffect(attr);
                        //刷新基准属性加成
                        UInt16 orgTotal = showPet.GetOrgBaseAttrValue(i);
                        // 修改基础属性显示为向下取整
                        mBaseAttrAy[i].mOrgAttr.text = ((uint)Math.Floor(orgTotal * orgBaseRate)).ToString();
                        mBaseAttrAy[i].mNextAttr.text = ((uint)Math.Floor(orgTotal * orgBaseRate)).ToString();
                        mBaseAttrAy[i].mSelf.SetActive(true);
                    }
                }

                //刷新养成花费
                mTxtMoney.text = "0";
                mBtnLvUp.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                mBtnLvUp.interactable = false;
            }
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel(false);
            mSelf.SetActive(true);
        }

        /// <summary>
        /// The request body is byte 1, word RealIdx, then the reinforce id for GrowLv + 1 widened
        /// to a word, sent as SendMsg(26, 7). The button is non-interactable at the cap, so a click
        /// reaches this only below it. The pop-up closes and the model returns without waiting for
        /// a reply.
        /// </summary>
        private void OnLvUp()
        {
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);            
            byte growReinforceId = Singleton<PetSys>.Inst.GetGrowReinforceId((byte)(showPet.GrowLv + 1), showPet.Evolution);            
            TPacket.PushByte((sbyte)1);
            TPacket.PushWord(showPet.RealIdx);
            TPacket.PushWord((Int16)growReinforceId);
            GSocket.SendMsg(26, 7);
            mSelf.SetActive(false);
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel();
        }

        private void OnBtnClose()
        {
            mSelf.SetActive(false);
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel();
        }
        /// <summary>
        /// Cancel does exactly what close does.
        /// </summary>
        private void OnBtnCancel()
        {
            mSelf.SetActive(false);
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel();
        }
    }

    /// <summary>
    /// Skill detail pop-up for either the innate skill, which is read-only, or the acquired skill,
    /// which adds a select button leading to the pet-skill bag.
    /// </summary>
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
        private Button mBtnSelect;
        [SerializeField]
        private ScrollRect mScroll;

        private UInt16 mSkillId;

        public bool IsShow
        {
            get { return mSelf.activeSelf; }
        }

        /// <summary>
        /// Stores the mode of the last successful open so RefreshShow can redraw the pop-up in the
        /// same mode. An early return in Show leaves the previous value in place.
        /// </summary>
        public bool CanChabgeSkill { get; private set; }

        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mBtnSelect.onClick.RemoveAllListeners();
            mBtnSelect.onClick.AddListener(OnBtnSelect);
            mSelf.SetActive(false);
        }

        public void Show(bool canChabgeSkill)
        {            
            PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
            if (showPet.Id == 0)
            {
                return;
            }
            // The changeable view is only for the acquired skill and opens from Blue evolution
            // upward. A lower evolution leaves the popup closed.
            if (canChabgeSkill)
            {
                if (showPet.Evolution < (byte)EPetEvolution.Blue)
                {
                    return;
                }
                mSkillId = showPet.AcquiredSkillId;
            }
            else
            {
                mSkillId = showPet.InnateSkillId;
            }
            sSkillType skill = Singleton<GData>.Inst.GetSkillData(mSkillId);
            mSkillName.text = GText.Get(skill.Name);
            // Skill ID 0 hides the icon. An existing skill with Icon 0 keeps the image visible
            // with no sprite override.
            if (skill.ID == 0)
            {
                mSkillIcon.gameObject.SetActive(false);
            }
            else if (skill.Icon > 0)
            {

                mSkillIcon.overrideSprite = GFunction.GetSkillIcon(skill.Icon);
                mSkillIcon.gameObject.SetActive(true);
            }
            else
            {
                mSkillIcon.overrideSprite = null;
                mSkillIcon.gameObject.SetActive(true);
            }
            mSkillColor.overrideSprite = GFunction.GetColorLvIcon((byte)(skill.Rank + 1));
            mSkillRange.text = string.Format(GText.Get(21450),GText.Get(skill.RangeInfo));
            mSkillCD.text = string.Format(GText.Get(21451),skill.CountDown.ToString());
            mSkillRank.overrideSprite = GFunction.GetLvRankIcon((byte)(skill.Rank + 1));
            mSkillInfo.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(skill.ID, 1);
            // The select button appears only in changeable mode, which Show reaches only at Blue
            // evolution or above.
            mBtnSelect.gameObject.SetActive(canChabgeSkill);
            mScroll.verticalNormalizedPosition = 1;
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel(false);
            mSelf.SetActive(true);
            CanChabgeSkill = canChabgeSkill;
        }

        private void OnBtnClose()
        {
            Singleton<PetSys>.Inst.PetInfoUI.ShowPetModel();
            mSelf.SetActive(false);            
        }

        /// <summary>
        /// Opens the pet-skill bag and leaves this pop-up open.
        /// </summary>
        private void OnBtnSelect()
        {
            Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.BagPetSkill);
        }
    }
    #endregion

    #region 系统函数

    /// <summary>
    /// Runs once from OnLoadComplete. Besides wiring buttons, it hides the four pop-ups and
    /// initialises mScroll before any CommonExpand in InitShow or RefreshShow.
    /// </summary>
    private void Init()
    {
        mTop.Init();
        mScroll.Init();
        mMind.Init();
        mNextLevel.Init();
        mSkill.Init();
        mLink.Init();
        mRight.Init();
        mHint.Init();
    }

    /// <summary>
    /// Redraws only the centre and right regions. The list and any open pop-up are handled by the
    /// callers.
    /// </summary>
    public void ShowPet()
    {
        mMind.Show();
        mRight.Show();
    }

    /// <summary>
    /// The pop-ups reach this through PetSys.PetInfoUI, and it forwards to sMind, which owns the
    /// render-texture calls.
    /// </summary>
    public void ShowPetModel(bool active = true)
    {
        mMind.ShowPetModel(active);
    }

    public void ShowTies()
    {
        mLink.Show();
    }

    public void ShowGrowLv()
    {
        mNextLevel.Show();
    }

    public void ShowSkill(bool canChangeSkill)
    {
        mSkill.Show(canChangeSkill);
    }

    public void ShowHint()
    {
        mHint.Show();
    }
    
     //列表滚动视图刷新
    public void RefreshScrollData()
    {
        mScroll.RefreshData();
    }

    /// <summary>
    /// Rebuilds the list and the detail view from fresh pet data, keeping the current selection
    /// where it is still valid.
    /// </summary>
    public void RefreshShow()
    {
        Singleton<PetSys>.Inst.UpdatePetInfoAy(255);

        //当前选中宠物的realidx同步 此处目的用于左侧（滚动条）图标强制刷新后的界面输出
        var temp = Singleton<PetSys>.Inst.SelectedPetRealIdx;
        Singleton<PetSys>.Inst.SelectedPetRealIdx = temp;

        // The lookup runs first; the index then falls back to 0 when it equals 0xffff, when the
        // lookup returned null, or when the pet's Id is 0.
        PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
        if(Singleton<PetSys>.Inst.SelectedPetInfoIdx == 0xffff ||
            showPet == null || showPet.Id == 0)
        {
            Singleton<PetSys>.Inst.SelectedPetInfoIdx = 0;
            showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx); 
        }
        // After the list is expanded, an index at or past GetPetCount is set to 0; with 5 pets,
        // index 5 becomes 0. MoveToSomeOneForOneUnit then gets a valid index before RefreshData
        // redraws the cells.
        mScroll.CommonExpand((int)EScrollRectCell.UI148);
        if (Singleton<PetSys>.Inst.SelectedPetInfoIdx >= Singleton<PetSys>.Inst.GetPetCount())
        {
            Singleton<PetSys>.Inst.SelectedPetInfoIdx = 0;
        }

        mScroll.MoveToSomeOneForOneUnit(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
        mScroll.RefreshData();
        ShowPet();
        // An open skill pop-up is redrawn in its stored mode so it reflects the updated pet. The
        // other pop-ups are left as they are.
        if (mSkill.IsShow)
        {
            mSkill.Show(mSkill.CanChabgeSkill);
        }

        //隐藏右侧宠物模型
        ShowPetModel(!(mSkill.IsShow || mLink.IsShow ||
            mNextLevel.IsShow || mHint.IsShow));
    }

    public void ShowReinforceEffect()
    {
        mMind.ShowReinforceEffect();
    }

    /// <summary>
    /// Stores the warrior that OnBtnEquip will hand the selection to (0xff for none) and reloads
    /// the pet array. It then expands the list, clamps the index, positions and refreshes the list,
    /// and finally draws the pet. Unlike RefreshShow, it does not fall back when the selected entry
    /// is empty or null.
    /// </summary>
    private void InitShow(byte warriorIdx = 0xff)
    {
        Singleton<PetSys>.Inst.SelectedWarrior = warriorIdx;
        Singleton<PetSys>.Inst.UpdatePetInfoAy(255);
        var temp = Singleton<PetSys>.Inst.SelectedPetRealIdx;
        Singleton<PetSys>.Inst.SelectedPetRealIdx = temp;
        mScroll.CommonExpand((int)EScrollRectCell.UI148);
        if (Singleton<PetSys>.Inst.SelectedPetInfoIdx >= Singleton<PetSys>.Inst.GetPetCount())
        {
            Singleton<PetSys>.Inst.SelectedPetInfoIdx = 0;
        }
        mScroll.MoveToSomeOneForOneUnit(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
        mScroll.RefreshData();
        PetInfo showPet = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
        ShowPet();
    }
    #endregion
    /// <summary>
    /// Per-frame hook that refreshes the currency labels and advances sMind's effect countdown;
    /// that countdown moves only when this method runs.
    /// </summary>
    private void Update()
    {
        mTop.UpdateMoney();
        mMind.Update();
    }

    #region 虚函数重载
    /// <summary>
    /// Opening starts from InitShow with no warrior. Closing resets the selected index to 0 and the
    /// warrior to 255, so the next opening starts at the first pet.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        //界面刷新至初始状态
        if (isShow)
        {
            InitShow();
        }
        else
        {
            Singleton<PetSys>.Inst.SelectedPetInfoIdx = 0;
            Singleton<PetSys>.Inst.SelectedWarrior = 255;
        }
    }
    /// <summary>
    /// The first page argument, if present, is the warrior index narrowed to byte, so 3 stays 3. An
    /// empty array keeps 255, the same "none" value the parameterless path passes as 0xff.
    /// </summary>
    protected override void OnShow(Int32[] pageAy)
    {     
        byte warriorIdx = 255;
        if (pageAy.Length > 0)
            warriorIdx = (byte)pageAy[0];
        InitShow(warriorIdx);
    }

    protected override void OnLoadComplete()
    {
        Init();
    }

    public override string ResName
    {
        get
        {
            return "UI148";
        }
    }
    #endregion
}
