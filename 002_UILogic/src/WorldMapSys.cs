/*
 * Keeps the world-map town data loaded from GData, a lock flag per town, the selected town and
 * warrior indexes, and a map from pub number to warrior ids. Init loads the towns, fills the locks
 * and registers for scene-status changes, and OnDestroyInst unregisters. Clicking a valid, open
 * and unlocked town stores the selection and broadcasts a WorldMapNotifyEvent. OnTeleportScene and
 * the warrior-selection methods then read that selection. Exiting a scene clears the selection
 * back to -1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class WorldMapSys : Singleton<WorldMapSys>, IWatcher<ESceneStatus>
{
    private EMapAssist mNextOpenKind;
    public EMapAssist NextMapKind { get { return mNextOpenKind; } }
    /// <summary>
    /// A value of -1 means no town is selected, and SelectSceneID and SelectPubNo then return 0.
    /// </summary>
    private int mSelectTownIndex;
    public ushort SelectSceneID
    {
        get
        {
            if (mSelectTownIndex == -1)
                return 0;
            return mTownDataAy[mSelectTownIndex].SceneID;
        }
    }
    
    public byte SelectPubNo
    {
        get
        {
            if (mSelectTownIndex == -1)
                return 0;
            return mTownDataAy[mSelectTownIndex].PubNo;
        }
    }
    public int SelectTownIndex { get { return mSelectTownIndex; } }

    private int mSelectTownWarriorIndex;
    public int SelectTownWarriorIndex { get { return mSelectTownWarriorIndex; } }

    private int mSelectOutSkirtWarriorIndex;
    public int SelectOutSkirtWarriorIndex { get { return mSelectOutSkirtWarriorIndex; } }

    /// <summary>
    /// One event object is reused for every click, and its fields are overwritten before each
    /// Notify.
    /// </summary>
    private WorldMapNotifyEvent mNotify;

    #region 地图传送点数据
    private sWorldMapTown[] mTownDataAy;
    /// <summary>
    /// Keyed by pub number and filled only by RefreshPubWarrior.
    /// </summary>
    private Dictionary<byte, List<ushort>> pubDic;
    public sWorldMapTown[] TownDataAy { get { return mTownDataAy; } }
    private bool[] mLockAy;
    public bool[] TownLockAy { get { return mLockAy; } }
    protected override void Init()
    {
        base.Init();

        mNextOpenKind = EMapAssist.None;
        pubDic = new Dictionary<byte, List<ushort>>();
        mSelectTownIndex = -1;
        mSelectTownWarriorIndex = 0;
        mSelectOutSkirtWarriorIndex = 0;
        mNotify = new WorldMapNotifyEvent();
        // Town order follows the dictionary's value order. The same index addresses mTownDataAy,
        // mLockAy and the selection.
        mTownDataAy = Singleton<GData>.Inst.GetFirstWorldMapTownDic().Values.ToArray();
        // The lock array is sized to the towns before OnRefreshLockAy writes into it.
        mLockAy = new bool[mTownDataAy.Length];
        OnRefreshLockAy();
        Singleton<NotifyManager>.Inst.Register(this);
    }
    protected override void OnDestroyInst()
    {
        if (Singleton<NotifyManager>.IsExist)
            Singleton<NotifyManager>.Inst.UnRegister(this);
        base.OnDestroyInst();
    }

    public void OnStateChange(ESceneStatus state)
    {
        if (state == ESceneStatus.ExitScene)
            mSelectTownIndex = -1;
    }

    public void OnOpenUI(EMapAssist kind = EMapAssist.EM_Local)
    {
        // The kind is stored before the page opens so that the map page can read NextMapKind.
        mNextOpenKind = kind;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WordMap);
    }
    public void OnTeleportScene()
    {
        // This needs a selected town, since it reads mSelectTownIndex directly. The map page
        // closes through LastPage once the move callback runs.
        Singleton<GPlayerData>.Inst.MoveToPortal(mTownDataAy[mSelectTownIndex].PortalIndex, delegate { 
            MonoSingleton<UGUIManager>.Inst.LastPage(); 
        });
    }
    public void OnWorldMapClick(int index,bool showWarrior = true)
    {
        // An invalid index is ignored. A scene that is not open shows a notice and returns before
        // the lock is consulted.
        if (!GFunction.CheckAyIdx(mTownDataAy, index))
            return;
        if (!GFunction.CheckSceneLimitBySceneID(mTownDataAy[index].SceneID, ESceneLimit.Open))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notify, GText.Get(21667));
            return;
        }
        if (mLockAy[index])
        {
            // A locked town only shows a message and leaves the current selection unchanged.
            OnLockClick(index);
        }
        else
        {
            OnUnLockClick(index, showWarrior);
        }
    }

    private void OnLockClick(int index)
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notify, GText.Get(21331));
    }
    private void OnUnLockClick(int index,bool showWarrior)
    {
        mSelectTownIndex = index;
        mNotify.index = index;
        mNotify.TownData = mTownDataAy[index];
        mNotify.SceneData = Singleton<GData>.Inst.GetSceneData(mTownDataAy[index].SceneID);
        // Locate is scaled down by 1000 and Y is raised by 20, so X 50000 and Y 30000 give (50,
        // 50).
        mNotify.PlayerPos = new Vector2(mTownDataAy[index].Locate.X / 1000, mTownDataAy[index].Locate.Y / 1000+20);
        mNotify.isLock = mLockAy[index];
        mNotify.ShowWarrior = showWarrior;
        Singleton<NotifyManager>.Inst.Notify(mNotify);
    }
    public void OnSelectTownWarrior(int warriorindex)
    {
        mSelectTownWarriorIndex = warriorindex;
        // Only towns whose pub number is above 0 have pub warriors to show.
        if (SelectPubNo > 0)
        {
            List<ushort> warriorlist = GetPubNoWarriorList(SelectPubNo);
            if (warriorlist != null)
            {
                // The count check keeps the index inside the list, and a warrior id of 0 opens
                // nothing.
                if (warriorlist.Count >= mSelectTownWarriorIndex + 1 && warriorlist[mSelectTownWarriorIndex] > 0)
                    Singleton<WarriorSys>.Inst.OpenNotMoneySimpleRoleUI(warriorlist[mSelectTownWarriorIndex]);
            }
        }
    }
    public void OnSelectOutSkirtWarrior(int warriorindex)
    {
        mSelectOutSkirtWarriorIndex = warriorindex;
        sSceneType mSceneData = Singleton<GData>.Inst.GetSceneData(SelectSceneID);
        // The same bounds and zero check apply to the selected scene's InfoAy, whose value is cast
        // to ushort.
        if (mSceneData.InfoAy.Length >= mSelectOutSkirtWarriorIndex + 1&& mSceneData.InfoAy[mSelectOutSkirtWarriorIndex] > 0)
            Singleton<WarriorSys>.Inst.OpenNotMoneySimpleRoleUI((ushort)mSceneData.InfoAy[mSelectOutSkirtWarriorIndex]);
    }
    public void OnRefreshLockAy()
    {
        for (int i = 0; i < mTownDataAy.Length; i++)
        {
            sSceneType mSceneData = Singleton<GData>.Inst.GetSceneData(mTownDataAy[i].SceneID);
            sSceneLimit mSceneLimit = Singleton<GData>.Inst.GetSceneLimit(mSceneData.CheckNo);        
            ushort flag = mSceneLimit.LimitFlag;
            // A LimitFlag of 0 locks the town by the scene's Open limit. Any other flag locks it
            // unless the player has that flag set.
            if (flag == 0)
            {
                mLockAy[i] = !GFunction.CheckSceneLimitByLimit(mSceneLimit, ESceneLimit.Open);
            }
            else
            {
                mLockAy[i] = !Singleton<GPlayerData>.Inst.CheckFlagAy(flag);
            }
        }

    }
    public void OnSelectCurrentWarrior()
    {

    }
    /// <summary>
    /// 刷新酒馆武将
    /// </summary>
    public void RefreshPubWarrior() {
        // Existing lists are emptied but their keys are kept, so a pub missing from the new data
        // returns an empty list rather than null.
        foreach (List<ushort> value in pubDic.Values)
        {
            if (value != null)
                value.Clear();
        }
        List<sPubInfo> lst = Singleton<PubSys>.Inst.GetCurrentPubData();
        if (lst != null&&lst.Count>0) {
            for (int i = 0; i < lst.Count; i++)
            {
                // Entries with kind 0 are skipped, and a warrior already listed for a pub is not
                // added twice.
                if (lst[i].kind == 0)
                    continue;
                if (!pubDic.ContainsKey(lst[i].kind))
                {
                    pubDic.Add(lst[i].kind, new List<ushort>());
                    pubDic[lst[i].kind].Add(lst[i].WarriorID);
                }
                else
                {
                    if(!pubDic[lst[i].kind].Contains(lst[i].WarriorID))
                        pubDic[lst[i].kind].Add(lst[i].WarriorID);
                }
            }
        }
    }
    /// <summary>
    /// 根据酒馆编号，获取酒馆已刷新武将
    /// </summary>
    public List<ushort> GetPubNoWarriorList(byte pubNo)
    {
        // A pub number that was never refreshed returns null, which OnSelectTownWarrior checks
        // for.
        if (!pubDic.ContainsKey(pubNo))
            return null;
        return pubDic[pubNo];
    }

    #endregion
}
