/*
 * Decides whether each red-dot indicator should show. ReddotModule caches one bool per check.
 * Subclasses recompute it from a game system and report it through an optional callback, either at
 * once or, for the role-count checks, only when a server reply arrives. ReddotModuleFactory lazily
 * builds one shared instance per (kind, subkind) key and hands it out from GetReddotModule,
 * falling back to a do-nothing module for unknown keys. Its Update reruns the modules flagged for
 * time checks every two seconds of server time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// mReddot holds the last computed result, and isReddot returns it without recomputing, so the flag
/// is only as fresh as the last CheckReddot. Setting mTimeCheck in a constructor opts the module
/// into ReddotModuleFactory.Update's periodic poll.
/// </summary>
public abstract class ReddotModule : IReddotCheck, IWatcher<EReddotKind>, IFactory<ReddotModule>
{
    protected bool mReddot;
    protected bool mTimeCheck;

    protected ReddotModule()
    {
    }

    /// <summary>
    /// Returns this, so the factory's container acts as an instance registry. Every caller asking
    /// for the same key shares one object and its cached flag.
    /// </summary>
    public virtual ReddotModule GetInstance()
    {
        return this;
    }

    public bool isReddot
    {
        get
        {
            return mReddot;
        }
    }

    public bool isTimeCheck
    {
        get
        {
            return mTimeCheck;
        }
    }

    /// <summary>
    /// The base version does not recompute anything. It only passes the cached mReddot to the
    /// callback, so overrides set mReddot first and then call this.
    /// </summary>
    public virtual void CheckReddot(Action<bool> callback = null)
    {
        if (null != callback)
        {
            callback(mReddot);
        }
    }

    /// <summary>
    /// Runs when ReddotSys notifies this module's kind. It recomputes with no callback, so only the
    /// cached flag changes.
    /// </summary>
    public virtual void OnStateChange(EReddotKind state)
    {
        CheckReddot();
    }
}

public static class ReddotModuleFactory
{
    /// <summary>
    /// Stays false until the first GetReddotModule or Register call runs Init.
    /// </summary>
    static bool mInit = false;

    /// <summary>
    /// Poll period, in seconds of server time.
    /// </summary>
    static float TimeRange = 2;

    /// <summary>
    /// Returned for keys that have no module. Both overrides are empty, so mReddot stays false and
    /// a callback passed to CheckReddot is never invoked.
    /// </summary>
    private class EmptyReddot : ReddotModule
    {
        public EmptyReddot()
        {
        }

        public override void CheckReddot(Action<bool> callback = null)
        {
        }

        public override void OnStateChange(EReddotKind state)
        {
        }
    }

    static EmptyReddot empty;

    /// <summary>
    /// The key pairs a main kind with a subkind. Most entries use subkind 0. The role-count kinds
    /// use a counter index instead: (RoleCountByte, eContestAtk) and (RoleCountByte, eTourneyAtk)
    /// share a main kind but map to different modules.
    /// </summary>
    static Dictionary<KeyValuePair<EReddotKind, int>, IFactory<ReddotModule>> mReddotModuleContainer;

    /// <summary>
    /// Snapshot of the container taken in Init. Modules added or replaced later through Register
    /// are not in it, so Update never polls them.
    /// </summary>
    static ReddotModule[] mTimeCheckAy;

    static DateTime CheckTime;

    static void Init()
    {
        mInit = true;
        empty = new EmptyReddot();

        mReddotModuleContainer = new Dictionary<KeyValuePair<EReddotKind, int>, IFactory<ReddotModule>>();
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.Power, 0), new Reddot_Power());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.WarriorLevel, 0), new Reddot_WarriorLevel());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.WarriorSkill, 0), new Reddot_WarriorSkill());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.WarriorRank, 0), new Reddot_WarriorRank());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.WarriorEquip, 0), new Reddot_WarriorEquip());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.WarriorStory, 0), new Reddot_WarriorStory());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.WarriorTraining, 0), new Reddot_WarriorTraining());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.Dungeon, 0), new Reddot_Dungeon());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.Treasure, 0), new Reddot_Treasure());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.Formation, 0), new Reddot_Formation());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.Talent, 0), new Reddot_Talent());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.RoleCountWord, (byte)ePlayerWordConstants.eMagicBoxValue), new Reddot_RoleCountByte_MagicBoxValue());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.RoleCountByte, (byte)eRoleCountConstant.eContestAtk), new Reddot_RoleCountByte_ContestAtk());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.RoleCountByte, (byte)eRoleCountConstant.eTourneyAtk), new Reddot_RoleCountByte_TourneyAtk());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.NoReddot, 0), new Reddot_NoReddot());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.LinePrizze, 0), new Reddot_LinePrizze());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.FeedBoBo, 0), new Reddot_FeedBoBo());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.PrisonWarrior, 0), new Reddot_PrisonWarrior());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.GroudPKActive, 0), new Reddot_GroudPKActive());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.AttackCityActive, 0), new Reddot_AttackCityActive());
        mReddotModuleContainer.Add(new KeyValuePair<EReddotKind, int>(EReddotKind.ContinuousStage, 0), new Reddot_ContinuousStage());
        // CopyTo into a ReddotModule array succeeds because every value built in Init is a
        // ReddotModule subclass. The array order follows the dictionary's enumeration.
        mTimeCheckAy = new ReddotModule[mReddotModuleContainer.Count];
        mReddotModuleContainer.Values.CopyTo(mTimeCheckAy, 0);

        // The first poll is due two seconds after the server time read here.
        CheckTime = (Singleton<GData>.Inst.mServerDateTime).AddSeconds(TimeRange);
    }

    public static ReddotModule GetReddotModule(EReddotKind mainkind, int subkind)
    {
        if (false == mInit)
        {
            Init();
        }

        KeyValuePair<EReddotKind, int> node = new KeyValuePair<EReddotKind, int>(mainkind, subkind);

        IFactory<ReddotModule> module = null;
        // Starts from the shared empty module, so callers never receive null, even for an
        // unregistered key.
        ReddotModule target = empty;

        if (mReddotModuleContainer.TryGetValue(node, out module))
        {
            target = module.GetInstance();
        }
        return target;
    }

    public static void Register(EReddotKind mainkind, int subkind, ReddotModule module)
    {
        if (false == mInit)
        {
            Init();
        }
        var dic = mReddotModuleContainer;

        KeyValuePair<EReddotKind, int> node = new KeyValuePair<EReddotKind, int>(mainkind, subkind);
        // Replaces any module Init built for the same key, so later GetReddotModule calls return
        // the replacement. The old instance stays in mTimeCheckAy.
        if (false == dic.ContainsKey(node))
        {
            dic.Add(node, module);
        }
        else
        {
            dic[node] = module;
        }
    }

    public static void Update()
    {
        // Nothing happens until server time reaches CheckTime.
        if(CheckTime > Singleton<GData>.Inst.mServerDateTime)
        {
            return;
        }
        // Advances from the previous due time, not from now. If server time jumps 10 seconds past
        // CheckTime and then holds still, successive calls each poll once and add 2 seconds. That
        // gives six polls before CheckTime passes server time again.
        CheckTime = CheckTime.AddSeconds(TimeRange);

        // This is null only if Init never ran. In that case CheckTime still holds the DateTime
        // default, so the time check passes and execution lands here.
        if (null == mTimeCheckAy)
        {
            return;
        }

        for (int i = 0; i < mTimeCheckAy.Length; i++)
        {

            // Only modules that set mTimeCheck are rechecked. The result only updates their cached
            // flag, because no callback is passed.
            if (true == mTimeCheckAy[i].isTimeCheck)
            {
                mTimeCheckAy[i].CheckReddot();
            }

        }
    }
}

//object
public class Reddot_Power : ReddotModule
{
    public Reddot_Power()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        // The dot shows whenever current power is above zero.
        mReddot = Singleton<PowerSys>.Inst.NowPower > 0;
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_WarriorLevel : ReddotModule
{
    public Reddot_WarriorLevel()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.WarriorLvUp);
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_WarriorSkill : ReddotModule
{
    /// <summary>
    /// byte.MaxValue means no skill has a dot. It holds that value both before the first check and
    /// when GetFirstSkillDot reports none.
    /// </summary>
    byte mIndex = byte.MaxValue;
    public Reddot_WarriorSkill()
    {
    }

    public byte FirstSkillDotIndex
    {
        get
        {
            return mIndex;
        }
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mIndex = Singleton<WarriorSys>.Inst.GetFirstSkillDot();
        mReddot = (mIndex != byte.MaxValue);
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_WarriorRank : ReddotModule
{
    public Reddot_WarriorRank()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.WarriorRank);
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_WarriorEquip : ReddotModule
{
    public Reddot_WarriorEquip()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<WarriorSys>.Inst.CheckCanUpEquipInTeam();
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_WarriorStory : ReddotModule
{
    public Reddot_WarriorStory()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Warrior);
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_WarriorTraining : ReddotModule
{
    public Reddot_WarriorTraining()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.WarriorPartice);
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_Dungeon : ReddotModule
{
    public Reddot_Dungeon()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Normal);
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_Treasure : ReddotModule
{
    public Reddot_Treasure()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        // The OR short-circuits: later dungeon kinds are not queried once an earlier one can be
        // hit.
        mReddot =
            MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Money) ||
            MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Exp) ||
            MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Reward);

        base.CheckReddot(callback);
    }
}

//object
public class Reddot_Formation : ReddotModule
{
    public Reddot_Formation()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        // The dot is on for any stored formation result other than Dot_Nil.
        mReddot = (int)FormationSys.FormaDotResult.Dot_Nil != Singleton<FormationSys>.Inst.mLastFormaDotResult;
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_Talent : ReddotModule
{
    public Reddot_Talent()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.OfficeTalent);
        base.CheckReddot(callback);
    }
}



public class Reddot_RoleCountByte_MagicBoxValue : ReddotModule
{
    /// <summary>
    /// Holds the caller's callback until the server reply arrives. A second CheckReddot before the
    /// reply overwrites it, so only the latest caller is answered.
    /// </summary>
    Action<bool> waitCallback = null;

    public Reddot_RoleCountByte_MagicBoxValue()
    {
    }

    void RoleCountCallback(bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy)
    {
        // On failure the flag is forced false. On success it shows when the counter's Now is above
        // zero.
        mReddot = success == true ? infoAy[(ushort)ePlayerWordConstants.eMagicBoxValue].Now > 0 : false;

        if (null != waitCallback)
        {
            waitCallback(mReddot);
            waitCallback = null;
        }
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        // This does not call base, because the callback fires later from RoleCountCallback and
        // mReddot keeps its old value until then. Calls from OnStateChange or the factory pass
        // null, which drops any callback still pending.
        waitCallback = callback;
        Singleton<RoleCountSys>.Inst.Send_RoleWordCountInfo((ushort)ePlayerWordConstants.eMagicBoxValue, RoleCountCallback);
    }
}

public class Reddot_RoleCountByte_TourneyAtk : ReddotModule
{
    Action<bool> waitCallback = null;

    public Reddot_RoleCountByte_TourneyAtk()
    {
    }

    void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        // The dot shows while attempts remain. For example, Max 5 and Now 3 gives true, and Now
        // equal to Max gives false.
        mReddot = success == true ? (infoAy[(ushort)eRoleCountConstant.eTourneyAtk].Max > infoAy[(ushort)eRoleCountConstant.eTourneyAtk].Now) : false;

        if (null != waitCallback)
        {
            waitCallback(mReddot);
            waitCallback = null;
        }
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        waitCallback = callback;
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)eRoleCountConstant.eTourneyAtk, RoleCountCallback);
    }
}

//object
public class Reddot_RoleCountByte_ContestAtk : ReddotModule
{
    Action<bool> waitCallback = null;

    public Reddot_RoleCountByte_ContestAtk()
    {
    }

    void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        // A locked BattleContest function forces the dot off regardless of what the reply says.
        if (GFunction.CheckFunctionLock(EFunctionNum.BattleContest, false) == true)
        {
            mReddot = false;
        }
        else
        {
            mReddot = success == true ? (infoAy[(ushort)eRoleCountConstant.eContestAtk].Max > infoAy[(ushort)eRoleCountConstant.eContestAtk].Now) : false;
        }

        if (null != waitCallback)
        {
            waitCallback(mReddot);
            waitCallback = null;
        }
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        waitCallback = callback;
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)eRoleCountConstant.eContestAtk, RoleCountCallback);
    }
}


//object
public class Reddot_NoReddot : ReddotModule
{
    public Reddot_NoReddot()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = false;
        base.CheckReddot(callback);
    }
}



//object
public class Reddot_LinePrizze : ReddotModule
{
    public Reddot_LinePrizze()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<OnLinePrizzeSys>.Inst.IsCanReceive();
        base.CheckReddot(callback);
    }
}



//object
public class Reddot_FeedBoBo : ReddotModule
{
    public Reddot_FeedBoBo()
    {
        // Opts into ReddotModuleFactory.Update's two-second poll.
        mTimeCheck = true;
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<FeedBoBoSys>.Inst.isOpen;
        base.CheckReddot(callback);
    }
}

//object
public class Reddot_PrisonWarrior : ReddotModule
{
    public Reddot_PrisonWarrior()
    {
        // Opts into ReddotModuleFactory.Update's two-second poll.
        mTimeCheck = true;
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<JailSys>.Inst.CheckHaveRecruit();
        base.CheckReddot(callback);
    }
}

//value
public class Reddot_GroudPKActive : ReddotModule
{
    ActivePackage active;

    /// <summary>
    /// Set before the request goes out, so the request is sent at most once per instance, even if
    /// the reply reports failure.
    /// </summary>
    bool isGetData;
    /// <summary>
    /// Becomes true only on a successful reply.
    /// </summary>
    bool isGetEnd;

    public Reddot_GroudPKActive()
    {
        mTimeCheck = true;
    }

    public void ActiveUpdateCallback(bool success, ActivePackage activePackage)
    {
        // A failed reply changes nothing: the dot stays false and nothing here retries.
        if (true == success)
        {
            isGetEnd = true;
            active = activePackage;
            mReddot = active.CanPlay(false);


        }
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        if (!isGetData)
        {
            isGetData = true;
            Singleton<ActiveSys>.Inst.Send_UpdateActive(38, ActiveUpdateCallback);
        }

        if(true == isGetEnd)
        {
            // CanPlay is recomputed from the stored package on every check. Time-based changes
            // therefore show up through the periodic poll without a new request.
            mReddot = null == active ? false : active.CanPlay(false);
        }
        else
        {
            mReddot = false;
        }
        // The callback gets the value at once. That value is false unless a successful reply has
        // already been stored.
        base.CheckReddot(callback);
    }
}

//value
public class Reddot_AttackCityActive : ReddotModule
{
    public Reddot_AttackCityActive()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        // Nothing here sets mReddot, so this reports its default, false.
        base.CheckReddot(callback);
    }

}


//data & value
public class Reddot_ContinuousStage : ReddotModule
{
    public Reddot_ContinuousStage()
    {
    }

    public override void CheckReddot(Action<bool> callback = null)
    {
        mReddot = Singleton<ContinuousSys>.Inst.CanChallengeRedDot();
        base.CheckReddot(callback);
    }
}
