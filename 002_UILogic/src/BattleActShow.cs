using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a battle's rounds: the player chooses skills (unless on auto), then every fighter acts
/// in turn; each action is worked out by BattleCalculate and shown through its body's steps
/// (BattleFight). The show speed scales every time it uses.
/// </summary>
public class BattleActShow : MonoSingleton<BattleActShow>
{
    /// <summary>
    /// Seconds of a move, a freeze after a hit and between damage texts, at speed 1.
    /// </summary>
    private const float MOVE_TIME = 0.4f;
    private const float FREEZE_TIME = 0.3f;
    private const float TEXT_TIME = 0.2f;
    /// <summary>
    /// Seconds of one attack clip, at speed 1.
    /// </summary>
    private const float ATK_CLIP_TIME = 0.5f;
    /// <summary>
    /// How far in front of its target an attacker stops.
    /// </summary>
    private const float ACTION_DISTANCE = 2.5f;
    /// <summary>
    /// Places of a skill: where the attacker goes to strike.
    /// </summary>
    private const byte PLACE_STAY = 0;
    private const byte PLACE_TARGET = 1;
    private const byte PLACE_BEHIND = 2;

    private float mBattleSpeed = 0.8f;
    private bool mIsPause;
    private List<BattleManData> mWaitList = new List<BattleManData>();
    private List<BattleManData> mActionList = new List<BattleManData>();
    private Coroutine mRoundRoutine;

    public EBattleStatus BattleStatus = EBattleStatus.None;
    public int Round;
    public bool IsAuto;
    public bool IsUlt;
    public bool IsUnite;
    public bool IsLock;
    public bool IsSelectSkill;
    public float UniteAtkTime;

    public float BattleSpeed { get { return mBattleSpeed; } }

    public float BattleSpeedInverse { get { return 1f / mBattleSpeed; } }

    public float ActMoveTime { get { return MOVE_TIME * mBattleSpeed; } }

    public float ActFreezeTime { get { return FREEZE_TIME * mBattleSpeed; } }

    public float ActTextTime { get { return TEXT_TIME * mBattleSpeed; } }

    /// <summary>
    /// 0.8 normal, 0.66 fast, 0.5 fastest: every show time is multiplied by it.
    /// </summary>
    public void SetBattleSpeed(float speed)
    {
        mBattleSpeed = Mathf.Clamp(speed, 0.1f, 1f);
    }

    /// <summary>
    /// Fighters yet to act this round.
    /// </summary>
    public List<BattleManData> GetWaitList()
    {
        return mWaitList;
    }

    /// <summary>
    /// Fighters that have acted this round.
    /// </summary>
    public List<BattleManData> GetActionList()
    {
        return mActionList;
    }

    public float GetAtkActionTime(AniController aniCtrl, List<byte> aniList)
    {
        int clips = aniList != null ? aniList.Count : 0;
        return Mathf.Max(1, clips) * ATK_CLIP_TIME;
    }

    /// <summary>
    /// Where an attacker goes for its skill: stay, in front of the target, or behind it (a
    /// surprise blow, atkType 2); dir is 1 for the front and -1 for the back.
    /// </summary>
    public Vector3 GetActionPos(byte place, byte atkType, BatBody self, BatBody target, int dir)
    {
        BattleSys sys = MonoSingleton<BattleSys>.Inst;
        Vector3 selfPos = sys.GetBattlePointPos(self.CID, self.WID);
        if (target == null || place == PLACE_STAY)
        {
            return selfPos;
        }
        Vector3 targetPos = sys.GetBattlePointPos(target.CID, target.WID);
        Vector3 toSelf = (selfPos - targetPos);
        toSelf.y = 0f;
        toSelf = toSelf.sqrMagnitude > 0f ? toSelf.normalized : Vector3.forward;
        if (place == PLACE_BEHIND || atkType == 2)
        {
            dir = -dir;
        }
        return targetPos + toSelf * ACTION_DISTANCE * dir;
    }

    public Vector3 GetPetActionPos(byte place, byte petPlace, BattlePet self, BatBody target, int dir)
    {
        BattleSys sys = MonoSingleton<BattleSys>.Inst;
        Vector3 selfPos = sys.GetBattlePetPointPos(self.CID, self.WID);
        if (target == null || place == PLACE_STAY)
        {
            return selfPos;
        }
        Vector3 targetPos = sys.GetBattlePointPos(target.CID, target.WID);
        Vector3 toSelf = selfPos - targetPos;
        toSelf.y = 0f;
        toSelf = toSelf.sqrMagnitude > 0f ? toSelf.normalized : Vector3.forward;
        return targetPos + toSelf * ACTION_DISTANCE * dir;
    }

    /// <summary>
    /// A new wave: the fighters' bodies come on and the rounds start from the first.
    /// </summary>
    public void StartWave()
    {
        Round = 0;
        IsLock = false;
        BattleStatus = EBattleStatus.Start;
        if (mRoundRoutine != null)
        {
            StopCoroutine(mRoundRoutine);
        }
        mRoundRoutine = StartCoroutine(PlayRounds());
    }

    private IEnumerator PlayRounds()
    {
        BattleSys sys = MonoSingleton<BattleSys>.Inst;
        while (sys.IsInBattle)
        {
            if (sys.GetOneTeamManAvailableAy(0).Count == 0 || sys.GetOneTeamManAvailableAy(1).Count == 0)
            {
                break;
            }
            Round++;
            if (sys.BattleUI != null)
            {
                sys.BattleUI.SetRoundText((ushort)Round);
            }

            // The player's choice, unless on auto.
            if (!IsAuto)
            {
                BattleStatus = EBattleStatus.SelectSkill;
                IsSelectSkill = true;
                if (sys.BattleUI != null)
                {
                    sys.BattleUI.ShowAllNextSkill();
                }
                while (IsSelectSkill && sys.IsInBattle)
                {
                    yield return null;
                }
            }
            BattleStatus = EBattleStatus.Running;

            mWaitList.Clear();
            mActionList.Clear();
            mWaitList.AddRange(sys.GetOneTeamManAvailableAy(0));
            mWaitList.AddRange(sys.GetOneTeamManAvailableAy(1));
            mWaitList.Sort((a, b) => b.WarriorTemp.ManAtrr.Atrr.Speed.CompareTo(a.WarriorTemp.ManAtrr.Atrr.Speed));

            while (mWaitList.Count > 0 && sys.IsInBattle)
            {
                BattleManData man = mWaitList[0];
                mWaitList.RemoveAt(0);
                mActionList.Add(man);
                if (!man.IsAvailable)
                {
                    continue;
                }
                yield return StartCoroutine(Act(man));
                if (sys.GetOneTeamManAvailableAy(0).Count == 0 || sys.GetOneTeamManAvailableAy(1).Count == 0)
                {
                    break;
                }
            }
            while (mIsPause)
            {
                yield return null;
            }
        }
        mRoundRoutine = null;
        if (sys.IsInBattle)
        {
            BattleStatus = EBattleStatus.End;
            sys.WaveEndProcess();
        }
    }

    /// <summary>
    /// One fighter's action: the skill chosen for it this round (or the next skill of its camp's
    /// order), worked out, then shown step by step until the show unlocks.
    /// </summary>
    private IEnumerator Act(BattleManData man)
    {
        BattleSys sys = MonoSingleton<BattleSys>.Inst;
        BattleManData target = null;
        sSkillInfo skill = new sSkillInfo();
        BattleSys.sRoundSkill roundSkill;
        if (sys.RoundSkillDic.TryGetValue(Round, out roundSkill))
        {
            for (int i = 0; i < roundSkill.SkillUseList.Count; i++)
            {
                BattleSys.sSkillUse use = roundSkill.SkillUseList[i];
                if (use.ACID == man.CID && use.AWID == man.WID)
                {
                    skill.ID = use.SkillID;
                    target = sys.GetBattleManData(use.DCID, use.DWID);
                    break;
                }
            }
        }
        if (target != null && !target.IsAvailable)
        {
            target = null;
        }
        sFightInfo info = BattleCalculate.FightCalculate(sys.GetCampOrder(man.CID), man, target, skill);
        if (man.Body == null || info.Atk.DefAy.Count == 0)
        {
            yield break;
        }

        IsUlt = GFunction.CheckIsUltSkill(info.Atk.Skill.Kind);
        IsUnite = info.UniteAtk.Skill.ID != 0;
        BattleFight fight = new BattleFight();
        fight.IsCountTime = true;
        fight.SetFightInfo(info);
        fight.AddStepList(man.Body.StepAttackStart);
        fight.AddStepList(man.Body.StepAttackAni);
        fight.AddStepList(man.Body.StepAttackHurt);
        fight.AddStepList(man.Body.StepAttackComplete);
        if (IsUnite)
        {
            BattleManData unite = sys.GetBattleManData(info.UniteAtk.CID, info.UniteAtk.WID);
            if (unite != null && unite.Body != null)
            {
                fight.AddStepList(unite.Body.StepUniteAttackStart);
                fight.AddStepList(unite.Body.StepUniteAttackAni1);
                fight.AddStepList(unite.Body.StepUniteAttackHurt);
                fight.AddStepList(unite.Body.StepUniteAttackComplete);
                fight.AddStepList(unite.Body.StepUniteEnd);
            }
        }
        if (info.AtkBack.Skill.ID != 0)
        {
            BattleManData back = sys.GetBattleManData(info.AtkBack.CID, info.AtkBack.WID);
            if (back != null && back.Body != null)
            {
                fight.AddStepList(back.Body.StepAttackBackAni);
                fight.AddStepList(back.Body.StepAttackBackHurt);
                fight.AddStepList(back.Body.StepAttackBackComplete);
            }
        }
        fight.AddStepList(man.Body.StepSelfBuffShow);
        fight.AddStepList(man.Body.StepEnd);

        IsLock = true;
        MonoSingleton<BattleFightManager>.Inst.AddBattleFight(fight);
        MonoSingleton<BattleFightManager>.Inst.FightStart();
        while (IsLock && sys.IsInBattle)
        {
            yield return null;
        }
        IsUlt = false;
        IsUnite = false;
        UniteAtkTime = 0f;
    }

    /// <summary>
    /// The action on show is over: its remaining steps are dropped and the next may start.
    /// </summary>
    public void FightEnd()
    {
        MonoSingleton<BattleFightManager>.Inst.Clear();
        IsLock = false;
    }

    /// <summary>
    /// The camera goes back to the battle view after an ultimate or a joint strike.
    /// </summary>
    public void ReSetCamera()
    {
        CameraControl cam = MonoSingleton<SceneSys>.Inst.CameraControl;
        if (cam == null)
        {
            return;
        }
        cam.ClearSeq();
        cam.RestDefaultMask();
        cam.SetBattleView();
    }

    /// <summary>
    /// The camera's answer to a hit: kind 1 shakes lightly, 2 hard, 3 is an ultimate's view.
    /// </summary>
    public void CameraEffect(byte cameraKind)
    {
        CameraControl cam = MonoSingleton<SceneSys>.Inst.CameraControl;
        if (cam == null)
        {
            return;
        }
        switch (cameraKind)
        {
            case 1:
                cam.CameraShake(0.2f * mBattleSpeed, 0.2f, 10, 90f, false, null, false);
                break;
            case 2:
                cam.CameraShake(0.3f * mBattleSpeed, 0.5f, 20, 90f, false, null, false);
                break;
            case 3:
                cam.SetUltView();
                break;
        }
    }

    public void Pause()
    {
        mIsPause = true;
        Time.timeScale = 0f;
    }

    public void ReStart()
    {
        mIsPause = false;
        Time.timeScale = 1f;
    }
}
