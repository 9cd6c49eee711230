/*
 * Drives how one pet unit looks and moves during battle: its model comes into and leaves its slot,
 * moves toward targets when a skill starts, plays attack animations, shows damage and buff text,
 * and returns to its slot afterward. SetData must run first, because the CID/WID pair it stores is
 * used for every slot lookup and every BattleManData lookup. The step methods StepPetAttackStart,
 * StepAttackAni, StepAttackHurt and StepAttackComplete all read the same sFightInfo. Most of them
 * return a duration built from BattleActShow timings. Motion uses DOTween tweens, and their
 * completion callbacks clear the move flag, call CheckLiveState, or hand the role back to
 * RoleFactory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
public class BattlePet : IBattleShow
{
    /// <summary>
    /// Holds the pet's model. Clear sets it back to null after returning it to RoleFactory.
    /// </summary>
    private RoleController mPetRole;
    public RoleController Role
    {
        get
        {
            return mPetRole;
        }
        set
        {
            mPetRole = value;
        }
    }
    /// <summary>
    /// Gives null when there is no role. Only MoveToTarget and PreMove check for that; the other
    /// methods use it directly, so they need a live role.
    /// </summary>
    public ModelController ModelCtrl
    {
        get
        {
            if (mPetRole == null) return null;
            return mPetRole.modelController;
        }
    }
    /// <summary>
    /// PreMove sets this to true. Only the completion callback of a MoveToTarget tween sets it back
    /// to false.
    /// </summary>
    private bool mIsMoveShow = false;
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
    /// CID and WID pick this unit's slot for position lookups and BattleManData. LeaveBattleShow
    /// reads CID 0 as one side and any other value as the opposite side.
    /// </summary>
    private byte mCID = 0;
    public byte CID
    {
        get
        {
            return mCID;
        }
    }
    private byte mWID = 0;
    public byte WID
    {
        get
        {
            return mWID;
        }
    }
    /// <summary>
    /// Read only by StepPetAttackStart, to get the NpcID for a skill message.
    /// </summary>
    private int mManDataId;
    /// <summary>
    /// Holds the target of the most recent tween back to the slot or to an action position.
    /// </summary>
    private Vector3 mNextPostion;

    public float WeaponRange { get; private set; }

    #region 公开方法
    /// <summary>
    /// Scales the appearance table's weapon range by 0.1, so a table value of 15 gives a
    /// WeaponRange of 1.5.
    /// </summary>
    public void SetData(int manDataId, sBattleManInfo info)
    {
        mCID = info.CID;
        mWID = info.WID;
        mManDataId = manDataId;
        WeaponRange = 0.1f * Singleton<GData>.Inst.GetSimpleAppearanceData(info.PetModelAppr).WeaponRange;
    }
    /// <summary>
    /// Moves the model's world position over ActMoveTime with InOutCubic easing. The animation is
    /// skipped when ani is Invalid. On arrival it clears the move flag first and then calls
    /// endEvent.
    /// </summary>
    public void MoveToTarget(Vector3 target, EPlayAniType ani, Action endEvent = null)
    {
        if (ModelCtrl == null) return;
        if (ani != EPlayAniType.Invalid)
            ModelCtrl.PlayAnimator(ani);
        ModelCtrl.transform.DOMove(target, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.InOutCubic).OnComplete(()=> 
        {
            mIsMoveShow = false;
            if (endEvent != null) endEvent();
        });
    }
    /// <summary>
    /// Starts an OutSine move without clearing the flag it sets; the flag stays true until some
    /// MoveToTarget tween completes.
    /// </summary>
    public void PreMove(Vector3 target, EPlayAniType type)
    {
        if (ModelCtrl == null) return;
        mIsMoveShow = true;
        ModelCtrl.PlayAnimator(type);
        ModelCtrl.transform.DOMove(target, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.OutSine);
    }
    /// <summary>
    /// Unity's bool conversion is false for a null or destroyed role, so calling this a second time
    /// does nothing.
    /// </summary>
    public void Clear()
    {
        if (mPetRole)
        {
            MonoSingleton<RoleFactory>.Inst.Return(mPetRole);
            mPetRole = null;
        }
    }
    /// <summary>
    /// Has the model play its death and then return the role through Clear. ModelCtrl must not be
    /// null here.
    /// </summary>
    public void PlayDead()
    {
        ModelCtrl.Dead(Clear);
    }
    /// <summary>
    /// Puts the model at the hidden position first. Kind 1 runs to the slot, kind 2 places it there
    /// at once, and kind 3 drops it from 10 units above to world y 0 over one second. Any other
    /// kind jumps to the slot.
    /// </summary>
    public void JoinBattleShow(byte kind)
    {
        Role.transform.localPosition = MonoSingleton<BattleSys>.Inst.ModelHidePos;
        switch (kind)
        {
            case 1:
                MoveToTarget(MonoSingleton<BattleSys>.Inst.GetBattlePetPointPos(mCID, mWID), EPlayAniType.Run);
                break;
            case 2:
                Role.transform.position = MonoSingleton<BattleSys>.Inst.GetBattlePetPointPos(mCID, mWID);
                break;
            case 3:
                Role.transform.position = MonoSingleton<BattleSys>.Inst.GetBattlePetPointPos(mCID, mWID) + new Vector3(0, 10, 0);
                Role.transform.DOMoveY(0.0f, 1.0f).SetEase(Ease.InCubic);
                break;
            default:
                MoveToTarget(MonoSingleton<BattleSys>.Inst.GetBattlePetPointPos(mCID, mWID), EPlayAniType.Jump);
                break;
        }
    }
    public void LeaveBattleShow(byte kind)
    {
        // Gives +1 for CID 0 and -1 otherwise, so the hide offset points the other way for each
        // side. For example, an offset of (20,0,0) moves CID 0 by +20 on x and every other CID by
        // -20.
        int leave_side = mCID == 0 ? 1 : -1;
        // With no role there is nothing to animate, so the method only clears and returns.
        if (!Role)
        {
            Clear();
            return;
        }
        // Kind 1 runs away, kind 2 moves at once, and any other kind jumps. Each path ends in
        // Clear, so the role goes back to RoleFactory.
        switch (kind)
        {
            case 1:
                MoveToTarget(Role.transform.position + MonoSingleton<BattleSys>.Inst.ModelHidePos * leave_side, EPlayAniType.Run, () =>
                {
                    Clear();
                });
                break;
            case 2:
                Role.transform.position = Role.transform.position + MonoSingleton<BattleSys>.Inst.ModelHidePos * leave_side;
                Clear();
                break;
            default:
                MoveToTarget(Role.transform.position + MonoSingleton<BattleSys>.Inst.ModelHidePos * leave_side, EPlayAniType.Jump, () =>
                {
                    Clear();
                });
                break;
        }
    }
    /// <summary>
    /// Goes through every defender. StepBack moves the defender one unit back on local z. Guard
    /// shows a message and moves the defender to the battle point of the first defender. Both set
    /// AnimatorSpeed to 10, tween over ActFreezeTime, and call CheckLiveState at the end.
    /// </summary>
    public void StepGuardCheck(sFightInfo info)
    {
        for (int i = 0; i < info.Atk.DefAy.Count; i++)
        {
            // The body is used without a null check, so every listed defender must have one.
            var def_man = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body;
            switch (info.Atk.DefAy[i].DefType)
            {
                case EDefType.StepBack:
                    def_man.NextPostion = new Vector3(def_man.ModelCtrl.transform.localPosition.x, def_man.ModelCtrl.transform.localPosition.y, def_man.ModelCtrl.transform.localPosition.z - 1.0f);
                    def_man.ModelCtrl.AnimatorSpeed = 10.0f;
                    DOTween.To(() => def_man.ModelCtrl.transform.localPosition,
                        x => def_man.ModelCtrl.transform.localPosition = x,
                        def_man.NextPostion, MonoSingleton<BattleActShow>.Inst.ActFreezeTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            def_man.CheckLiveState();
                        });
                    break;
                case EDefType.Guard:
                    MonoSingleton<BattleSys>.Inst.BattleUI.ShowSkillMsgText(GText.Get(20983));
                    def_man.NextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePointPos(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID);
                    def_man.ModelCtrl.AnimatorSpeed = 10.0f;
                    DOTween.To(() => def_man.ModelCtrl.transform.position,
                        x => def_man.ModelCtrl.transform.position = x,
                        def_man.NextPostion, MonoSingleton<BattleActShow>.Inst.ActFreezeTime).SetEase(Ease.Linear).OnComplete(def_man.CheckLiveState);
                    break;
            }
        }
    }
    /// <summary>
    /// Returns 0 when the skill ID is 0. In order, it shows the title message when MsgTime is 1,
    /// shows the skill bubble, runs the guard check, and then moves if the skill needs it.
    /// </summary>
    public float StepPetAttackStart(sFightInfo info)
    {
        if (info.Atk.Skill.ID == 0) return 0.0f;

        // This value stays 0 and is passed as the second argument to every GetPetActionPos call
        // below.
        byte skill_place = 0;  
        if (info.Atk.MsgTime == 1)
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Title, GText.Get(info.Atk.MsgNo), MonoSingleton<BattleSys>.Inst.GetBattleManData(mManDataId).WarriorTemp.NpcID);
        ShowSkillBubble(info.Atk.Skill.Name);
        StepGuardCheck(info);
        // 检测是否跳跃或者隐藏移动
        // 如果没有移动类型或者友方武将则直接返回
        if (info.Atk.Skill.Place == 0 || (info.Atk.DefAy[0].CID == CID && info.Atk.DefAy[0].WID == WID)) return 0.0f;
        // Kind 0 runs with linear easing and sets the animator speed float to zero on arrival.
        // Kind 1 jumps with OutSine. Kinds 2 and 3 hide the model behind effect 1033, move it
        // while hidden and show it again on arrival. For any other MoveKind nothing moves, but
        // ActMoveTime is still returned.
        switch (info.Atk.Skill.MoveKind)
        {
            case 0://移动
                ModelCtrl.PlayAnimator(EPlayAniType.Run);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetPetActionPos(info.Atk.Skill.Place, skill_place, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(CID, WID);
                    man.Body.CheckLiveState();
                    ModelCtrl.animator.SetFloat(GConst.Animator_Float_Speed, 0.0f);
                    // Place 2 turns the pet to face the first defender once it arrives.
                    if (info.Atk.Skill.Place == 2)
                    { 
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                });
                break;
            case 1://跳跃
                ModelCtrl.PlayAnimator(EPlayAniType.Jump);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetPetActionPos(info.Atk.Skill.Place, skill_place, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(CID, WID);
                    man.Body.CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                });
                break;
            case 2://隐藏移动
                // The effect spawns two units below the model's current position, before the model
                // is hidden.
                MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Role, 1033, 0, false, ModelCtrl.transform.position + new Vector3(0, -2, 0), Vector3.zero, Vector3.one, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                ModelCtrl.gameObject.SetActive(false);
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetPetActionPos(info.Atk.Skill.Place, skill_place, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, 1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(CID, WID);
                    man.Body.CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                    ModelCtrl.gameObject.SetActive(true);
                });
                break;
            case 3://隐藏移动
                MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Role, 1033, 0, false, ModelCtrl.transform.position + new Vector3(0, -2, 0), Vector3.zero, Vector3.one, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                ModelCtrl.gameObject.SetActive(false);
                // This case differs from kind 2 only in passing -1 instead of 1 as the last
                // argument to GetPetActionPos.
                mNextPostion = MonoSingleton<BattleActShow>.Inst.GetPetActionPos(info.Atk.Skill.Place, skill_place, this, MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body, -1);
                ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(CID, WID);
                    man.Body.CheckLiveState();
                    if (info.Atk.Skill.Place == 2)
                    {
                        ModelCtrl.transform.LookAt(MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[0].CID, info.Atk.DefAy[0].WID).Body.ModelCtrl.transform);
                    }
                    ModelCtrl.gameObject.SetActive(true);
                });
                break;
        }
        return MonoSingleton<BattleActShow>.Inst.ActMoveTime;
    }
    /// <summary>
    /// When there is an animation controller and a non-zero AniID, it decodes the animation list
    /// and asks BattleActShow how long it takes. Otherwise it applies damage or healing to each
    /// defender at once, and ExcuteTime stays 0.
    /// </summary>
    public float StepAttackAni(sFightInfo info)
    {
        if (info.Atk.Skill.ID == 0) return 0.0f;
        ShowSPChange();
        float ExcuteTime = 0.0f;
        if (ModelCtrl.AniCtrl && info.Atk.Skill.AniID != 0)
        {
            List<byte> ani_list = GetAniList(info.Atk.Skill.AniID);
            ModelCtrl.AniCtrl.SetAtkAniInfo(info.Atk, ani_list);
            ExcuteTime = MonoSingleton<BattleActShow>.Inst.GetAtkActionTime(ModelCtrl.AniCtrl, ani_list);
        }
        else
        {
            for (int i = 0; i < info.Atk.DefAy.Count; i++)
            {
                BatBody def_man = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body;
                if (def_man != null)
                    def_man.DefDmgHeal(!info.Atk.Skill.HitNull, 0, info.Atk.Skill.SkillLights[0], info.Atk.DefAy[i], 1, info.Atk.Skill.CamEffect);
            }
        }
        // The time is scaled by BattleSpeed. With a unite skill it is first raised to at least
        // UniteAtkTime: ExcuteTime 1.2, UniteAtkTime 2 and BattleSpeed 0.5 give 1.0.
        if (info.UniteAtk.Skill.ID == 0)
        {
            return ExcuteTime * MonoSingleton<BattleActShow>.Inst.BattleSpeed;
        }
        return Math.Max(ExcuteTime, MonoSingleton<BattleActShow>.Inst.UniteAtkTime) * MonoSingleton<BattleActShow>.Inst.BattleSpeed;
    }
    /// <summary>
    /// Starts the staggered hurt-effect coroutine, then for each defender that has a body, plays
    /// its hurt and shows its SP change. The method itself returns 0.
    /// </summary>
    public float StepAttackHurt(sFightInfo info)
    {
        float ExcuteTime = 0.0f;
        float result_time = 0.0f;
        CoroutineMgr.StartCoroutineEx(ShowAllHurtEffect(info.Atk.EffectAys));
        for (int i = 0; i < info.Atk.DefAy.Count; i++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body != null)
            {
                ExcuteTime = MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body.LeftDefHurt(info.Atk.DefAy[i]);
                if (ExcuteTime > result_time) result_time = ExcuteTime;
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body.ShowSPChange();
            }
        }
        return 0.0f;
    }
    /// <summary>
    /// Order matters here. It shows the message when MsgTime is 2, resets layers, camera and UI,
    /// runs the defenders' after-hurt handling, and copies HP and SP from the data. If the attacker
    /// died it stops and returns 0.
    /// </summary>
    public float StepAttackComplete(sFightInfo info)
    {
        BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(CID, WID);
        if (info.Atk.MsgTime == 2)
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Title, GText.Get(info.Atk.MsgNo), man.WarriorTemp.NpcID);
        // For ultimate or unite attacks the model's layer goes back to 0.
        if (MonoSingleton<BattleActShow>.Inst.IsUlt || MonoSingleton<BattleActShow>.Inst.IsUnite)
            GFunction.SetChildObjLayer(ModelCtrl.gameObject, 0);
        MonoSingleton<BattleActShow>.Inst.ReSetCamera();
        MonoSingleton<BattleSys>.Inst.BattleUI.ReSet();
        MonoSingleton<BattleSys>.Inst.BattleUI.ReSetAllBattleTextPos();
        // 结果武将心情演出
        for (int i = 0; i < info.Atk.DefAy.Count; i++)
        {
            if (MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body != null)
                MonoSingleton<BattleSys>.Inst.GetBattleManData(info.Atk.DefAy[i].CID, info.Atk.DefAy[i].WID).Body.AfterHurtHandle();
        }
        man.Body.SetDataHp(man.NowHp);
        man.Body.SetDataSp(man.NowSp);
        if (man.Body.CheckAtkDie()) return 0;
        if (ModelCtrl.AniCtrl != null) ModelCtrl.AniCtrl.ClearBattleInfo();
        // 结果移动表演
        if (info.Atk.Skill.Place == 0 || info.Atk.Skill.CameMove > 3)
        {
            mNextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePetPointPos(mCID, mWID);
            ModelCtrl.transform.position = mNextPostion;
            man.Body.CheckLiveState();
            return 0;
        }
        // Unity's Vector3 equality is approximate. This compares against the battle point, not the
        // pet point; on a match it returns ActMoveTime without moving.
        if (ModelCtrl.transform.position == MonoSingleton<BattleSys>.Inst.GetBattlePointPos(mCID, mWID)) return MonoSingleton<BattleActShow>.Inst.ActMoveTime;
        // Otherwise it jumps back to the pet slot with InOutQuart easing and checks live state
        // when it lands.
        ModelCtrl.Jump();
        mNextPostion = MonoSingleton<BattleSys>.Inst.GetBattlePetPointPos(mCID, mWID);
        ModelCtrl.transform.DOMove(mNextPostion, MonoSingleton<BattleActShow>.Inst.ActMoveTime).SetEase(Ease.InOutQuart).OnComplete(() =>
        {
            man.Body.CheckLiveState();
        });
        return MonoSingleton<BattleActShow>.Inst.ActMoveTime;
    }
    #endregion
    #region 内部函数
    /// <summary>
    /// Reads the hundreds, tens and units digits of ani modulo 1000 as animation indices and skips
    /// zeros. For example, 1203 becomes 203, which gives [2, 3]. Each digit kept is also added to
    /// the attack queue, so each call has that side effect.
    /// </summary>
    List<byte> GetAniList(int ani)
    {
        List<byte> list = new List<byte>();
        ani %= 1000;
        int ani_h = ani / 100;
        if (ani_h != 0)
        {
            if (ModelCtrl.AniCtrl) ModelCtrl.AniCtrl.AddAtkQueue(ani_h);
            list.Add((byte)ani_h);
        }
        ani %= 100;
        int ani_m = ani / 10;
        if (ani_m != 0)
        {
            if (ModelCtrl.AniCtrl) ModelCtrl.AniCtrl.AddAtkQueue(ani_m);
            list.Add((byte)ani_m);
        }
        int ani_l = ani % 10;
        if (ani_l != 0)
        {
            if (ModelCtrl.AniCtrl) ModelCtrl.AniCtrl.AddAtkQueue(ani_l);
            list.Add((byte)ani_l);
        }
        return list;
    }
    /// <summary>
    /// Uses mPetRole directly and shows the bubble for ActFreezeTime.
    /// </summary>
    public void ShowSkillBubble(uint nameNo)
    {
        mPetRole.BubbleTalk(GText.Get(nameNo), MonoSingleton<BattleActShow>.Inst.ActFreezeTime, EBubbleTalkKind.Skill);
    }
    public void ShowSPChange()
    {
        BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(CID, WID);
        man.Body.ShowSPChange();
    }
    /// <summary>
    /// Starts one ShowHurtEffect coroutine per group, with the starts ActTextTime apart, so the
    /// groups can overlap on screen.
    /// </summary>
    IEnumerator ShowAllHurtEffect(List<List<EffectInfo>> effectAys)
    {
        for (int i = 0; i < effectAys.Count; i++)
        {
                CoroutineMgr.StartCoroutineEx(ShowHurtEffect(effectAys[i]));
            
            yield return new WaitForSeconds(MonoSingleton<BattleActShow>.Inst.ActTextTime);
        }
    }
    /// <summary>
    /// Builds one text entry per effect and waits ActFreezeTime after each one it shows. Entries
    /// skipped with continue do not wait.
    /// </summary>
    IEnumerator ShowHurtEffect(List<EffectInfo> effectAy)
    {
        UI011_Battle.sTextData[] result_text = null;
        for (int j = 0; j < effectAy.Count; j++)
        {
            switch (effectAy[j].EffectType)
            {
                
                case EEffectType.None: continue;
                case EEffectType.Attack:
                    // Attack and Healthy entries with a value of 0 show no text.
                    if (effectAy[j].BattleValue == 0) continue;
                    result_text = new UI011_Battle.sTextData[1];
                    for (int i = 0; i < result_text.Length; i++)
                        result_text[i] = UI011_Battle.CreateData(effectAy[j].HurtType, "", effectAy[j].BattleValue.ToString());
                    break;
                case EEffectType.Healthy:
                    if (effectAy[j].BattleValue == 0) continue;
                    result_text = new UI011_Battle.sTextData[1];
                    for (int i = 0; i < result_text.Length; i++)
                        result_text[i] = UI011_Battle.CreateData(effectAy[j].HurtType, "", effectAy[j].BattleValue.ToString());
                    break;
                case EEffectType.ValueChange:
                    result_text = new UI011_Battle.sTextData[1];
                    // Non-negative values get a plus sign: 5 shows "+5", 0 shows "+0", and -3
                    // shows "-3".
                    if (effectAy[j].BattleValue >= 0)
                        result_text[0] = UI011_Battle.CreateData(effectAy[j].HurtType, effectAy[j].StatusStr, "+" + effectAy[j].BattleValue.ToString());
                    else
                        result_text[0] = UI011_Battle.CreateData(effectAy[j].HurtType, effectAy[j].StatusStr, effectAy[j].BattleValue.ToString());
                    break;
                case EEffectType.Buff:
                    result_text = new UI011_Battle.sTextData[1];
                    // For Buff entries BattleValue holds the buff ID, cut to ushort. The buff's
                    // light effect plays, and its text has an empty value.
                    sBuffType buffType = Singleton<GData>.Inst.GetBuffData((ushort)effectAy[j].BattleValue);
                    ShowLightEffect(buffType.LightID, buffType.LightPos, buffType.IsKeepLight);
                    result_text[0] = UI011_Battle.CreateData(effectAy[j].HurtType, effectAy[j].StatusStr, "");
                    break;
            }
            CoroutineMgr.StartCoroutineEx(MonoSingleton<BattleSys>.Inst.BattleUI.ShowPetDamageText(this, result_text));
            yield return new WaitForSeconds(MonoSingleton<BattleActShow>.Inst.ActFreezeTime);
        }
    }

    /// <summary>
    /// Does nothing when id is 0 or the effect table has no entry for it. The layer is 11 during an
    /// ultimate and 0 otherwise.
    /// </summary>
    public void ShowLightEffect(ushort id, byte bonePlace,bool isLoop, bool setParent = true)
    {
        if (id != 0)
        {
            sShowEffect lightData = Singleton<GData>.Inst.GetShowEffectData(id);
            if (lightData.ID == 0) return;
            int layer = 0;
            if (MonoSingleton<BattleActShow>.Inst.IsUlt)
                layer = 11;
            // One-shot effects play either attached to the bone or at the bone's current position.
            // Looping ones are added to the model as a model effect keyed by the show-effect id.
            if (!isLoop)
            {
                if (setParent)
                    MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Role, lightData.EffectID, layer, false, ModelCtrl.GetBone(bonePlace), MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
                else
                    MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Role, lightData.EffectID, layer, false, ModelCtrl.GetBone(bonePlace).position, Vector3.zero, Vector3.zero, MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
            }
            else
            {
                sModelEffect lightEffective = new sModelEffect();
                lightEffective.ID = id;
                lightEffective.Bone = (EModelBone)bonePlace;
                ModelCtrl.SetModelEffect(lightEffective, false, false);
            }
            // The effect's sounds are queued on the model whether the effect loops or not.
            for (int i = 0; i < lightData.SoundAy.Length; i++)
                ModelCtrl.AddSoundInfo(lightData.SoundAy[i], MonoSingleton<BattleActShow>.Inst.BattleSpeedInverse);
        }
    }
    #endregion
}
