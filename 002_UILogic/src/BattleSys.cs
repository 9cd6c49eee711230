using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A battle: its limits and waves, both camps' fighters (camp 0 the player, camp 1 the enemy,
/// MAX_WID places each), their places in the battle scene, the player's skill choices for each
/// round, and the result. BattleActShow plays the rounds; the server is told the start and end.
/// </summary>
public class BattleSys : MonoSingleton<BattleSys>, IWatcher<ESceneStatus>
{
    public enum ESkillStatus : byte
    {
        Common,
        Unable,
        CD,
        NewHandLock,
    }

    /// <summary>
    /// A skill button: whose (WID of camp 0), which skill, and whether it can be used.
    /// </summary>
    public struct sSelectSkill
    {
        public byte WID;
        public sSkillInfo Skill;
        public ESkillStatus Status;
    }

    /// <summary>
    /// A skill chosen for a round: user (ACID, AWID), skill and target (DCID, DWID).
    /// </summary>
    public struct sSkillUse
    {
        public byte ACID;
        public byte AWID;
        public ushort SkillID;
        public byte DCID;
        public byte DWID;
    }

    public class sRoundSkill
    {
        public List<sSkillUse> SkillUseList = new List<sSkillUse>();
    }

    /// <summary>
    /// Battle packets: main number and sub numbers.
    /// </summary>
    public const byte MSG_BATTLE = 4;
    public const byte SUB_BATTLE_START = 160;
    public const byte SUB_BATTLE_END = 161;
    public const byte SUB_PVP_BATTLE = 162;
    public const byte SUB_WORLD_BOSS_BATTLE = 163;

    public const int CAMP_NUM = 2;
    public const int MAX_WID = 9;

    public readonly Vector3 BattleScenePos = new Vector3(0f, -500f, 0f);
    /// <summary>
    /// Where a fighter waits off the field before it joins.
    /// </summary>
    public readonly Vector3 ModelHidePos = new Vector3(0f, 0f, 30f);
    public readonly Vector2 SkillUIHidePos = new Vector2(1000f, 145f);
    /// <summary>
    /// A pet stands this far behind its fighter, towards its own side.
    /// </summary>
    private readonly Vector3 PET_OFFSET = new Vector3(0f, 0f, 2f);

    private BattleManData[,] mManDataAy = new BattleManData[CAMP_NUM, MAX_WID];
    private Dictionary<int, BattleManData> mManDataDic = new Dictionary<int, BattleManData>();
    private sBattleOrder[] mCampOrder = new sBattleOrder[CAMP_NUM];
    private ushort[] mBattleNoAy = new ushort[0];
    private sBattleStageType mStage;
    private BattleCour mBattleCour = new BattleCour();
    private float mStepTime;
    private byte mPlayerTeam;
    private BattleRoleGetterManager mRoleGetter;

    public UI011_Battle BattleUI;
    public sBattleLimit BattleLimit = new sBattleLimit(true);
    public Dictionary<int, sRoundSkill> RoundSkillDic = new Dictionary<int, sRoundSkill>();
    public sSelectSkill CurrentSelect;
    public EBattleEndKind EndKind = EBattleEndKind.Common;
    public EBattleResult Result = EBattleResult.None;
    public EBattleKind BattleKind;
    public uint StageID;
    public string BattleName = string.Empty;
    public int NowWave;
    public int MaxWave;
    public int CatchNum;
    public bool CanCatch;
    public bool IsInBattle;
    public bool IsSeverBattle;
    public bool IsBattleEditor;
    public bool isSendSimpleBattle;
    public bool IsAttacker = true;
    public bool IsCatchOrder;
    public float LoadProgress;

    public BattleCour BattleCour { get { return mBattleCour; } }

    public sBattleOrder PlayerOrder { get { return mCampOrder[0]; } }

    public bool IsWin { get { return Result == EBattleResult.Win; } }

    /// <summary>
    /// Battle time counted by the steps that ask for it.
    /// </summary>
    public float StepTime { get { return mStepTime; } }

    #region fighters

    public static int GetDataID(byte cid, byte wid)
    {
        return cid * MAX_WID + wid;
    }

    public BattleManData GetBattleManData(int dataID)
    {
        BattleManData man;
        return mManDataDic.TryGetValue(dataID, out man) ? man : null;
    }

    public BattleManData GetBattleManData(byte cid, int wid)
    {
        if (cid >= CAMP_NUM || wid >= MAX_WID)
        {
            return null;
        }
        return mManDataAy[cid, wid];
    }

    public BattleManData[,] GetBattleManDataAy()
    {
        return mManDataAy;
    }

    public BattleManData[] GetOneTeamManDataAy(byte cid)
    {
        BattleManData[] team = new BattleManData[MAX_WID];
        for (int i = 0; i < MAX_WID; i++)
        {
            team[i] = mManDataAy[cid, i];
        }
        return team;
    }

    /// <summary>
    /// The fighters of a camp still standing.
    /// </summary>
    public List<BattleManData> GetOneTeamManAvailableAy(byte cid)
    {
        List<BattleManData> list = new List<BattleManData>();
        for (int i = 0; i < MAX_WID; i++)
        {
            if (mManDataAy[cid, i] != null && mManDataAy[cid, i].IsAvailable)
            {
                list.Add(mManDataAy[cid, i]);
            }
        }
        return list;
    }

    public sBattleOrder GetCampOrder(byte cid)
    {
        return mCampOrder[cid < CAMP_NUM ? cid : 0];
    }

    private void SetManData(sBattleManInfo info)
    {
        if (info.CID >= CAMP_NUM || info.WID >= MAX_WID)
        {
            return;
        }
        BattleManData man = new BattleManData(GetDataID(info.CID, info.WID), info);
        man.Body = new BatBody();
        man.Body.SetBodyData(man.DataID, man.WarriorTemp);
        man.Pet = new BattlePet();
        man.Pet.SetData(man.DataID, man.WarriorTemp);
        mManDataAy[info.CID, info.WID] = man;
        mManDataDic[man.DataID] = man;
    }

    /// <summary>
    /// The models of the fighters that have none yet, in their places; each joins the field as
    /// it arrives.
    /// </summary>
    private void CreateBodies()
    {
        if (mRoleGetter == null)
        {
            mRoleGetter = new BattleRoleGetterManager((getter) =>
            {
                if (getter.BattleMan == null || getter.BattleMan.Body == null)
                {
                    RoleFactory.Inst.Return(getter.Role);
                    return;
                }
                getter.BattleMan.Body.Role = getter.Role;
                getter.BattleMan.Body.JoinBattleShow(getter.BattleMan.CID == 0 ? (byte)1 : (byte)2);
            });
        }
        for (int c = 0; c < CAMP_NUM; c++)
        {
            for (int w = 0; w < MAX_WID; w++)
            {
                BattleManData man = mManDataAy[c, w];
                if (man == null || man.Body == null || man.Body.Role != null)
                {
                    continue;
                }
                sSimpleAppearanceData appData = Singleton<GData>.Inst.GetSimpleAppearanceData(man.WarriorTemp.ModelAppr);
                Appearance appr = new Appearance((uint)man.DataID, man.WarriorTemp.ModelAni, appData);
                Vector3 pos = GetBattlePointPos((byte)c, (byte)w);
                Quaternion rot = Quaternion.Euler(0f, c == 0 ? 0f : 180f, 0f);
                mRoleGetter.CreateRole(eCreateType.BattleRole, appr, pos, rot, true, mBattleCour.BattlePos.gameObject,
                    appr.height, appr.radius, man);
            }
        }
    }

    private void ClearCamp(byte cid)
    {
        for (int i = 0; i < MAX_WID; i++)
        {
            BattleManData man = mManDataAy[cid, i];
            if (man != null)
            {
                mManDataDic.Remove(man.DataID);
                if (man.Body != null && man.Body.Role != null)
                {
                    RoleFactory.Inst.Return(man.Body.Role);
                    man.Body.Role = null;
                }
            }
            mManDataAy[cid, i] = null;
        }
    }

    #endregion

    #region places

    public Vector3 GetBattlePointPos(byte cid, byte wid)
    {
        if (mBattleCour.BattlePos == null || cid >= CAMP_NUM || wid >= MAX_WID)
        {
            return BattleScenePos;
        }
        return mBattleCour.BattlePos.CharacterPointAy[cid, wid].transform.position;
    }

    public Vector3 GetBattlePetPointPos(byte cid, byte wid)
    {
        return GetBattlePointPos(cid, wid) + (cid == 0 ? PET_OFFSET : -PET_OFFSET);
    }

    /// <summary>
    /// A point of the battle scene on the battle screen (its canvas's anchored position).
    /// </summary>
    public Vector3 GetTargetScreenPos(Transform target)
    {
        Camera cam = MonoSingleton<SceneSys>.Inst.MainCamera;
        if (target == null || cam == null)
        {
            return Vector3.zero;
        }
        Vector3 screen = cam.WorldToScreenPoint(target.position);
        Vector2 canvas = MonoSingleton<UGUIManager>.Inst.CanvasSizeDelta;
        return new Vector3(screen.x / Screen.width * canvas.x - canvas.x * 0.5f,
            screen.y / Screen.height * canvas.y - canvas.y * 0.5f, screen.z);
    }

    #endregion

    #region starting and ending

    public void SetBattleName(string name)
    {
        BattleName = name ?? string.Empty;
    }

    /// <summary>
    /// A battle worked out here: the player's team (formation playerIndex) against the waves of
    /// battle stages battleNoAy.
    /// </summary>
    public void ClientBattle(sBattleLimit limit, byte playerIndex, byte viceIndex, ushort playerBattleNo, ushort[] battleNoAy)
    {
        if (battleNoAy == null || battleNoAy.Length == 0)
        {
            return;
        }
        ClearInitBattle();
        BattleLimit = limit;
        mPlayerTeam = playerIndex;
        mBattleNoAy = battleNoAy;
        MaxWave = battleNoAy.Length;
        NowWave = 0;
        IsSeverBattle = false;
        IsInBattle = true;
        CatchNum = 1;
        mCampOrder[0] = Singleton<GData>.Inst.GetBattleOrder(playerBattleNo);
        SetMyTeam(playerIndex);
        StartCoroutine(LoadBattle());
    }

    private void SetMyTeam(byte team)
    {
        ClearCamp(0);
        for (byte i = 0; i < MAX_WID; i++)
        {
            sBattlePosMan pos = Singleton<GPlayerData>.Inst.GetBattleFormation(team, i);
            if (pos.WIdx == 255 || pos.TeamPos >= MAX_WID)
            {
                continue;
            }
            sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(pos.WIdx);
            if (man.ID == 0)
            {
                continue;
            }
            SetManData(BattleCalculate.SetMyTeamMan(pos, man, Singleton<GPlayerData>.Inst.GetManTemp(pos.WIdx)));
        }
    }

    private void SetEnemyWave(ushort battleNo)
    {
        ClearCamp(1);
        mStage = Singleton<GData>.Inst.GetBattleStageType(battleNo);
        mCampOrder[1] = Singleton<GData>.Inst.GetBattleOrder(mStage.AI);
        if (string.IsNullOrEmpty(BattleName))
        {
            BattleName = GText.Get(mStage.NameNo);
        }
        if (mStage.NpcAy == null)
        {
            return;
        }
        for (byte i = 0; i < mStage.NpcAy.Length && i < MAX_WID; i++)
        {
            if (mStage.NpcAy[i].ID == 0)
            {
                continue;
            }
            SetManData(BattleCalculate.SetNpcMan(1, i, mStage.NpcAy[i]));
        }
    }

    private IEnumerator LoadBattle()
    {
        LoadProgress = 0f;
        MonoSingleton<BattleActShow>.Inst.BattleStatus = EBattleStatus.Loading;
        yield return StartCoroutine(mBattleCour.Init());
        LoadProgress = 0.5f;
        // A page: BattleResultSys puts UI034 in its place (InsteadOfLast) or pops it (LastPage).
        MonoSingleton<UGUIManager>.Inst.NextPage(11);
        LoadProgress = 1f;
        NextWave();
    }

    /// <summary>
    /// The next wave's enemies come on; the rounds start again from the first.
    /// </summary>
    private void NextWave()
    {
        NowWave++;
        SetEnemyWave(mBattleNoAy[NowWave - 1]);
        CreateBodies();
        RoundSkillDic.Clear();
        if (BattleUI != null)
        {
            BattleUI.ClearUseWarriorBtn();
            for (int i = 0; i < MAX_WID; i++)
            {
                if (mManDataAy[0, i] != null)
                {
                    BattleUI.InitWarriorBtn(mManDataAy[0, i]);
                }
            }
            BattleUI.OpenWaveMessageShow();
        }
        StartCoroutine(StartWaveWhenJoined());
    }

    /// <summary>
    /// The rounds start once every fighter's model has joined the field.
    /// </summary>
    private IEnumerator StartWaveWhenJoined()
    {
        foreach (BattleManData man in mManDataDic.Values)
        {
            while (man.Body != null && man.Body.Role == null && IsInBattle)
            {
                yield return null;
            }
        }
        MonoSingleton<BattleActShow>.Inst.StartWave();
    }

    /// <summary>
    /// A wave is over (won, lost, skipped or given up): the next wave, or the end of the battle.
    /// </summary>
    public void WaveEndProcess()
    {
        if (EndKind == EBattleEndKind.GiveUp)
        {
            SetBattleResult(EBattleResult.Lose, EBattleEndKind.GiveUp);
            return;
        }
        if (EndKind == EBattleEndKind.Skip)
        {
            SetBattleResult(EBattleResult.FadeOut, EBattleEndKind.Skip);
            return;
        }
        bool playerStands = GetOneTeamManAvailableAy(0).Count > 0;
        bool enemyStands = GetOneTeamManAvailableAy(1).Count > 0;
        if (playerStands && !enemyStands && NowWave < MaxWave)
        {
            NextWave();
            return;
        }
        SetBattleResult(playerStands && !enemyStands ? EBattleResult.Win : EBattleResult.Lose, EBattleEndKind.Common);
    }

    public void SetBattleResult(EBattleResult result, EBattleEndKind endKind)
    {
        Result = result;
        EndKind = endKind;
        MonoSingleton<BattleActShow>.Inst.FightEnd();
        if (!IsSeverBattle)
        {
            SendBattleEnd();
        }
        IsInBattle = false;
        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.LeaveBattle);
    }

    /// <summary>
    /// Clears everything of the last battle.
    /// </summary>
    public void ClearInitBattle()
    {
        ClearCamp(0);
        ClearCamp(1);
        RoundSkillDic.Clear();
        CurrentSelect = new sSelectSkill();
        EndKind = EBattleEndKind.Common;
        Result = EBattleResult.None;
        BattleName = string.Empty;
        NowWave = 0;
        MaxWave = 0;
        CanCatch = false;
        mStepTime = 0f;
        MonoSingleton<BattleFightManager>.Inst.Clear();
    }

    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
    }

    protected override void OnDestroyInst()
    {
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
    }

    /// <summary>
    /// Back in the lobby (BattleResultSys): UI011's page, closing, took UI002's controls (UI008,
    /// UI103) with it; UI002 stayed open under the battle, so they are opened again.
    /// </summary>
    public void OnStateChange(ESceneStatus state)
    {
        if (state == ESceneStatus.Lobby && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2))
        {
            MonoSingleton<UGUIManager>.Inst.OpenMainControlUI();
        }
    }

    /// <summary>
    /// Logged out: a battle still going ends without a result.
    /// </summary>
    public void OffLine()
    {
        if (IsInBattle)
        {
            StopAllCoroutines();
            MonoSingleton<BattleActShow>.Inst.FightEnd();
        }
        IsInBattle = false;
        ClearInitBattle();
    }

    public void AddStepTime(float time)
    {
        mStepTime += time;
    }

    public string GetWinConStr()
    {
        return GText.Get(mStage.WinNo);
    }

    public string GetLoseConStr()
    {
        return GText.Get(mStage.LoseNo);
    }

    #endregion

    #region skill choice

    /// <summary>
    /// Marks the enemies the chosen skill can hit; false when there is none.
    /// </summary>
    public bool ShowTargetSelcet(sSelectSkill select)
    {
        BattleManData man = GetBattleManData(0, select.WID);
        if (man == null)
        {
            return false;
        }
        sSkillType skill = Singleton<GData>.Inst.GetSkillData(select.Skill.ID);
        List<BattleManData> targets = BattleCalculate.GetMainTargets(man, skill);
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].Body != null)
            {
                targets[i].Body.ShowTargetEffect();
            }
        }
        return targets.Count > 0;
    }

    private void ClearTargetEffect()
    {
        foreach (BattleManData man in mManDataDic.Values)
        {
            if (man.Body != null)
            {
                man.Body.ClearTargetEffect();
            }
        }
    }

    /// <summary>
    /// The target of the current choice: the choice goes into this round's list.
    /// </summary>
    public void SelectTarget(int dataID)
    {
        BattleManData target = GetBattleManData(dataID);
        if (target == null || !target.IsAvailable || CurrentSelect.Skill.ID == 0)
        {
            return;
        }
        int round = MonoSingleton<BattleActShow>.Inst.Round;
        sRoundSkill roundSkill;
        if (!RoundSkillDic.TryGetValue(round, out roundSkill))
        {
            roundSkill = new sRoundSkill();
            RoundSkillDic.Add(round, roundSkill);
        }
        roundSkill.SkillUseList.RemoveAll(x => x.ACID == 0 && x.AWID == CurrentSelect.WID);
        sSkillUse use = new sSkillUse();
        use.ACID = 0;
        use.AWID = CurrentSelect.WID;
        use.SkillID = CurrentSelect.Skill.ID;
        use.DCID = target.CID;
        use.DWID = target.WID;
        roundSkill.SkillUseList.Add(use);

        ClearTargetEffect();
        CurrentSelect = new sSelectSkill();
        if (BattleUI != null)
        {
            BattleUI.ShowAllWarriorBtn();
            BattleUI.ShowAllNextSkill();
        }
    }

    /// <summary>
    /// The choice ends: the round is played.
    /// </summary>
    public void SkillSelectEnd()
    {
        ClearTargetEffect();
        if (BattleUI != null)
        {
            BattleUI.HideSelectSkillUI();
        }
        MonoSingleton<BattleActShow>.Inst.IsSelectSkill = false;
    }

    public void ResetSkillSelect()
    {
        ClearTargetEffect();
        CurrentSelect = new sSelectSkill();
        if (BattleUI != null)
        {
            BattleUI.ShowAllWarriorBtn();
        }
    }

    #endregion

    #region server

    public void SendBattleStart(uint stageID)
    {
        StageID = stageID;
        TPacket.PushDWord(stageID);
        GSocket.SendMsg(MSG_BATTLE, SUB_BATTLE_START, true, null);
    }

    /// <summary>
    /// The end of a battle: stage, result, how it ended, the waves fought and the time.
    /// </summary>
    public void SendBattleEnd()
    {
        TPacket.PushDWord(StageID);
        TPacket.PushByte((byte)Result);
        TPacket.PushByte((byte)EndKind);
        TPacket.PushByte((byte)NowWave);
        TPacket.PushDWord((uint)mStepTime);
        GSocket.SendMsg(MSG_BATTLE, SUB_BATTLE_END, true, null);
    }

    public void SendPVPBattle(uint manID)
    {
        TPacket.PushDWord(manID);
        GSocket.SendMsg(MSG_BATTLE, SUB_PVP_BATTLE, true, null);
    }

    public void SendWorldBossBattle(int index)
    {
        TPacket.PushWord((ushort)index);
        GSocket.SendMsg(MSG_BATTLE, SUB_WORLD_BOSS_BATTLE, true, null);
    }

    /// <summary>
    /// The start answer: limit number, team, order and the battle stage of each wave; the battle
    /// is then worked out here.
    /// </summary>
    public void RecMsg_BattleStart(ref TNetMsg Msg)
    {
        byte limitID = TPacket.GetBufToByte(ref Msg.Value);
        byte team = TPacket.GetBufToByte(ref Msg.Value);
        ushort order = TPacket.GetBufToWord(ref Msg.Value);
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        ushort[] battleNoAy = new ushort[count];
        for (int i = 0; i < count; i++)
        {
            battleNoAy[i] = TPacket.GetBufToWord(ref Msg.Value);
        }
        ClientBattle(Singleton<GData>.Inst.GetBattleLimit(limitID), team, 0, order, battleNoAy);
    }

    #endregion
}
