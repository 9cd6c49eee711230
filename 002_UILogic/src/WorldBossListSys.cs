/*
 * Keeps world boss list state: AddBoos and DisappearBoss update a dictionary keyed by list ID and
 * a red dot counter for appearing bosses with positive SortIdx. InitShowData builds a reward list
 * and two pages, tags 1 to 3 and tags 4 to 6, each ordered by SortIdx with appearing bosses first.
 * The Update methods take page and row indices into these lists to fill icons, names, rewards,
 * labels and clicks, so InitShowData must run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class WorldBossListSys : Singleton<WorldBossListSys>
{
    #region  簡易資料
    /// <summary>
    /// boss 分類
    /// </summary>
    public enum eBossTag : int
    {
        Type0 = 0,
        /// <summary>
        /// TypeStart and TypeEnd are aliases of Type1 and Type5, so the enum holds duplicate
        /// underlying values.
        /// </summary>
        TypeStart = 1,
        Type1 = 1,
        Type2 = 2,
        Type3 = 3,
        Type4 = 4,
        Type5 = 5,
        TypeEnd = 5,
        Type6 = 6,
    }
    /// <summary>
    /// 世界boss資料
    /// </summary>
    public struct sWorldBossListData
    {
        /// <summary>
        /// mID is the dictionary key; mNpcDataID selects the NPC for icon and name, and mBossDataID
        /// selects the boss data for SortIdx, Tag, coordinates and rewards.
        /// </summary>
        public ushort mID;
        public ushort mNpcDataID;
        public ushort mBossDataID;
        public bool mIsAppear;

        public sWorldBossListData(ushort id, ushort npc, ushort boss, bool isAppear)
        {
            mID = id;
            mNpcDataID = npc;
            mBossDataID = boss;
            mIsAppear = isAppear;
        }
    }
    #endregion
    #region 資料宣告
    /// <summary>紅點顯示數量</summary>
    private int mRedDot;
    /// <summary>
    /// Repeated IDs overwrite their entry and disappearing bosses stay; only ClearBoss empties it.
    /// </summary>
    Dictionary<ushort, sWorldBossListData> mBossDiction = new Dictionary<ushort, sWorldBossListData>();

    List<sWorldBossListData> mBossRewardList = new List<sWorldBossListData>();
    /// <summary>
    /// Filled by InitShowData with two pages: index 0 holds tags 1 to 3 and index 1 holds tags 4 to
    /// 6.
    /// </summary>
    List<List<sWorldBossListData>> mBossLists = new List<List<sWorldBossListData>>();

    /// <summary>
    /// Text IDs indexed directly by boss Tag 0 to 6 in UpdateBossRewardUnit; mBossTagColor is
    /// parallel to it.
    /// </summary>
    private readonly uint[] mBossTagInfo = new uint[]{
        0,
        396013,//常規boss
        396014,//減益boss
        396015,//範圍boss
        396016,//全屏減益boss
        396017,//控制boss
        396018,//全屏增益boss
    };
    /// <summary>
    /// One label text ID per page of mBossLists, with that page's gradient color at the same index
    /// in mBossLocateInfoColor.
    /// </summary>
    private readonly uint[] mBossLocateInfo = new uint[]{
        396003,
        396004,
    };
    private readonly Color[] mBossTagColor = new Color[]{
        Color.white,
        new Color32(130,255,85,255),
        new Color32(246,127,74,255),
        new Color32(85,163,255,255),
        new Color32(246,34,38,255),
        new Color32(178,86,255,255),
        new Color32(243,223,5,255),
    };

    private readonly Color[] mBossLocateInfoColor = new Color[]{
        new Color32(73,224,124,255),
        new Color32(147,77,26,255),
    };
    #endregion    
    #region 資料處理

    /// <summary>
    /// Leaves the reward list and pages untouched until InitShowData runs again.
    /// </summary>
    public void ClearBoss()
    {
        mBossDiction.Clear();
        mRedDot = 0;
    }



    /// <summary>
    /// Inserts or overwrites by mID, then counts the boss toward the red dot when it appears with
    /// SortIdx above 0; e.g. adding an appearing boss with SortIdx 3 moves mRedDot from 0 to 1.
    /// </summary>
    public void AddBoos(sWorldBossListData data)
    {
        if (mBossDiction.ContainsKey(data.mID))
        {
            mBossDiction[data.mID] = data;
        }
        else
        {
            mBossDiction.Add(data.mID, data);
        }
        var boss = Singleton<GData>.Inst.GetBoss(data.mBossDataID);
        if (data.mIsAppear && boss.SortIdx > 0)
        {
            mRedDot++;
        }
    }

    /// <summary>
    /// Unknown IDs are ignored; the struct copy from TryGetValue is written back with mIsAppear
    /// false, and the red dot drops by one for bosses with positive SortIdx.
    /// </summary>
    public void DisappearBoss(ushort id)
    {
        sWorldBossListData data;
        if (mBossDiction.TryGetValue(id, out data))
        {
            //不做刪除
            data.mIsAppear = false;
            mBossDiction[id] = data;
            if (Singleton<GData>.Inst.GetBoss(data.mBossDataID).SortIdx > 0)
            {
                mRedDot--;
            }
        }
    }
    #endregion
    #region 顯示
    /// <summary>boss 的分頁數量</summary>
    public int BossTagNum
    {
        get
        {
            return mBossLists.Count;
        }
    }
    /// <summary>boss他獎勵的數量</summary>
    public int BossRewardNum
    {
        get
        {
            return mBossRewardList.Count;
        }
    }
    /// <summary>boss數量</summary>
    public int BossNum
    {
        get
        {
            return mBossDiction.Count;
        }
    }
    /// <summary>更新表示單位->boss群</summary>
    public void UpdateBossListUnit(int idx, ref WorldBossListUnit.sBossUnit unit)
    {
        // Resets the page's scroll list to the row count of page idx, scrolls to the first row and
        // refreshes it.
        unit.mScrollSys.Init();
        unit.mScrollSys.CommonExpand(mBossLists[idx].Count);
        unit.mScrollSys.MoveToSomeOneForOneUnit(0);
        unit.mScrollSys.RefreshData();
        if (idx == 1)
        {
            unit.mHintText.text = GText.Get(396019);
        }
        else
        {
            unit.mHintText.text = string.Empty;
        }

        // Indices outside the two entries of mBossLocateInfo get an empty label and a white
        // gradient.
        if (idx >= 0 && idx < mBossLocateInfo.Length)
        {
            unit.mBossTag.text = GText.Get(mBossLocateInfo[idx]);
        }
        else
        {
            unit.mBossTag.text = string.Empty;
        }

        if (idx >= 0 && idx < mBossLocateInfo.Length)
        {
            unit.mGrandienColor.colorBottom = mBossLocateInfoColor[idx];
        }
        else
        {
            unit.mGrandienColor.colorBottom = Color.white;
        }
        

    }

    /// <summary>更新表示單位->boss群->單一boss</summary>
    public void UpdateBossListIconUnit(int parentIdx, int idx, ref WorldBossIconUnit.sBossIconUnit unit)
    {
        var item = mBossLists[parentIdx][idx];
        var npc = Singleton<GData>.Inst.GetNpcBasicData(item.mNpcDataID);
        var appear = Singleton<GData>.Inst.GetSimpleAppearanceData(npc.ModelAppear);

        // Pads the head icon number to four digits, e.g. HeadIcon 7 gives "H_0007".
        string spriteName = string.Format("H_{0:0000}", appear.HeadIcon);
        unit.mBossIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(spriteName);
        unit.mBossName.text = GText.Get(npc.NpcNameNo);
        var boss = Singleton<GData>.Inst.GetBoss(item.mBossDataID);

        // Cleared first so a refreshed or reused unit keeps only the handler for its current boss.
        unit.mBossBtn.onClick.RemoveAllListeners();
        // Appearing bosses get a click that moves the player to the portal at the boss's
        // CoordinateID; absent ones show a tip message and a tinted icon.
        if (item.mIsAppear)
        {
            unit.mBossBtn.onClick.AddListener(() =>
            {
                Singleton<GPlayerData>.Inst.MoveToPortal(boss.CoordinateID, null, null);
            });
            unit.mBossIcon.color = Color.white;
        }
        else
        {
            unit.mBossBtn.onClick.AddListener(() =>
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tip, GText.Get(396022));
            });
            unit.mBossIcon.color = GColor.Game_Color_93;
        }
        

    }

    /// <summary>更新表示單位->boss獎勵</summary>
    public void UpdateBossRewardUnit(int idx, ref WorldBossRewardUnit.sBossRewardUnit unit)
    {
        var item = mBossRewardList[idx];
        var npc = Singleton<GData>.Inst.GetNpcBasicData(item.mNpcDataID);
        var appear = Singleton<GData>.Inst.GetSimpleAppearanceData(npc.ModelAppear);

        string spriteName = string.Format("H_{0:0000}", appear.HeadIcon);
        unit.mBossIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(spriteName);
        unit.mBossName.text = GText.Get(npc.NpcNameNo);
        var boss = Singleton<GData>.Inst.GetBoss(item.mBossDataID);

        var rd = ItemIconManager.GetRewardDataNoSort(boss.GetPrizeReward());
        // Fills one slot per reward with a positive ID and closes the rest; e.g. four slots and
        // two rewards close slots 2 and 3.
        for (int i = 0; i < unit.mItemIcon.Length; i++)
        {
            if (i < rd.Length && rd[i].ID > 0)
            {
                ItemIconManager.ProcessReward(ref unit.mItemIcon[i], rd[i], false, false);
                SetItemHint(ref unit.mItemIcon[i].Button, rd[i].ID);
            }
            else
            {
                ItemIconManager.ProcessClose(ref unit.mItemIcon[i]);
            }
        }
        // Tag must lie in 0 to 6 to index both tag arrays.
        unit.mBossTag.text = GText.Get(mBossTagInfo[(int)boss.Tag]);
        unit.mBossTag.color = mBossTagColor[(int)boss.Tag];

    }

    /// <summary>
    /// Replaces the button's listeners with one showing the hint for itemID, captured per call.
    /// </summary>
    private void SetItemHint(ref Button btn, ushort itemID)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            GFunction.ItemHint(itemID);
        });
    }

    public bool GetRedDot()
    {
        return mRedDot > 0;
    }


    /// <summary>做資料排序和找出第一次資料寫入時當為參考，通常只做一次</summary>
    public void InitShowData()
    {
        // Clears old pages first, since each build appends two new lists to mBossLists.
        ClearData();
        #region 獎勵資料
        mBossRewardList = mBossDiction.Values
            .Where(item => Singleton<GData>.Inst.GetBoss(item.mBossDataID).SortIdx > 0)
            .OrderBy(item=> Singleton<GData>.Inst.GetBoss(item.mBossDataID).SortIdx)
            .ToList();
        #endregion
        #region 可打列表 常規 減益 範圍
        // Page 0 takes bosses with positive SortIdx and tag 1, 2 or 3. The later OrderByDescending
        // re-sorts the sequence, and LINQ ordering is stable, so appearing bosses come first in
        // SortIdx order; e.g. SortIdx 1 absent, 2 present, 3 present gives 2, 3, 1.
        var bossList = mBossDiction.Values
            .Where(item =>
            {
                var boss = Singleton<GData>.Inst.GetBoss(item.mBossDataID);
                if (boss.SortIdx == 0)
                    return false;
                return boss.Tag == 1 || boss.Tag == 2 || boss.Tag == 3;
            })
            .OrderBy(item => Singleton<GData>.Inst.GetBoss(item.mBossDataID).SortIdx)
            //重整的話要重新排序
            .OrderByDescending(item => item.mIsAppear)
            .ToList();
        mBossLists.Add(bossList);
        #endregion
        #region 不可打列表 全域增益 全域減益 控制
         // Page 1 is built the same way for tags 4, 5 and 6.
         bossList = mBossDiction.Values
           .Where(item =>
           {
               var boss = Singleton<GData>.Inst.GetBoss(item.mBossDataID);
               if (boss.SortIdx == 0)
                   return false;
               return boss.Tag == 4 || boss.Tag == 5 || boss.Tag == 6;
           })
           .OrderBy(item => Singleton<GData>.Inst.GetBoss(item.mBossDataID).SortIdx)
            //重整的話要重新排序
            .OrderByDescending(item => item.mIsAppear)
           .ToList();
        mBossLists.Add(bossList);
        #endregion
    }

    /// <summary>
    /// Empties each page before dropping it, so BossTagNum reads 0 until InitShowData adds new
    /// pages.
    /// </summary>
    private void ClearData()
    {
        mBossRewardList.Clear();
        for (int i = 0; i < mBossLists.Count; i++)
            mBossLists[i].Clear();
        mBossLists.Clear();
    }

    #endregion
}
