/*
 * Drives the on-screen side of one combatant in a turn-based battle. It keeps display copies of HP
 * and SP, animates and moves the model with DOTween, spawns effects and floating texts, and hands
 * the model back to RoleFactory when the body dies or leaves. Most Step methods take one
 * sFightInfo, act on this body and on every defender in its DefAy list, and return a wait time for
 * the caller. An attack runs Start, Ani, Hurt, then Complete, and the Unite and AtkBack chains
 * follow the same pattern. During hits, HP is adjusted locally through DecHp and AddHp; the
 * Complete steps and AfterHurtHandle then overwrite it from BattleSys data before the death checks
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 战斗表现角色行为
/// </summary>
public class BatBody : IBattleShow
{
    #region 变量
    #region 静态不变数据
    private const float DIE_FADEOUT_TIME = 0.4f;
    /// <summary>
    /// Duration in seconds of each leg of the dodge or catch-fail backstep, so the full
    /// out-and-back takes 0.4 s.
    /// </summary>
    private const float DODGE_MOVE_TIME = 0.2f;
    /// <summary>
    /// Skill name text number for which ShowSkillBubble shows no bubble.
    /// </summary>
    private const ushort COMON_SKILL_ID = 63021;
    #endregion

    #region 角色数据
    private byte mCID;
    private byte mWID;
    /// <summary>
    /// Counts DefDmgHeal calls since AfterHurtHandle last reset it; compared with HitNum to spot
    /// the last hit of an action.
    /// </summary>
    private byte mHitCount;

    /// <summary>
    /// Display HP pair: changed locally per hit and overwritten from BattleManData.NowHp after each
    /// exchange.
    /// </summary>
    private uint mFullHp;
    private uint mCurrentHp;
    /// <summary>
    /// Key for the BattleSys.GetBattleManData(int) overload and for the BattleUI warrior and info
    /// entries; separate from the CID/WID slot lookup.
    /// </summary>
    private int mDataID;
    /// <summary>
    /// Appearance id passed to PlayTalking for ult voice lines; ChangeAppearance replaces it.
    /// </summary>
    private ushort mApprID;
    /// <summary>
    /// When set, ShowPrizeAppr runs on death (CheckDefDie, CheckAtkDie) or on LeaveBattleShow.
    /// </summary>
    public bool HasPrize;

    /// <summary>
    /// Raw SP; SpRatio treats 10000 as a full bar.
    /// </summary>
    public ushort CurrentSP;
    /// <summary>
    /// Set by SetBodyData from the appearance table, scaled by 0.1.
    /// </summary>
    public float BodyPatch;
    public float WeaponRange;
    /// <summary>
    /// Backing flag for IsActive; ClearModel and Clear reset it to false.
    /// </summary>
    private bool mIsActive;
    private bool mIsDie;
    /// <summary>
    /// Set by a successful catch hit; AfterHurtHandle then removes the model at once and skips the
    /// death check.
    /// </summary>
    private bool mIsCatch;
    /// <summary>
    /// True from PreMove until the win pose's callback or a MoveToTarget completion clears it.
    /// </summary>
    private bool mIsMoveShow;
    /// <summary>
    /// When true, CheckDefDie clears the model at once instead of waiting for ModelCtrl.Dead to
    /// call back; Clear resets it.
    /// </summary>
    private bool mIsFadeOut;
    /// <summary>
    /// Last world or local target handed to a move tween; StepGuardCheck writes it on other bodies
    /// too.
    /// </summary>
    private Vector3 mNextPostion;
    public string Name;

    private RoleController mRole;
    /// <summary>
    /// Knock-away sequence (spin or arc) started by DefDmgHeal; killed before a new one starts and
    /// by Clear.
    /// </summary>
    private Sequence mSeq;
    /// <summary>
    /// Looping outline pulse from ShowOutlineGlint; killed by SetOutLine(false) and Clear.
    /// </summary>
    private Sequence mOutlineSeq;
    /// <summary>
    /// One-shot timer that restores the base colour 0.3 s after ShowBaseColor.
    /// </summary>
    private Sequence mColorSeq;
    /// <summary>
    /// Pooled selection effect; ClearTargetEffect returns it to EffectSys.
    /// </summary>
    private EffectData mTargetEffect;
    /// <summary>
    /// Collider added by ShowTargetEffect; ClearModel destroys it.
    /// </summary>
    public BoxCollider TargetBox;
    private BattleManData mSelfBattleManData;
    #endregion
    #endregion
    #region 事件与委托

    #region 敌我攻防行为委托
    /// <summary>
    /// Signature shared by the Step methods: one sFightInfo in, a wait time in seconds out.
    /// </summary>
    public delegate float ActionStep(sFightInfo info);

    #endregion
    #endregion 事件与委托
    #region 属性
    /// <summary>
    /// Cached record for this body's CID/WID slot. It is fetched again when the cache is empty or
    /// its CID or WID no longer match, so a WID change through the setter is picked up on the next
    /// read.
    /// </summary>
    private BattleManData SelfBattleManData
    {
        get
        {
            if (mSelfBattleManData == null || this.mCID != mSelfBattleManData.CID || this.mWID != mSelfBattleManData.WID)
            {
                mSelfBattleManData = MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mCID, this.mWID);
            }
            return mSelfBattleManData;
        }
    }
    /// <summary>
    /// 安装状态 0己方1敌方
    /// </summary>
    public byte CID { get { return mCID; } }
    /// <summary>
    /// 当前方阵位置 0~4
    /// </summary>
    public byte WID {
        get { return mWID; }
        // Writable so the body can move to another formation slot; SelfBattleManData and
        // GetBattlePointPos follow the new value.
        set { mWID = value; }
    }
    /// <summary>
    /// 满血量
    /// </summary>
    public uint FullHp
    {
        get { return mFullHp; }
        set { mFullHp = value; }
    }
    /// <summary>
    /// 当前血量
    /// </summary>
    public uint CurrentHp
    {
        get
        {
            return mCurrentHp;
        }
        set
        {
            if (mCurrentHp < 0)
            {
                mCurrentHp = 0;
            }
            else
            {
                mCurrentHp = value;
            }
        }
    }
    /// <summary>
    /// 当前血量比例
    /// </summary>
    public float HpRatio
    {
        get
        {
            // Returns 1 when full HP is 0, which avoids dividing by zero, or when current HP
            // exceeds full. For example, 450/1000 gives 0.45 and 1200/1000 gives 1.
            if (FullHp == 0 || (float)CurrentHp / FullHp > 1)
            {
                return 1f;
            }
            else
            {
                return (float)CurrentHp / FullHp;
            }
        }
    }
    /// <summary>
    /// 当前SP比例
    /// </summary>
    public float SpRatio
    {
        get
        {
            // Clamped to 1: 2500 gives 0.25, and 12000 gives 1.
            if (CurrentSP / 10000f > 1)
            {
                return 1f;
            }
            else
            {
                return CurrentSP / 10000f;
            }
        }
    }
    /// <summary>
    /// 角色实例
    /// </summary>
    public RoleController Role
    {
        get { return mRole; }
        set { mRole = value; }
    }
    /// <summary>
    /// 角色模型控制器
    /// </summary>
    public ModelController ModelCtrl
    {
        get
        {
            // Without a role there is no model; most methods below check this and return early.
            if (mRole == null)
            {
                return null;
            }
            return mRole.modelController;
        }
    }
    /// <summary>
    /// 是否移动动画
    /// </summary>
    public bool IsMoveShow
    {
        get
        {
            return mIsMoveShow;
        }
        set
        {
            mIsMoveShow = value;
        }
    }
    /// <summary>
    /// 是否死亡
    /// </summary>
    public bool IsDie {
        get {
            return mIsDie;
        }
        set {
            mIsDie = value;
        }
    }
    /// <summary>
    /// 战斗对象激活
    /// </summary>
    public bool IsActive
    {
        // Reads false whenever there is no model, whatever the flag holds.
        get { return ModelCtrl != null && mIsActive; }
        set
        {
            mIsActive = value;
            // The flag is always stored, but the GameObject is toggled only when a model exists.
            if (ModelCtrl)
            {
                ModelCtrl.gameObject.SetActive(mIsActive);
            }
        }
    }
    /// <summary>
    /// 目标位置
    /// </summary>
    public Vector3 NextPostion { get { return mNextPostion; } set { mNextPostion = value; } }
    #endregion 属性

    #region 公共方法

    #region 基础数据相关
    /// <summary>
    /// 初始化角色属性
    /// </summary>
    public void SetBodyData(int id, sBattleManInfo manInfo)
    {
        // Copies identity and HP from the server record. CurrentHp goes through the property
        // setter, while the other fields are written directly.
        mDataID = id;
        mCID = manInfo.CID;
        mWID = manInfo.WID;
        Name = manInfo.Name;

        mApprID = manInfo.ModelAppr;
        FullHp = manInfo.ManAtrr.Atrr.Hp;
        CurrentHp = manInfo.BattleInfo.NowHp;
        HasPrize = manInfo.HasPrize;

        // Table values are scaled by 0.1, so a stored 25 becomes 2.5.
        BodyPatch = 0.1f * Singleton<GData>.Inst.GetSimpleAppearanceData(manInfo.ModelAppr).BodyPatch;
        WeaponRange = 0.1f * Singleton<GData>.Inst.GetSimpleAppearanceData(manInfo.ModelAppr).WeaponRange;
    }

    /// <summary>
    /// 角色扣血
    /// </summary>
    public void DecHp(uint value)
    {
        // Stops at zero instead of wrapping the unsigned value: DecHp(300) on 200 HP gives 0, and
        // on 500 HP gives 200.
        if (value > mCurrentHp)
        {
            mCurrentHp = 0;
        }
        else
        {
            mCurrentHp = mCurrentHp - value;
        }
    }

    /// <summary>
    /// 角色回血
    /// </summary>
    public void AddHp(uint value)
    {
        mCurrentHp = mCurrentHp + value;
        // Capped at full HP: 900 + 300 with a full HP of 1000 gives 1000.
        if (mCurrentHp > mFullHp)
        {
            mCurrentHp = mFullHp;
        }
    }

    /// <summary>
    /// 从战斗数据设置当前血量
    /// </summary>
    public void SetDataHp(uint dataHp)
    {
        // Overwrites HP without clamping, then pushes the new ratio to the UI bars and the HUD.
        mCurrentHp = dataHp;
        ShowHpChange();
    }

    /// <summary>
    /// 从战斗数据设置当前SP
    /// </summary>
    public void SetDataSp(ushort dataSp)
    {
        // Stores SP and refreshes the warrior SP bar, which happens only for CID 0.
        CurrentSP = dataSp;
        ShowSPChange();
    }
    #endregion

    #region 防御者表现行为
    /// <summary>
    /// 防御者表现-剩余防守行为表现
    /// </summary>
    public float LeftDefHurt(sDefInfo def)
    {
        // Returns how long the caller should wait; with no queued effects there is nothing to
        // show, so it returns 0.
        if (def.EffectAy.Count == 0)
        {
            return 0f;
        }

        switch (def.DefType)
        {
            case EDefType.Dodge:
                // Dodge slides the model 0.5 back on local z over 0.2 s, then tweens it to the
                // local origin. The caller waits one freeze time.
                Vector3 backToPos = new Vector3(ModelCtrl.transform.localPosition.x, ModelCtrl.transform.localPosition.y, ModelCtrl.transform.localPosition.z - 0.5f);
                DOTween.To(() => ModelCtrl.transform.localPosition, (Vector3 value) => { ModelCtrl.transform.localPosition = value; }, backToPos, DODGE_MOVE_TIME).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    DOTween.To(() => ModelCtrl.transform.localPosition, (Vector3 value) => { ModelCtrl.transform.localPosition = value; }, Vector3.zero, DODGE_MOVE_TIME).SetEase(Ease.Linear);
                });
                return MonoSingleton<BattleActShow>.Inst.ActFreezeTime;
            // StepBack motion is driven by StepGuardCheck, so no wait is added here.
            case EDefType.StepBack:
                return 0f;
            default:
                // Effects play one after another inside ShowHurtEffect. The wait is one freeze
                // time per entry, e.g. 3 entries at 0.5 s give 1.5 s; entries that ShowHurtEffect
                // skips take no time there.
                CoroutineMgr.StartCoroutineEx(ShowHurtEffect(def.EffectAy));
                return def.EffectAy.Count * MonoSingleton<BattleActShow>.Inst.ActFreezeTime;
        }
    }
    /// <summary>
    /// 防御者表现-防守者受击命中处理
    /// </summary>
    public void DefDmgHeal(bool ShowHit, int hitFly, sSkillLight HitLight, sDefInfo def, int HitNum, byte cameraKind)
    {
        // Floating texts for this hit. The catch cases reserve one extra leading slot for a status
        // line.
        UI011_Battle.sTextData[] textData = null;

        // Called once per hit event of an action, HitNum times in total when driven by animation
        // events, or once with HitNum 1 otherwise.
        mHitCount++;
        switch (def.DefType)
        {
            // None, Dodge and StepBack return before the knock-away block, so they never fly.
            case EDefType.None://不做任何显示
                return;
            case EDefType.Dodge:
                // Same backstep as in LeftDefHurt, here with a single dodge text.
                Vector3 backToPos = new Vector3(ModelCtrl.transform.localPosition.x, ModelCtrl.transform.localPosition.y, ModelCtrl.transform.localPosition.z - 0.5f);
                DOTween.To(() => ModelCtrl.transform.localPosition, (Vector3 value) => { ModelCtrl.transform.localPosition = value; }, backToPos, DODGE_MOVE_TIME).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    DOTween.To(() => ModelCtrl.transform.localPosition, (Vector3 value) => { ModelCtrl.transform.localPosition = value; }, Vector3.zero, DODGE_MOVE_TIME).SetEase(Ease.Linear);
                });
                textData = new UI011_Battle.sTextData[1];
                textData[0] = UI011_Battle.CreateData(EHurtType.Dodge, string.Empty, string.Empty);
                CoroutineMgr.StartCoroutineEx(MonoSingleton<BattleSys>.Inst.BattleUI.ShowDamageText(this, textData));
                return;
            case EDefType.StepBack:
                return;
            default:
                int step = 0;
                switch (def.CatchKind)
                {
                    case ECatchKind.CatchSuccess:
                        // A successful catch marks the body so AfterHurtHandle removes its model.
                        mIsCatch = true;
                        if (ShowHit)
                        {
                            ModelCtrl.PlayAnimator(EPlayAniType.Hit);
                        }
                        SetHurtLight(HitLight.ID, HitLight.Space, cameraKind);
                        // One-shot effect 1057 at bone slot 2, placed at the bone's world position
                        // instead of parented to it.
                        this.ShowLightEffect(1057, 2, false, false);

                        // Sized DmgNum + HealNum + 1 so index 0 holds the catch status text; step
                        // then becomes 1, and the value loops start from it.
                        textData = new UI011_Battle.sTextData[def.DmgNum + def.HealNum + 1];
                        textData[step] = UI011_Battle.CreateData(EHurtType.Common, GText.Get(20875), string.Empty);
                        step++;

                        break;
                    case ECatchKind.CatchFail:
                        // Catch failure uses the same out-and-back slide as a dodge.
                        Vector3 failPos = new Vector3(ModelCtrl.transform.localPosition.x, ModelCtrl.transform.localPosition.y, ModelCtrl.transform.localPosition.z - 0.5f);
                        DOTween.To(() => ModelCtrl.transform.localPosition, (Vector3 value) => { ModelCtrl.transform.localPosition = value; }, failPos, DODGE_MOVE_TIME).SetEase(Ease.Linear).OnComplete(delegate ()
                        {
                            DOTween.To(() => ModelCtrl.transform.localPosition, (Vector3 value) => { ModelCtrl.transform.localPosition = value; }, Vector3.zero, DODGE_MOVE_TIME).SetEase(Ease.Linear);
                        });

                        textData = new UI011_Battle.sTextData[def.DmgNum + def.HealNum + 1];
                        textData[step] = UI011_Battle.CreateData(EHurtType.Common, GText.Get(20876), string.Empty);
                        step++;
                        break;
                    case ECatchKind.CatchUnable:
                        textData = new UI011_Battle.sTextData[def.DmgNum + def.HealNum + 1];
                        textData[step] = UI011_Battle.CreateData(EHurtType.Common, GText.Get(20874), string.Empty);
                        step++;
                        break;
                    case ECatchKind.CatchNoNum:
                        textData = new UI011_Battle.sTextData[def.DmgNum + def.HealNum + 1];
                        textData[step] = UI011_Battle.CreateData(EHurtType.Common, GText.Get(21467), string.Empty);
                        step++;
                        break;
                    default:
                        // Shield hits show effect 1044 with camera kind 0 instead of the skill's
                        // hit light, and no hit animation.
                        if (def.HurtType == EHurtType.Sheild)
                        {
                            SetHurtLight(1044, 0, 0);
                        }
                        else
                        {
                            if (ShowHit && def.HurtType != EHurtType.DmgNull)
                            {
                                // Before the last hit (mHitCount below HitNum) the Weak pose is
                                // triggered ahead of Hit; on the last hit only Hit plays. The pet
                                // copies both.
                                if (mHitCount < HitNum)
                                {
                                    ModelCtrl.PlayAnimator(EPlayAniType.Weak);
                                    if (SelfBattleManData.Pet.ModelCtrl)
                                    {
                                        SelfBattleManData.Pet.ModelCtrl.PlayAnimator(EPlayAniType.Weak);
                                    }
                                }
                                ModelCtrl.PlayAnimator(EPlayAniType.Hit);
                                if (SelfBattleManData.Pet.ModelCtrl)
                                {
                                    SelfBattleManData.Pet.ModelCtrl.PlayAnimator(EPlayAniType.Hit);
                                }
                            }
                            SetHurtLight(HitLight.ID, HitLight.Space, cameraKind);
                        }
                        // No status slot in the normal case, so step stays 0.
                        textData = new UI011_Battle.sTextData[def.DmgNum + def.HealNum];
                        break;
                }

                // Damage is split over the HitNum events and then over DmgNum texts using integer
                // division. Dmg 1000, HitNum 2 and DmgNum 3 give 1000/2 = 500 and 500/3 = 166, so
                // three texts of 166 appear and 498 is deducted, with the remainder dropped.
                for (int i = step; i < def.DmgNum; i++)
                {
                    textData[i] = UI011_Battle.CreateData(def.HurtType, string.Empty, ((uint)(def.Dmg / HitNum) / def.DmgNum).ToString());
                    DecHp((uint)(def.Dmg / HitNum / def.DmgNum));
                }

                // Healing is split the same way, and AddHp keeps the result at or below full HP.
                for (int i = step; i < def.HealNum; i++)
                {
                    textData[i] = UI011_Battle.CreateData(EHurtType.Heal, string.Empty, ((uint)(def.Heal / HitNum) / def.HealNum).ToString());
                    AddHp((uint)(def.Heal / HitNum / def.HealNum));
                }
                CoroutineMgr.StartCoroutineEx(MonoSingleton<BattleSys>.Inst.BattleUI.ShowDamageText(this, textData));
                // Refreshes the bars from the locally adjusted HP; the authoritative value is
                // applied later by AfterHurtHandle.
                ShowHpChange();
                break;
        }

        // hitFly 1 slides the model 30 back on local z over 2 s, 2 adds an endless spin, and 3
        // follows an arc.
        if (hitFly > 0)
        {
            // Knock-away happens only on a crit that is the last hit of the action and leaves
            // display HP at zero.
            if (def.HurtType == EHurtType.Crit && mHitCount == HitNum && mCurrentHp <= 0)
            {
                // Kills any earlier knock-away sequence before the new one starts.
                ClearSeq(mSeq);
                ModelCtrl.PlayAnimator(EPlayAniType.Weak);

                switch (hitFly)
                {
                    case 1:
                        ModelCtrl.transform.DOLocalMove(new Vector3(0, 0, -30), 2f, false);
                        break;
                    case 2:
                        ModelCtrl.PlayAnimator(EPlayAniType.Weak);
                        ModelCtrl.transform.DOLocalMove(new Vector3(0, 0, -30), 2f, false);
                        // SetLoops(-1) repeats the 0.3 s full turn without end, so the spin stops
                        // only when the sequence is killed, for example by Clear.
                        mSeq = DOTween.Sequence().Pause().SetLoops(-1);
                        mSeq.OnComplete(delegate ()
                        {
                            ClearSeq(mSeq);
                        });
                        mSeq.Append(ModelCtrl.transform.DOLocalRotate(new Vector3(0, 360, 0), 0.3f, RotateMode.FastBeyond360));
                        mSeq.Play();
                        break;
                    case 3:
                        ModelCtrl.PlayAnimator(EPlayAniType.Weak);
                        // Ten points rise one unit per step to a height of 5 at i = 5, then fall
                        // back to 0 at i = 10. They advance 3 units per step toward +z when CID is
                        // 1 and toward -z otherwise, offset from the current world position. For
                        // example, i = 3 gives (0, 3, ±9).
                        Vector3[] path = new Vector3[10];
                        for (int i = 1; i <= 10; i++)
                        {
                            int y;
                            if (i < 6)
                            {
                                y = i;
                            }
                            else
                            {
                                y = 10 - i;
                            }
                            path[i - 1] = new Vector3(0, y, CID == 1 ? i * 3 : i * -3) + ModelCtrl.transform.position;
                        }
                        mSeq = DOTween.Sequence().Pause().SetLoops(1);
                        mSeq.OnComplete(delegate ()
                        {
                            ClearSeq(mSeq);
                        });
                        // Walks the arc over 2 s while the joined rotation makes two full turns in
                        // the first second.
                        mSeq.Append(ModelCtrl.transform.DOPath(path, 2f, PathType.Linear, PathMode.Full3D, 10));
                        mSeq.Join(ModelCtrl.transform.DOLocalRotate(new Vector3(0, 720, 0), 1f, RotateMode.FastBeyond360));
                        mSeq.Play();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Each group starts as its own coroutine, and group starts are spaced ActTextTime apart, so
    /// groups can overlap instead of waiting for the previous one to finish.
    /// </summary>
    private IEnumerator ShowAllHurtEffect(List<List<EffectInfo>> effectAys)
    {
        for (int i = 0; i < effectAys.Count; i++)
        {
            CoroutineMgr.StartCoroutineEx(ShowHurtEffect(effectAys[i]));
            yield return new WaitForSeconds(MonoSingleton<BattleActShow>.Inst.ActTextTime);
        }
    }
    /// <summary>
    /// 显示受击单个被击效果
    /// </summary>
    private IEnumerator ShowHurtEffect(List<EffectInfo> effectAy)
    {
        UI011_Battle.sTextData[] textData;

        // Runs over the list entries in order, showing at most one text per entry.
        for (int i = 0; i < effectAy.Count; i++)
        {
            switch (effectAy[i].EffectType)
            {
                case EEffectType.Attack:
                    // Zero-value Attack and Healthy entries are skipped without showing a text or
                    // waiting.
                    if (effectAy[i].BattleValue == 0)
                    {
                        continue;
                    }
                    textData = new UI011_Battle.sTextData[1];
                    for (int j = 0; j < textData.Length; j++)
                    {
                        textData[j] = UI011_Battle.CreateData(effectAy[i].HurtType, string.Empty, effectAy[i].BattleValue.ToString());
                    }
                    break;
                case EEffectType.Healthy:
                    if (effectAy[i].BattleValue == 0)
                    {
                        continue;
                    }
                    textData = new UI011_Battle.sTextData[1];
                    for (int j = 0; j < textData.Length; j++)
                    {
                        textData[j] = UI011_Battle.CreateData(effectAy[i].HurtType, string.Empty, effectAy[i].BattleValue.ToString());
                    }
                    break;
                case EEffectType.ValueChange:
                    textData = new UI011_Battle.sTextData[1];
                    // A non-negative change gets an explicit plus sign: 5 shows "+5", while -3
                    // shows "-3".
                    if (effectAy[i].BattleValue >= 0)
                    {
                        textData[0] = UI011_Battle.CreateData(effectAy[i].HurtType, effectAy[i].StatusStr, "+" + effectAy[i].BattleValue.ToString());
                    }
                    else
                    {
                        textData[0] = UI011_Battle.CreateData(effectAy[i].HurtType, effectAy[i].StatusStr, effectAy[i].BattleValue.ToString());
                    }
                    break;
                case EEffectType.Buff:
                    textData = new UI011_Battle.sTextData[1];
                    // For buff entries BattleValue holds the buff id, cast to ushort for the table
                    // lookup.
                    sBuffType buffType = Singleton<GData>.Inst.GetBuffData((ushort)effectAy[i].BattleValue);
                    // The buff's light is parented to the bone, and it loops through
                    // SetModelEffect when IsKeepLight is set.
                    this.ShowLightEffect(buffType.LightID, buffType.LightPos, buffType.IsKeepLight, true);
                    textData[0] = UI011_Battle.CreateData(effectAy[i].HurtType, effectAy[i].StatusStr, string.Empty);
                    break;
                default:
                    continue;
            }
            // Each shown entry waits one freeze time before the next one; unknown entry types
            // continue and add no wait.
            CoroutineMgr.StartCoroutineEx(MonoSingleton<BattleSys>.Inst.BattleUI.ShowDamageText(this, textData));
            yield return new WaitForSeconds(MonoSingleton<BattleActShow>.Inst.ActFreezeTime);
        }
    }

    /// <summary>
    /// 设置受击光效-会修改摄像机特效
    /// </summary>
    private void SetHurtLight(ushort id, byte bonePlace, byte cameraKind)
    {
        // Applies the camera effect first, then a non-looping light at the given bone.
        MonoSingleton<BattleActShow>.Inst.CameraEffect(cameraKind);
        this.ShowLightEffect(id, bonePlace, false);
    }


    /// <summary>
    /// 显示模型光效
    /// </summary>
    public void ShowLightEffect(ushort id, byte bonePlace, bool isLoop,bool setParent=true)
    {
        // An id of 0 means no effect. A table record whose ID is 0 means the lookup found nothing,
        // so neither visuals nor sounds play.
        if (id != 0)
        {
            sShowEffect effectData = Singleton<GData>.Inst.GetShowEffectData(id);
            if (effectData.ID == 0)
            {
                return;
            }
            int Sortinglayer = 0;
            // During an ult, effects use sorting layer 11.
            if (MonoSingleton<BattleActShow>.Inst.IsUlt)
            {
                Sortinglayer = 11;
            }

            if (!isLoop)
            {
                // Parented effects follow the bone as it moves; otherwise the effect is placed
                // once at the bone's current world position.
                if (setParent)
                {
                    MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, effectData.EffectID, Sortinglayer, false, this.ModelCtrl.GetBone(bonePlace), MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                }
                else
                {
                    MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, effectData.EffectID, Sortinglayer, false, this.ModelCtrl.GetBone(bonePlace).position, Vector3.zero, Vector3.zero, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                }
            }
            else
            {
                // Looping effects are attached to the model through SetModelEffect, keyed by bone,
                // instead of being played through EffectSys.
                sModelEffect em = new sModelEffect();
                em.ID = id;
                em.Bone = (EModelBone)bonePlace;
                this.ModelCtrl.SetModelEffect(em, false, false);
            }

            // Sounds are queued in every case, looping effects included, at the battle speed.
            for (int i = 0; i < effectData.SoundAy.Length; i++)
            {
                ModelCtrl.AddSoundInfo(effectData.SoundAy[i], MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
            }
        }
    }
    /// <summary>
    /// 检测角色存活状态
    /// </summary>
    public void CheckLiveState()
    {
        // Called after moves and hits to settle the idle pose; without a model there is nothing to
        // settle.
        if (ModelCtrl == null)
        {
            return;
        }

        // Clears rotation left over from knock-away spins or LookAt, so the model faces its
        // default direction again.
        if (ModelCtrl.transform.localEulerAngles != Vector3.zero)
        {
            ModelCtrl.transform.localEulerAngles = Vector3.zero;
        }

        // Above 30% HP the body plays Ready, otherwise Weak. Exactly 300/1000 = 0.3 is not above
        // 0.3, so it gives Weak. The pet copies the pose.
        if (HpRatio > 0.3f)
        {
            ModelCtrl.PlayAnimator(EPlayAniType.Ready);
            if (SelfBattleManData.Pet.ModelCtrl)
            {
                SelfBattleManData.Pet.ModelCtrl.PlayAnimator(EPlayAniType.Ready);
            }
        }
        else
        {
            ModelCtrl.PlayAnimator(EPlayAniType.Weak);
            if (SelfBattleManData.Pet.ModelCtrl)
            {
                SelfBattleManData.Pet.ModelCtrl.PlayAnimator(EPlayAniType.Weak);
            }
        }
    }

    private bool CheckDefDie()
    {
        // Takes HP from the authoritative record by data id before deciding, so the local per-hit
        // arithmetic does not decide death.
        mCurrentHp = MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowHp;
        if (mCurrentHp > 0)
        {
            CheckLiveState();
        }
        else
        {
            // Death is flagged even without a model; the model is returned only through
            // DieTrigger.
            mIsDie = true;
            if (ModelCtrl != null)
            {
                if (HasPrize)
                {
                    MonoSingleton<BattleSys>.Inst.BattleUI.ShowPrizeAppr(this);
                }
                if (mIsFadeOut)
                {
                    DieTrigger();
                }
                else
                {
                    // ModelCtrl.Dead receives DieTrigger as a callback, so ClearModel runs only
                    // when Dead invokes it.
                    ModelCtrl.Dead(DieTrigger);
                }
            }
        }
        return mIsDie;
    }

    private void DieTrigger()
    {
        // Returns the model to the factory and clears UI state for this body.
        ClearModel();
    }

    /// <summary>
    /// 显示空血条
    /// </summary>
    public void ShowHpBar(bool isGray)
    {
        // Refreshes the HUD bar with the current ratio; isGray selects grey instead of light red.
        if (mRole == null)
        {
            return;
        }
        mRole.hudController.ChangeHpAmount(this.HpRatio, 1);
        if (isGray)
        {
            mRole.hudController.progressBar_HP.color = GColor.Game_Color_91;
        }
        else
        {
            mRole.hudController.progressBar_HP.color = GColor.LightRed;
        }
        mRole.hudController.ShowHP = true;
    }
    /// <summary>
    /// 隐藏血条
    /// </summary>
    public void HideHpBar()
    {
        if (mRole == null)
        {
            return;
        }
        mRole.hudController.ShowHP = false;
    }
    /// <summary>
    /// 显示血量变化
    /// </summary>
    private void ShowHpChange()
    {
        // Only CID 0 bodies update the warrior HP entry; the info bar and the HUD above the model
        // update for every body.
        if (mCID == 0)
        {
            MonoSingleton<BattleSys>.Inst.BattleUI.SetWarriorHp(mDataID, HpRatio);
        }

        MonoSingleton<BattleSys>.Inst.BattleUI.InfoHpBarShow(mDataID, Name, HpRatio);
        if (Role != null)
        {
            Role.hudController.ChangeHpAmount(HpRatio, 1);
        }
    }
    /// <summary>
    /// 显示SP
    /// </summary>
    public void ShowSPChange()
    {
        // Only CID 0 bodies have an SP display to update.
        if (CID == 0)
        {
            MonoSingleton<BattleSys>.Inst.BattleUI.SetWarriorSp(mDataID, SpRatio);
        }
    }
    /// <summary>
    /// 显示技能气泡
    /// </summary>
    public void ShowSkillBubble(uint nameNo)
    {
        // Shows no bubble for the common skill; every other skill name bubbles for one freeze
        // time.
        if (nameNo == COMON_SKILL_ID)
        {
            return;
        }
        mRole.BubbleTalk(GText.Get(nameNo), MonoSingleton<BattleActShow>.Inst.ActFreezeTime, EBubbleTalkKind.Skill);
    }

    /// <summary>
    /// 角色战斗移动
    /// </summary>
    public void MoveToTarget(Vector3 target, EPlayAniType ani, Action endEvent = null)
    {
        // Invalid leaves the current animation playing. On arrival mIsMoveShow is cleared and
        // endEvent runs, so callers chain follow-up steps through it.
        if (ModelCtrl == null)
        {
            return;
        }
        if (ani != EPlayAniType.Invalid)
        {
            ModelCtrl.PlayAnimator(ani);
        }
        ModelCtrl.transform.DOMove(target, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.InOutCubic).OnComplete(delegate ()
        {
            mIsMoveShow = false;
            if (endEvent != null)
            {
                endEvent();
            }
        });
    }

    /// <summary>
    /// 预移动 动画会回复原状态
    /// </summary>
    public void PreMove(Vector3 target, EPlayAniType type)
    {
        if (ModelCtrl == null)
        {
            return;
        }
        // mIsMoveShow stays true until WinShow calls back after arrival, not when the move itself
        // ends.
        mIsMoveShow = true;
        ModelCtrl.PlayAnimator(type);
        ModelCtrl.transform.DOMove(target, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).OnComplete(delegate ()
        {
            this.ModelCtrl.WinShow(delegate ()
            {
                mIsMoveShow = false;
            });
            // When catching is allowed and the partner record's catch rate is non-zero, effect
            // 4033 plays at bone 1, parented to the model, at a rate of 2 times BattleSpeed.
            if (MonoSingleton<BattleSys>.Inst.CanCatch)
            {
                sBattleManInfo patnerInfo = MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).WarriorTemp;
                if (patnerInfo.BattleInfo.CatchRate != 0)
                {
                    MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 4033, this.ModelCtrl.transform, this.ModelCtrl.GetBone(1).transform.position, Vector3.zero, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse, 2f * MonoSingleton<BattleActShow>.Inst.BattleSpeed);
                }
            }
        });
    }
    #endregion

    #region 敌我攻防行为

    /// <summary>
    /// 受击处理
    /// </summary>
    public void AfterHurtHandle()
    {
        // Resets the per-action hit count and puts the model back on layer 0, undoing the layer 11
        // set for unite and ult views. HP and SP are then overwritten from battle data.
        this.mHitCount = 0;
        GFunction.SetChildObjLayer(ModelCtrl.gameObject, 0);

        BattleManData warriorData = MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID);
        SetDataHp(warriorData.NowHp);
        SetDataSp(warriorData.NowSp);

        // A caught body is removed immediately, with no death check or return move.
        if (mIsCatch)
        {
            ClearModel();
            return;
        }

        // A dead body stays put and its model is handled by the death path.
        if (CheckDefDie())
        {
            return;
        }
        // Nothing to do without a model or when it already sits at its slot.
        if(ModelCtrl == null || ModelCtrl.transform.position==MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID,mWID))
        {
            return;
        }
        mNextPostion =  MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID,mWID);
        // Tweens back to the slot over one freeze time.
        DOTween.To(() => ModelCtrl.transform.position, (Vector3 x) => ModelCtrl.transform.position = x, this.mNextPostion, MonoSingleton<BattleActShow>.Inst.ActFreezeTime).SetEase(Ease.Linear);
    }


    /// <summary>
    ///   显示受击发光
    /// </summary>
    public void ShowOutlineGlint()
    {
        // Edits sharedMaterial, so every renderer sharing that material pulses too. The width
        // loops from 1 to 7 and back each second until the sequence is killed.
        if (ModelCtrl == null || ModelCtrl.renderer == null)
        {
            return;
        }
        ClearSeq(mOutlineSeq);
        Material outLineMat = ModelCtrl.renderer.sharedMaterial;
        outLineMat.SetColor("_OutlineColor", Color.yellow);
        outLineMat.SetFloat("_Outline", 1);

        mOutlineSeq = DOTween.Sequence().Pause().SetLoops(-1);
        mOutlineSeq.Append(outLineMat.DOFloat(7, "_Outline", 0.5f));
        mOutlineSeq.Append(outLineMat.DOFloat(1, "_Outline", 0.5f));
        mOutlineSeq.Play();
    }
    /// <summary>
    /// 显示外发光
    /// </summary>
    public void SetOutLine(bool isShow)
    {
        if (ModelCtrl == null || ModelCtrl.renderer == null)
        {
            return;
        }
        // Showing sets a static width of 5 in yellow but leaves any running glint alive. Hiding
        // kills the glint and restores width 1 in black.
        Material outLineMat = ModelCtrl.renderer.sharedMaterial;
        if (isShow)
        {
            outLineMat.SetFloat("_Outline", 5);
            outLineMat.SetColor("_OutlineColor", Color.yellow);
        }
        else
        {
            ClearSeq(mOutlineSeq);
            outLineMat.SetFloat("_Outline", 1);
            outLineMat.SetColor("_OutlineColor", Color.black);
        }
    }
    /// <summary>
    /// 显示受击变色
    /// </summary>
    public void ShowBaseColor()
    {
        if (ModelCtrl == null || ModelCtrl.renderer == null)
        {
            return;
        }
        // Tints the model light red and schedules ReSetBaseColor after 0.3 s; a new call kills the
        // old timer and restarts it.
        ClearSeq(mColorSeq);
        Material baseMat = ModelCtrl.renderer.sharedMaterial;
        baseMat.SetColor("_Color", GColor.LightRed);
        this.mColorSeq = DOTween.Sequence().Pause();
        this.mColorSeq.AppendInterval(0.3f);
        this.mColorSeq.AppendCallback(ReSetBaseColor);
        this.mColorSeq.Play();
    }

    /// <summary>
    ///重置状态-颜色
    /// </summary>
    public void ReSetBaseColor()
    {
        if (ModelCtrl == null || ModelCtrl.renderer == null)
        {
            return;
        }
        // Killing the timer here means a direct call also cancels a pending scheduled reset.
        ClearSeq(mColorSeq);
        Material baseMat = ModelCtrl.renderer.sharedMaterial;
        baseMat.SetColor("_Color", GColor.Game_Color_92);
    }
    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetMaterial()
    {
        // Returns both outline and base colour to their defaults; Clear calls this before the
        // model is given back.
        SetOutLine(false);
        ReSetBaseColor();
    }

    /// <summary>
    /// 显示选中特效
    /// </summary>
    public void ShowTargetEffect()
    {
        // The previous effect is cleared first, so each body has at most one. Effect 4044 is used
        // for CID 0 and 4045 otherwise.
        ClearTargetEffect();
        if (ModelCtrl != null)
        {
            if (CID == 0)
            {
                mTargetEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 4044, true, ModelCtrl.transform);
            }
            else
            {
                mTargetEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 4045, true, ModelCtrl.transform);
            }
            // The collider is kept in TargetBox so ClearModel can destroy it when the model is
            // returned.
            TargetBox = ModelCtrl.gameObject.AddMissingComponent<BoxCollider>();
            TargetBox.size = new Vector3(2, 1, 2);
        }
    }

    /// <summary>
    /// 清除选中特效
    /// </summary>
    public void ClearTargetEffect()
    {
        if (mTargetEffect != null)
        {
            MonoSingleton<EffectSys>.Inst.Return(mTargetEffect);
            mTargetEffect = null;
        }
    }

    /// <summary>
    /// 战斗加入
    /// </summary>
    public void JoinBattleShow(byte kind)
    {
        // Every entry starts from ModelHidePos as a local position before the chosen kind moves
        // the model to its slot.
        Role.transform.localPosition = MonoSingleton<BattleSys>.Inst.ModelHidePos;

        switch (kind)
        {
            case 1:
                // Kind 1 runs to the slot and settles the pose, 2 snaps to it, 3 drops from 10
                // above to world y 0 over 1 s, and any other kind jumps.
                MoveToTarget(MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID, mWID), EPlayAniType.Run, delegate ()
                {
                    CheckLiveState();
                });
                break;
            case 2:
                Role.transform.position = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID, mWID);
                break;
            case 3:
                Role.transform.position = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID, mWID) + new Vector3(0, 10, 0);
                Role.transform.DOMoveY(0, 1f).SetEase(Ease.InCubic);
                break;
            default:
                MoveToTarget(MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID, mWID), EPlayAniType.Jump);
                break;
        }
    }

    /// <summary>
    /// 战斗离开
    /// </summary>
    public void LeaveBattleShow(byte kind)
    {
        // dirNum flips the exit direction: CID 0 moves by +ModelHidePos from its current world
        // position, and the others move by -ModelHidePos.
        int dirNum = mCID == 0 ? 1 : -1;
        // Without a role there is nothing to animate, so only the state is cleared.
        if (!Role)
        {
            Clear();
            return;
        }
        if (HasPrize)
        {
            MonoSingleton<BattleSys>.Inst.BattleUI.ShowPrizeAppr(this);
        }
        switch (kind)
        {
            // Kinds 1 and default run or jump out and clear on arrival; kind 2 moves instantly and
            // clears at once.
            case 1:
                MoveToTarget(Role.transform.position + MonoSingleton<BattleSys>.Inst.ModelHidePos * dirNum, EPlayAniType.Run, delegate ()
                {
                    Clear();
                });
                break;
            case 2:
                Role.transform.position = Role.transform.position + MonoSingleton<BattleSys>.Inst.ModelHidePos * dirNum;
                Clear();
                break;
            default:
                MoveToTarget(Role.transform.position + MonoSingleton<BattleSys>.Inst.ModelHidePos * dirNum, EPlayAniType.Jump, delegate ()
                {
                    Clear();
                });
                break;
        }
    }

    /// <summary>
    /// 震盪防御表现
    /// </summary>
    public void StepGuardCheck(sFightInfo info)
    {
        // Applies the pushback or guard motion to every defender before the attacker moves.
        for (int j = 0; j < info.Atk.DefAy.Count; j++)
        {
            BatBody otherBody = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body;
            switch (info.Atk.DefAy[j].DefType)
            {
                case EDefType.StepBack:
                    // StepBack pushes the defender 1 back on local z over one freeze time at
                    // animator speed 10, then resettles its pose.
                    otherBody.NextPostion = new Vector3(otherBody.ModelCtrl.transform.localPosition.x, otherBody.ModelCtrl.transform.localPosition.y, otherBody.ModelCtrl.transform.localPosition.z - 1f);

                    otherBody.ModelCtrl.AnimatorSpeed = 10f;

                    DOTween.To(() => otherBody.ModelCtrl.transform.localPosition, (Vector3 x) => otherBody.ModelCtrl.transform.localPosition = x, otherBody.NextPostion, MonoSingleton<BattleActShow>.Inst.ActFreezeTime).SetEase(Ease.Linear).
                        OnComplete(delegate ()
                        {
                            otherBody.CheckLiveState();
                        });
                    break;
                case EDefType.Guard:
                    MonoSingleton<BattleSys>.Inst.BattleUI.ShowSkillMsgText(GText.Get(20983));
                    // A Guard shows the message and tweens the defender's world position to the
                    // slot of the first defender entry.
                    otherBody.NextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID);
                    otherBody.ModelCtrl.AnimatorSpeed = 10f;
                    DOTween.To(() => otherBody.ModelCtrl.transform.position, (Vector3 x) => otherBody.ModelCtrl.transform.position = x, otherBody.NextPostion, MonoSingleton<BattleActShow>.Inst.ActFreezeTime).SetEase(Ease.Linear).OnComplete(otherBody.CheckLiveState);
                    break;
                default:
                    continue;
            }

        }
    }


    /// <summary>
    /// 攻防动作开始
    /// </summary>
    /// <returns>表现时间</returns>
    public float StepAttackStart(sFightInfo info)
    {
        // Skill ID 0 means no action, so there is no wait.
        if (info.Atk.Skill.ID == 0)//攻击方什么也没做
        {
            return 0f;
        }
        // Kind 6 hands the whole step to the pet.
        if (info.Atk.Skill.Kind == 6)//虚体宠物发动，不表现相关动作 仅提示
        {
            return SelfBattleManData.Pet.StepPetAttackStart(info);
        }
        // atkType 0 is the normal approach; in unite mode it becomes 2 when the unite skill's
        // Place differs from the main skill's.
        byte atkType = 0;//正常
        if (MonoSingleton<BattleActShow>.Inst.IsUnite)
        {
            if (info.UniteAtk.Skill.Place != info.Atk.Skill.Place)
            {
                atkType = 2;//合击背刺
            }
            // In unite mode the camera, the attacker and each defender with a model move to layer
            // 11; AfterHurtHandle and the Complete steps move them back to layer 0.
            MonoSingleton<SceneSys>.Inst.CameraControl.SetCameraLayer(11);
            GFunction.SetChildObjLayer(ModelCtrl.gameObject, 11);
         
            for (int i = 0; i < info.Atk.DefAy.Count; i++)
            {
                if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body.ModelCtrl != null)
                {
                    GFunction.SetChildObjLayer(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body.ModelCtrl.gameObject, 11);
                }
            }
        }

        // MsgTime 1 shows the team message at the start of the step; MsgTime 2 shows it in
        // StepAttackComplete.
        if (info.Atk.MsgTime == 1)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Team, GText.Get(info.Atk.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).WarriorTemp.NpcID);
        }

        ShowSkillBubble(info.Atk.Skill.Name);
        // Guard and pushback motion starts before the attacker moves.
        StepGuardCheck(info);

        // Place 0 and self-targeted skills stay in place with no wait, except that an ult snaps to
        // the own side's battle point 4.
        if (info.Atk.Skill.Place == 0 || (info.Atk.DefAy[0].CID == mCID && info.Atk.DefAy[0].WID == mWID))
        {
            if (GFunction.CheckIsUltSkill(info.Atk.Skill.Kind))
            {
                ModelCtrl.transform.position = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(CID, 4);
            }
            return 0f;
        }

        // MoveKind 0 runs linearly and zeroes the animator speed float on arrival; 1 jumps. Kinds
        // 2 and 3 hide the model behind effect 1033 two units below it and show it again on
        // arrival, and 3 passes -1 to GetActionPos. Place 2 turns to face the first defender.
        switch(info.Atk.Skill.MoveKind)
        {
            case 0:
                ModelCtrl.PlayAnimator(EPlayAniType.Run);
                
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.Atk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    CheckLiveState();
                    ModelCtrl.animator.SetFloat(GConst.Animator_Float_Speed, 0);
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                });
                break;
            case 1:
                ModelCtrl.PlayAnimator(EPlayAniType.Jump);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.Atk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).OnComplete(delegate ()
                {
                    CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                });
                break;
            case 2:
                MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 1033, 0, false, this.ModelCtrl.transform.position + new Vector3(0, -2, 0), Vector3.zero, Vector3.one, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                ModelCtrl.gameObject.SetActive(false);

                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.Atk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).OnComplete(delegate ()
                {
                    CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                    ModelCtrl.gameObject.SetActive(true);
                });
                break;
            case 3:
                MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 1033, 0, false, this.ModelCtrl.transform.position + new Vector3(0, -2, 0), Vector3.zero, Vector3.one, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                ModelCtrl.gameObject.SetActive(false);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.Atk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, -1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).OnComplete(delegate ()
                {
                    CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                    ModelCtrl.gameObject.SetActive(true);
                });
                break;
        }
        // ActMoveTime is returned for every MoveKind, including values with no case where nothing
        // moves.
        return MonoSingleton<BattleActShow>.Inst.ActMoveTime;
    }

    /// <summary>
    /// 攻防动作交互动作表现
    /// </summary>
    /// <returns>表现时间</returns>
    public float StepAttackAni(sFightInfo info)
    {
        // Skill ID 0 means no action, so there is no wait.
        if (info.Atk.Skill.ID == 0)//攻击方什么也没做
        {
            return 0f;
        }
        if (info.Atk.Skill.Kind == 6)//虚体宠物发动，不表现相关动作 仅提示
        {
            return SelfBattleManData.Pet.StepAttackAni(info);
        }
        ShowSPChange();
        // Ults play a voice line, focus the camera on layer 11, hide the battle UI and show the
        // skill name.
        if (GFunction.CheckIsUltSkill(info.Atk.Skill.Kind))
        {
            MonoSingleton<MultimediaSys>.Inst.PlayTalking(Singleton<GData>.Inst.GetSimpleAppearanceData(this.mApprID), 1);
            MonoSingleton<SceneSys>.Inst.CameraControl.SetCameraFocus(ModelCtrl.transform, 11, MonoSingleton<BattleActShow>.Inst.BattleSpeed);
            MonoSingleton<BattleSys>.Inst.BattleUI.HideSet();
            MonoSingleton<BattleSys>.Inst.BattleUI.ShowUltSkillText(info.Atk.Skill.Name);
        }

        float t = 0f;
        // With an animation controller and an AniID, hits are raised later by animation events,
        // and t is the animation time. Otherwise each defender takes one immediate DefDmgHeal with
        // HitNum 1 and no knock-away, and t stays 0.
        if (ModelCtrl.AniCtrl && info.Atk.Skill.AniID != 0)
        {
            List<byte> aniList = GetAniList(info.Atk.Skill.AniID);
            ModelCtrl.AniCtrl.SetAtkAniInfo(info.Atk, aniList);
            t = MonoSingleton<BattleActShow>.Inst.GetAtkActionTime(ModelCtrl.AniCtrl, aniList);
        }
        else
        {
            for (int j = 0; j < info.Atk.DefAy.Count; j++)
            {
                BatBody body = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body;
                if (body != null)
                {
                    body.DefDmgHeal(!info.Atk.Skill.HitNull, 0, info.Atk.Skill.SkillLights[0], info.Atk.DefAy[j], 1, info.Atk.Skill.CamEffect);
                }
            }
        }

        // Scaled by BattleSpeed. In a unite, the longer of the two animations wins: t = 1.2 and
        // UniteAtkTime = 1.8 at speed 1 give 1.8. UniteAtkTime comes from StepUniteAttackAni1, so
        // that step must run first.
        if (info.UniteAtk.Skill.ID == 0)
        {
            return t * MonoSingleton<BattleActShow>.Inst.BattleSpeed;
        }
        else
        {
            return (Math.Max(t, MonoSingleton<BattleActShow>.Inst.UniteAtkTime)) * MonoSingleton<BattleActShow>.Inst.BattleSpeed;
        }
    }

    /// <summary>
    /// 攻防动作交互结算表现
    /// </summary>
    public float StepAttackHurt(sFightInfo info)
    {
        float eHitTime = 0f;
        float EAtkActionTime = 0f;

        // Effect groups play in the background while each defender shows its own queued effects
        // and SP.
        CoroutineMgr.StartCoroutineEx(ShowAllHurtEffect(info.Atk.EffectAys));

        for (int j = 0; j < info.Atk.DefAy.Count; j++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body != null)
            {
                eHitTime = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body.LeftDefHurt(info.Atk.DefAy[j]);
                if (eHitTime > EAtkActionTime)
                {
                    EAtkActionTime = eHitTime;
                }
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body.ShowSPChange();
            }
        }
        // This step never asks the caller to wait.
        return 0f;
    }

    /// <summary>
    /// 攻防动作交互表现完成
    /// </summary>
    public float StepAttackComplete(sFightInfo info)
    {
        // Kind 6 hands the whole step to the pet.
        if (info.Atk.Skill.Kind == 6)
        {
            return SelfBattleManData.Pet.StepAttackComplete(info);
        }
        if (info.Atk.MsgTime == 2)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Team, GText.Get(info.Atk.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).WarriorTemp.NpcID);
        }

        // Returns the attacker to layer 0 after an ult or unite view.
        if (MonoSingleton<BattleActShow>.Inst.IsUlt || MonoSingleton<BattleActShow>.Inst.IsUnite)
        {
            GFunction.SetChildObjLayer(ModelCtrl.gameObject, 0);
        }

        MonoSingleton<BattleActShow>.Inst.ReSetCamera();
        MonoSingleton<BattleSys>.Inst.BattleUI.ReSet();
        MonoSingleton<BattleSys>.Inst.BattleUI.ReSetAllBattleTextPos();

        // Defenders resync and run their death checks before the attacker resyncs its own HP and
        // SP.
        for (int j = 0; j < info.Atk.DefAy.Count; j++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body != null)
            {
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[j].CID, info.Atk.DefAy[j].WID).Body.AfterHurtHandle();
            }
        }

        SetDataHp(MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowHp);
        SetDataSp(MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowSp);

        // A dead attacker stays put and asks for no wait.
        if (CheckAtkDie())
        {
            return 0f;
        }

        if (ModelCtrl.AniCtrl != null)
        {
            ModelCtrl.AniCtrl.ClearBattleInfo();
        }

        // Place 0, or CameMove above 3, snaps the attacker back to its slot instantly with no
        // wait.
        if (info.Atk.Skill.Place == 0 || info.Atk.Skill.CameMove > 3)
        {
            mNextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(this.mCID, this.mWID);
            ModelCtrl.transform.position = mNextPostion;
            CheckLiveState();
            return 0f;
        }
        // Otherwise the attacker jumps back if it is away from its slot; ActMoveTime is returned
        // even when it is already there.
        if (ModelCtrl.transform.position != MonoSingleton<BattleSys>.Inst.GetBattlePointPos(this.mCID, this.mWID))
        {
            ModelCtrl.Jump();
            this.mNextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(this.mCID, this.mWID);
            ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.InOutQuart).OnComplete(delegate ()
            {
                CheckLiveState();
            });
        }
        return MonoSingleton<BattleActShow>.Inst.ActMoveTime;
    }

    /// <summary>
    /// 合击动作开始
    /// </summary>
    public float StepUniteAttackStart(sFightInfo info)
    {
        // Hides the UI and moves the camera, the attacker and every unite defender with a model to
        // layer 11 before any movement.
        MonoSingleton<BattleSys>.Inst.BattleUI.HideSet();
        MonoSingleton<SceneSys>.Inst.CameraControl.SetCameraLayer(11);
        GFunction.SetChildObjLayer(ModelCtrl.gameObject, 11);
        for (int i = 0; i < info.UniteAtk.DefAy.Count; i++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[i].CID, info.UniteAtk.DefAy[i].WID).Body.ModelCtrl != null)
            {
                GFunction.SetChildObjLayer(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[i].CID, info.UniteAtk.DefAy[i].WID).Body.ModelCtrl.gameObject, 11);
            }
        }

        if (info.UniteAtk.MsgTime == 1)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Team, GText.Get(info.UniteAtk.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).WarriorTemp.NpcID);
        }

        ShowSkillBubble(info.UniteAtk.Skill.Name);
        MonoSingleton<BattleSys>.Inst.BattleUI.ShowSkillMsgText(GText.Get(20982));

        // Place 0 and self-targeted unite skills stay in place.
        if (info.UniteAtk.Skill.Place == 0 || (info.UniteAtk.DefAy[0].CID == mCID && info.UniteAtk.DefAy[0].WID == mWID))
        {
            return 0f;
        }

        // atkType 1 is the unite approach; it becomes 2 when the unite skill's Place differs from
        // the main skill's.
        byte atkType = 1;
        if (info.UniteAtk.Skill.Place != info.Atk.Skill.Place)
        {
            atkType = 2;
        }
        // Same movement kinds as StepAttackStart, using effect 1034 at the model's own position
        // for the hidden moves. This step always returns 0.
        switch (info.UniteAtk.Skill.MoveKind)
        {
            case 0:
                ModelCtrl.PlayAnimator(EPlayAniType.Run);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.UniteAtk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.Linear).
                OnComplete(delegate ()
                {
                    CheckLiveState();
                    ModelCtrl.animator.SetFloat(GConst.Animator_Float_Speed, 0);
                    if (info.UniteAtk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                });
                break;
            case 1:
                ModelCtrl.Jump();
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.UniteAtk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).
                OnComplete(delegate ()
                {
                    CheckLiveState();
                    ModelCtrl.animator.SetFloat(GConst.Animator_Float_Speed, 0);
                    if (info.UniteAtk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                });
                break;
            case 2:
                MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 1034, 0, false, this.ModelCtrl.transform.position, Vector3.zero, Vector3.one, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                ModelCtrl.gameObject.SetActive(false);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.UniteAtk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).OnComplete(delegate ()
                {
                    CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                    ModelCtrl.gameObject.SetActive(true);
                });
                break;
            case 3:
                MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleEffect, 1034, 0, false, this.ModelCtrl.transform.position, Vector3.zero, Vector3.one, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                ModelCtrl.gameObject.SetActive(false);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetActionPos(info.UniteAtk.Skill.Place, atkType, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body, -1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.OutSine).OnComplete(delegate ()
                {
                    CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[0].CID, info.UniteAtk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                    ModelCtrl.gameObject.SetActive(true);
                });
                break;
        }
        return 0f;
    }

    /// <summary>
    /// 合击动作交互动作表现1
    /// </summary>
    public float StepUniteAttackAni1(sFightInfo info)
    {
        ShowSPChange();
        if (GFunction.CheckIsUltSkill(info.UniteAtk.Skill.Kind))
        {
            MonoSingleton<MultimediaSys>.Inst.PlayTalking(Singleton<GData>.Inst.GetSimpleAppearanceData(this.mApprID), 1);
            MonoSingleton<SceneSys>.Inst.CameraControl.SetCameraFocus(ModelCtrl.transform, 11, MonoSingleton<BattleActShow>.Inst.BattleSpeed);
            MonoSingleton<BattleSys>.Inst.BattleUI.ShowUltSkillText(info.Atk.Skill.Name);
        }

        // Reset before the unite animation is measured; StepAttackAni reads this value to size its
        // wait.
        MonoSingleton<BattleActShow>.Inst.UniteAtkTime = 0f;
        if (ModelCtrl.AniCtrl && info.UniteAtk.Skill.AniID != 0)
        {
            List<byte> aniList = GetAniList(info.UniteAtk.Skill.AniID);
            ModelCtrl.AniCtrl.SetAtkAniInfo(info.UniteAtk, aniList);
            MonoSingleton<BattleActShow>.Inst.UniteAtkTime = MonoSingleton<BattleActShow>.Inst.GetAtkActionTime(ModelCtrl.AniCtrl, aniList);
        }
        else
        {
            // Without animation events, each unite defender is hit once immediately.
            for (int j = 0; j < info.UniteAtk.DefAy.Count; j++)
            {
                BatBody body = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[j].CID, info.UniteAtk.DefAy[j].WID).Body;
                if (body != null)
                {
                    body.DefDmgHeal(!info.UniteAtk.Skill.HitNull, 0, info.UniteAtk.Skill.SkillLights[0], info.UniteAtk.DefAy[j], 1, info.UniteAtk.Skill.CamEffect);
                }
            }
        }
        return 0f;
    }

    /// <summary>
    /// 合击动作交互结算表现
    /// </summary>
    public float StepUniteAttackHurt(sFightInfo info)
    {
        // Same as StepAttackHurt, for the unite skill's effect groups and defenders.
        CoroutineMgr.StartCoroutineEx(ShowAllHurtEffect(info.UniteAtk.EffectAys));

        for (int j = 0; j < info.UniteAtk.DefAy.Count; j++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[j].CID, info.UniteAtk.DefAy[j].WID).Body != null)
            {
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[j].CID, info.UniteAtk.DefAy[j].WID).Body.LeftDefHurt(info.UniteAtk.DefAy[j]);
            }
        }
        return 0f;
    }

    /// <summary>
    /// 合击动作交互表现完成
    /// </summary>
    public float StepUniteAttackComplete(sFightInfo info)
    {
        // Puts the attacker back on layer 0 and returns no wait, even while the jump back is
        // running.
        GFunction.SetChildObjLayer(ModelCtrl.gameObject, 0);
        if (info.UniteAtk.MsgTime == 2)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Team, GText.Get(info.UniteAtk.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).WarriorTemp.NpcID);
        }

        for (int j = 0; j < info.UniteAtk.DefAy.Count; j++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[j].CID, info.UniteAtk.DefAy[j].WID).Body != null)
            {
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.UniteAtk.DefAy[j].CID, info.UniteAtk.DefAy[j].WID).Body.AfterHurtHandle();
            }
        }

        // HP and SP are resynced after the defenders, so the attacker's death check uses
        // authoritative values.
        SetDataHp(MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowHp);
        SetDataSp(MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowSp);

        if (CheckAtkDie())
        {
            return 0f;
        }

        if (ModelCtrl.AniCtrl != null)
        {
            ModelCtrl.AniCtrl.ClearBattleInfo();
        }

        // Place 0 means the attacker never left its slot, so only the pose is settled.
        if (info.Atk.Skill.Place == 0)
        {
            CheckLiveState();
            return 0f;
        }
        if (ModelCtrl.transform.position != MonoSingleton<BattleSys>.Inst.GetBattlePointPos(this.mCID, this.mWID))
        {
            ModelCtrl.Jump();
            this.mNextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(this.mCID, this.mWID);
            ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime, false).SetEase(Ease.InOutQuart).OnComplete(delegate ()
            {
                CheckLiveState();
            });
        }
        return 0f;
    }

    /// <summary>
    /// 合击结算状态设置
    /// </summary>
    public float StepUniteEnd(sFightInfo info)
    {
        // Acts only while BattleActShow is locked, and only for a living body with a model.
        if (!MonoSingleton<BattleActShow>.Inst.IsLock)
            return 0f;

        if (ModelCtrl == null || IsDie)
        {
            return 0f;
        }

        CheckLiveState();

        return 0f;
    }
    /// <summary>
    /// 攻击反击行为表现
    /// </summary>
    public float StepAttackBackAni(sFightInfo info)
    {

        // Counterattacks show their bubble and SP at once, with no approach move.
        ShowSkillBubble(info.AtkBack.Skill.Name);
        ShowSPChange();

        if (info.AtkBack.MsgTime == 1)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Team, GText.Get(info.AtkBack.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).WarriorTemp.NpcID);
        }

        float t = 0f;
        // Same animation-driven versus immediate hit split as StepAttackAni, without the unite
        // timing.
        if (ModelCtrl.AniCtrl && info.AtkBack.Skill.AniID != 0)
        {
            List<byte> aniList = GetAniList(info.AtkBack.Skill.AniID);
            ModelCtrl.AniCtrl.SetAtkAniInfo(info.AtkBack, aniList);
            t = MonoSingleton<BattleActShow>.Inst.GetAtkActionTime(ModelCtrl.AniCtrl, aniList);

        }
        else
        {
            for (int j = 0; j < info.AtkBack.DefAy.Count; j++)
            {
                BatBody body = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.AtkBack.DefAy[j].CID, info.AtkBack.DefAy[j].WID).Body;
                if (body != null)
                {
                    body.DefDmgHeal(!info.AtkBack.Skill.HitNull, 0, info.AtkBack.Skill.SkillLights[0], info.AtkBack.DefAy[j], 1, info.AtkBack.Skill.CamEffect);
                }
            }
        }
        return t * MonoSingleton<BattleActShow>.Inst.BattleSpeed;
    }

    /// <summary>
    /// 攻击反击行为受击表现
    /// </summary>
    public float StepAttackBackHurt(sFightInfo info)
    {
        CoroutineMgr.StartCoroutineEx(ShowAllHurtEffect(info.AtkBack.EffectAys));

        for (int j = 0; j < info.AtkBack.DefAy.Count; j++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.AtkBack.DefAy[j].CID, info.AtkBack.DefAy[j].WID).Body != null)
            {
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.AtkBack.DefAy[j].CID, info.AtkBack.DefAy[j].WID).Body.LeftDefHurt(info.AtkBack.DefAy[j]);
            }
        }

        // The wait is 0.333 s per hit event counted by the animation controller, scaled by
        // BattleSpeed; 3 events at speed 1 give about 1 s.
        return ModelCtrl.AniCtrl != null ? ModelCtrl.AniCtrl.HitEventNum * 0.333f * MonoSingleton<BattleActShow>.Inst.BattleSpeed : 0f;
    }
    /// <summary>
    /// 攻防反击完成
    /// </summary>
    public float StepAttackBackComplete(sFightInfo info)
    {
        if (info.AtkBack.MsgTime == 2)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Team, GText.Get(info.AtkBack.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).WarriorTemp.NpcID);
        }

        // Resyncs from battle data; when still alive the body clears its animation battle info and
        // settles its pose.
        SetDataHp(MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowHp);
        SetDataSp(MonoSingleton<BattleSys>.Inst.GetBattleManData(mDataID).NowSp);
        if (!CheckAtkDie())
        {
            if (ModelCtrl.AniCtrl != null)
            {
                ModelCtrl.AniCtrl.ClearBattleInfo();
            }
            CheckLiveState();
        }
        return 0f;
    }

    /// <summary>
    /// 自己buff
    /// </summary>
    public float StepSelfBuffShow(sFightInfo info)
    {
        // Buff effects on the attacker itself play in the background, and HP is resynced before
        // the death check.
        CoroutineMgr.StartCoroutineEx(ShowHurtEffect(info.Atk.BuffEffectAy));
        SetDataHp(MonoSingleton<BattleSys>.Inst.GetBattleManData(this.mDataID).NowHp);
        CheckAtkDie();
        return 0f;
    }

    /// <summary>
    /// 攻防变化结束
    /// </summary>
    public float StepEnd(sFightInfo info)
    {
        // Only a locked show with a living, modelled body ends the fight step here.
        if (!MonoSingleton<BattleActShow>.Inst.IsLock)
            return 0f;

        if (ModelCtrl == null || IsDie)
        {
            return 0f;
        }
        MonoSingleton<BattleActShow>.Inst.FightEnd();

        return 0f;
    }

    /// <summary>
    /// Turns the last three decimal digits of an animation number into up to three animation
    /// numbers, hundreds first, skipping zeros, and queues each one on AniCtrl. For example, 2305
    /// becomes 305, giving 3, then 0 (skipped), then 5, so the list is [3, 5].
    /// </summary>
    private List<byte> GetAniList(int ani)
    {
        List<byte> aniList = new List<byte>();
        ani = ani % 1000;
        int thridAni = ani / 100;
        if (thridAni != 0)
        {
            if (ModelCtrl.AniCtrl)
            {
                ModelCtrl.AniCtrl.AddAtkQueue(thridAni);
            }
            aniList.Add((byte)thridAni);
        }
        ani = ani % 100;
        int secondAni = ani / 10;
        if (secondAni != 0)
        {
            if (ModelCtrl.AniCtrl)
            {
                ModelCtrl.AniCtrl.AddAtkQueue(secondAni);
            }
            aniList.Add((byte)secondAni);
        }
        int firstAni = ani % 10;
        if (firstAni != 0)
        {
            if (ModelCtrl.AniCtrl)
            {
                ModelCtrl.AniCtrl.AddAtkQueue(firstAni);
            }
            aniList.Add((byte)firstAni);
        }
        return aniList;
    }
    /// <summary>
    /// Uses the local HP, which callers resync first. At zero it flags death, plays Dead with
    /// DieTrigger, kills the pet and ends the fight step in BattleActShow.
    /// </summary>
    public bool CheckAtkDie()
    {
        if (mCurrentHp <= 0)
        {
            if (HasPrize)
            {
                MonoSingleton<BattleSys>.Inst.BattleUI.ShowPrizeAppr(this);
            }
            mIsDie = true;
            if (ModelCtrl)
            {
                this.ModelCtrl.Dead(DieTrigger);
            }
            SelfBattleManData.Pet.PlayDead();
            MonoSingleton<BattleActShow>.Inst.FightEnd();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 变身表现
    /// </summary>
    public void ChangeAppearance(Appearance appear)
    {
        // The model is rebuilt under its current parent by a coroutine, so the new body appears
        // later, not within this call.
        this.mApprID = appear.showID;
        CoroutineMgr.StartCoroutineEx(ModelCtrl.UpdateBody(ModelCtrl.transform.parent, appear, true));
    }


    #endregion
    #endregion 公共方法

    #region 其他方法

    /// <summary>
    /// 清理模型
    /// </summary>
    private void ClearModel()
    {
        // Destroys the selection collider, removes the selection effect and updates the UI: a dead
        // button for CID 0, and closing the info panel if it shows this body.
        if (TargetBox != null)
        {
            UnityEngine.Object.Destroy(ModelCtrl.GetComponent<BoxCollider>());
            TargetBox = null;
        }
        ClearTargetEffect();
        if (MonoSingleton<BattleSys>.Inst.BattleUI != null)
        {
            if (mCID == 0)
            {
                MonoSingleton<BattleSys>.Inst.BattleUI.SetWarriorBtnDead(mDataID);
            }
            if (mDataID == MonoSingleton<BattleSys>.Inst.BattleUI.InfoID)
            {
                MonoSingleton<BattleSys>.Inst.BattleUI.CloseCharacterInfo();
            }
        }
        mIsActive = false;
        // The outline is reset before the role is returned. After mRole is nulled, ModelCtrl reads
        // null and most methods return early.
        if (ModelCtrl)
        {
            SetOutLine(false);
            mRole.isBattleRole = false;
            MonoSingleton<RoleFactory>.Inst.Return(mRole);
            mRole = null;
        }
    }
    private void ClearSeq(Sequence seq)
    {
        if (seq != null)
        {
            // Kill(false) stops the tween without jumping it to its end state or running
            // completion.
            seq.Kill(false);
            seq = null;
        }
    }
    private void ClearAllSeq()
    {
        // Stops knock-away, outline and colour sequences together.
        ClearSeq(mSeq);
        ClearSeq(mOutlineSeq);
        ClearSeq(mColorSeq);
    }
    /// <summary>
    /// 清理信息
    /// </summary>
    public void Clear()
    {
        // Materials are reset first, while the model still exists; ClearModel returns it last. HP
        // and flags go back to zero so the body can be reused.
        ResetMaterial();
        ClearAllSeq();
        mIsActive = false;
        mIsDie = false;
        mIsFadeOut = false;
        HasPrize = false;
        mFullHp = 0;
        mCurrentHp = 0;
        ClearModel();
    }
    #endregion
}
