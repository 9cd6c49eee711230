/*
 * Builds and edits the flat row list that the mission diary scroll view draws: Root rows for
 * chapters, each followed by its Sub rows for missions. DataInit rebuilds the roots and then
 * expands the chapter of the player's current mission. RootClick and CountryRootClick insert or
 * remove Sub rows directly after the clicked root. SubClick moves the selection. Each change to
 * the row count is reported to DiarySCRsys with the same count, so the list and the scroll units
 * stay aligned. Country mode has one root, and its Sub list holds only the current country mission
 * from navigation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//==============================================
//	模組：任務日誌系統[UI_MissionDiary]
//==============================================

public class MissionDiarySys : Singleton<MissionDiarySys> { 
    /// <summary>
    /// Cached diary UI. It is refetched whenever Unity's object check finds it missing or
    /// destroyed.
    /// </summary>
    private UI044_MissionDiary mLeaderboardUI;
    public ushort CurrentSelect;
    /// <summary>
    /// Holds the Sub row ids for the chapter being expanded. In Country mode it becomes the same
    /// list instance as mCountryLeaderList, so refreshing that list changes it too.
    /// </summary>
    private List<ushort> mLeaderList = new List<ushort> ();
    /// <summary>
    /// For a Root row, Value1 is the chapter key and Value2 is its open state. For a Sub row,
    /// Value1 is the mission flag id and Value2 is its selected state.
    /// </summary>
    private List<sLeaderTitle> mTitleList = new List<sLeaderTitle> ();
    private List<ushort> mCountryLeaderList = new List<ushort>();

    public  EMission CurrentSlectKind = EMission.Main;

	/// <summary>
	/// Flag id of the navigation UI's current mission, or 0 when it has none. It picks the chapter
	/// to expand and the row to highlight.
	/// </summary>
	private ushort MainCurrentFlag
	{
		get
		{
			var data = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.MissionNavigation) as UI051_MissionNavigation;
			if (data.current.Mission != null)
			{
                return data.current.Mission.conditionData.FlagID;
			}
			return 0;
		}
	}

    private ushort CountryCurrentFlag
    {
        get
        {
            var data = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.MissionNavigation) as UI051_MissionNavigation;
            if (data.CountryMission.Mission != null)
            {
                return data.CountryMission.Mission.conditionData.FlagID;
            }
            return 0;
        }
    }

    /// <summary> 模組專用物件：UI──任務日誌</summary>
    public UI044_MissionDiary LeaderboardUI
    {
        get
        {
			if (!mLeaderboardUI)
			{
                mLeaderboardUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.MissionDiary) as UI044_MissionDiary;
			}
            return mLeaderboardUI;
        }
    }

    /// <summary> 回傳類別數量 </summary>
    public int TitleNum
    {
        get { return mTitleList.Count; }
    }

    /// <summary>
    /// Reset does only the root rebuild. This method also runs PreSelect, which expands a chapter
    /// and sets up the scroll view.
    /// </summary>
    public void DataInit(EMission kind = EMission.Main)
    {
		CurrentSelect = 0;
		CurrentSlectKind = kind;
        SetLeaderTitle();

        PreSelect();
    }

    public void Reset(EMission kind = EMission.Main)
    {
		CurrentSelect = 0;
		CurrentSlectKind = kind;
        SetLeaderTitle();
    }


    /// <summary>
    /// Expands the chapter holding the current mission of the selected kind. Children are inserted
    /// at i+1 while walking backwards, so they end up in the diary's original order under their
    /// root.
    /// </summary>
    private void PreSelect()
    {
        sLeaderTitle mTitleTemp = new sLeaderTitle();
        bool isCountry = CurrentSlectKind == EMission.Country;
        ushort currentFlag = isCountry ? CountryCurrentFlag : MainCurrentFlag;

        for (int i = 0; i < mTitleList.Count; i++)
        {
			// In Country mode the first root matches at once. Otherwise a root matches when its
			// key equals the Main chapter of the current flag.
			if (isCountry || Singleton<GData>.Inst.GetDiaryChapter(EMission.Main, currentFlag) == mTitleList[i].Value1)
            {
                mTitleTemp = mTitleList[i];
                mTitleTemp.Value2 = true;
                mTitleList[i] = mTitleTemp;

				if (isCountry) {
					CountryLeaderListRefresh();
					mLeaderList = mCountryLeaderList;
				} else {
					// Value1 is narrowed to byte so it can index DiaryAy.
					mLeaderList = Singleton<GData>.Inst.DiaryAy[(byte)mTitleTemp.Value1].MainList;
				}
				for (int j = mLeaderList.Count - 1; j >= 0; j--)
                {
					// Country rows are never filtered. Other rows appear only for missions that
					// are completed or in progress.
					if (!isCountry && !CheckMissionComplter(mLeaderList[j]) && !CheckMissionInProgress(mLeaderList[j]))
                        continue;

                    mTitleTemp.TitleKind = ELeaderTitleKind.Sub;
                    mTitleTemp.Value1 = mLeaderList[j];
					// Only the row for the current mission starts selected.
					mTitleTemp.Value2 = (mLeaderList[j] == currentFlag) ? true : false;
					mTitleTemp.Name = Singleton<GData>.Inst.GetMissionName(mLeaderList[j]);
                    mTitleTemp.Click = SubClick;

                    mTitleList.Insert((i + 1), mTitleTemp);
                }

                // Only the first matching chapter is expanded.
                break;
            }
        }

        // An empty list means no chapter qualified. The error is logged and the scroll view is
        // left untouched.
        if (mTitleList.Count == 0)
        {
            D.error("查無此章節第一任務完成永標or不是章節第一動標");
            return;
        }

        mTitleTemp = mTitleList[mTitleList.Count - 1];
        mTitleTemp.Value2 = true;
        mTitleList[mTitleList.Count - 1] = mTitleTemp;		

		LeaderboardUI.DiarySCRsys.CommonExpand(mTitleList.Count);
		// With 12 rows this calls MoveToSomeOneForOneUnit with 7. With five or fewer rows the call
		// is skipped.
		if (mTitleList.Count - 5 > 0) {
            LeaderboardUI.DiarySCRsys.MoveToSomeOneForOneUnit(mTitleList.Count - 5);
        }
        LeaderboardUI.SetRightPanelDate(Singleton<GData>.Inst.GetMissionData(currentFlag));
    }

    public sLeaderTitle GetLeaderTitle(int idx)
    {
        // An index out of range returns a default, zero-valued row instead of throwing.
        if (idx >= 0 && idx < mTitleList.Count)
        {
            return mTitleList[idx];
        }
        return new sLeaderTitle();
    }

    /// <summary> 刷新類別 </summary>
    public void SetLeaderTitle()
    {
        // Clearing first drops every Sub row, so all chapters start collapsed with Value2 false.
        mTitleList.Clear();
        
		sLeaderTitle mTitleTemp = new sLeaderTitle();
		//依據類別不同顯示內容不同
		if(CurrentSlectKind != EMission.Country){
			foreach (KeyValuePair<byte, Diary> g in Singleton<GData>.Inst.DiaryAy) {
				// A chapter is listed only if CheckChapterCompleter accepts it for the current
				// kind.
				if (CheckChapterCompleter(g.Value, CurrentSlectKind)) {
					mTitleTemp.TitleKind = ELeaderTitleKind.Root;
					mTitleTemp.Value1 = g.Key;
					mTitleTemp.Value2 = false;
					string title = Singleton<GData>.Inst.GetBstring(EBstringKind.MissionChapter, mTitleTemp.Value1);
					mTitleTemp.Name = title;
                    mTitleTemp.Click = RootClick;
					mTitleList.Add(mTitleTemp);
                }
			}
		}
		else
		{
            mTitleTemp.TitleKind = ELeaderTitleKind.Root;
            // Country mode always has a single root with key 1, which CountryRootClick finds with
            // the same key lookup.
            mTitleTemp.Value1 = 1;
            mTitleTemp.Value2 = false;
            string title = Singleton<GData>.Inst.GetBstring(EBstringKind.MissionCountryChapter, mTitleTemp.Value1);
            mTitleTemp.Name = title;
            mTitleTemp.Click = CountryRootClick;
            mTitleList.Add(mTitleTemp);
		}
    }

    public void RootClick(GameObject go, ushort type, bool isOpen)
    {
        // While the scroll view reports IsLock, the click is dropped and nothing changes.
        if (LeaderboardUI.DiarySCRsys.IsLock)
            return;

        int index = mTitleList.FindIndex(x => (x.TitleKind == ELeaderTitleKind.Root) && (x.Value1 == type));

        if (index == -1)
            return;

        int tempValue = 0;
        sLeaderTitle mTitleTemp = new sLeaderTitle();
        mTitleTemp = mTitleList[index];
        // isOpen is the root's state before the click. False expands the root and true collapses
        // it, and Value2 is flipped to match.
        mTitleTemp.Value2 = isOpen ? false : true;
        mTitleList[index] = mTitleTemp;

		if (!isOpen)
        {
			if (CurrentSlectKind == EMission.Main) {
				mLeaderList = Singleton<GData>.Inst.DiaryAy[(byte)mTitleTemp.Value1].MainList;
			} else if (CurrentSlectKind == EMission.Country) {
				mLeaderList = Singleton<GData>.Inst.DiaryAy[(byte)mTitleTemp.Value1].CountryList;
			}
			for (int i = mLeaderList.Count - 1; i >= 0; i--)
            {
				if (!CheckMissionComplter(mLeaderList[i]) && !CheckMissionInProgress(mLeaderList[i]))
                    continue;

                mTitleTemp.TitleKind = ELeaderTitleKind.Sub;
                mTitleTemp.Value1 = mLeaderList[i];
                // A CurrentSelect of 0 means no row has been picked yet, so the navigation's
                // current main mission is highlighted instead.
                if (CurrentSelect == 0)
                {
					mTitleTemp.Value2 = (mLeaderList[i] == MainCurrentFlag) ? true : false;
                }
                else
                {
                    mTitleTemp.Value2 = (mLeaderList[i] == CurrentSelect) ? true : false;
                }
				mTitleTemp.Name = Singleton<GData>.Inst.GetMissionName(mLeaderList[i]);
                mTitleTemp.Click = SubClick;

                // Walking backwards and inserting at index+1 keeps the order. For [a,b,c], c goes
                // in first, then b before it, then a, which gives a,b,c.
                mTitleList.Insert((index + 1), mTitleTemp);
                tempValue += 1;
            }

            // tempValue is the number of rows inserted, so the scroll view adds exactly that many
            // units.
            LeaderboardUI.DiarySCRsys.InsertUnit(go, tempValue);
        }
        else
        {
            // Removes the unbroken run of Sub rows after this root. The i-- undoes the shift
            // caused by RemoveAt, and the next Root row stops the loop.
            for (int i = index + 1; i < mTitleList.Count; i++)
            {
                if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
                {
                    mTitleList.RemoveAt(i);
                    i--;
                    tempValue += 1;
                }
                else
                {
                    break;
                }
            }
            LeaderboardUI.DiarySCRsys.RemoveUnit(go, tempValue);
        }

    }

    public void CountryRootClick(GameObject go, ushort type, bool isOpen)
    {
        if (LeaderboardUI.DiarySCRsys.IsLock)
            return;

        int index = mTitleList.FindIndex(x => (x.TitleKind == ELeaderTitleKind.Root) && (x.Value1 == type));

        if (index == -1)
            return;

        int tempValue = 0;
        sLeaderTitle mTitleTemp = new sLeaderTitle();
        mTitleTemp = mTitleList[index];
        mTitleTemp.Value2 = isOpen ? false : true;
        mTitleList[index] = mTitleTemp;

        if (!isOpen)
        {
            // The country list is rebuilt from navigation on every expand and is not filtered by
            // completion.
            CountryLeaderListRefresh();
            for (int i = mCountryLeaderList.Count - 1; i >= 0; i--) {
                mTitleTemp.TitleKind = ELeaderTitleKind.Sub;
                mTitleTemp.Value1 = mCountryLeaderList[i];
                if (CurrentSelect == 0) {
                    mTitleTemp.Value2 = (mCountryLeaderList[i] == CountryCurrentFlag) ? true : false;
                }
                else {
                    mTitleTemp.Value2 = (mCountryLeaderList[i] == CurrentSelect) ? true : false;
                }
                mTitleTemp.Name = Singleton<GData>.Inst.GetMissionName(mCountryLeaderList[i]);
                mTitleTemp.Click = SubClick;
                mTitleList.Insert(index + 1, mTitleTemp);
                tempValue += 1;
                }
            LeaderboardUI.DiarySCRsys.InsertUnit(go, tempValue);	
        }
        else
        {
            for (int i = index + 1; i < mTitleList.Count; i++)
            {
                if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
                {
                    mTitleList.RemoveAt(i);
                    i--;
                    tempValue += 1;
                }
                else
                {
                    break;
                }
            }
            LeaderboardUI.DiarySCRsys.RemoveUnit(go, tempValue);
        }

    }

    public void SubClick(GameObject go, ushort id, bool isSelect)
    {
        // Clicking a row that is already selected does nothing.
        if (isSelect)
        {
            return;
        }

        if (LeaderboardUI.DiarySCRsys.IsLock)
            return;

        sLeaderTitle mTitleTemp = new sLeaderTitle();

        // Every Sub row is rewritten so that only the clicked id stays selected. Root rows keep
        // their state.
        for (int i = 0; i < mTitleList.Count; i++)
        {
           if(mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
            {
                mTitleTemp = mTitleList[i];
                if (mTitleList[i].Value1 == id)
                {
                    mTitleTemp.Value2 = true;
                    CurrentSelect = mTitleList[i].Value1;
                    LeaderboardUI.SetRightPanelDate(Singleton<GData>.Inst.GetMissionData(mTitleTemp.Value1));

                }
                else
                {
                    mTitleTemp.Value2 = false;
                }

                mTitleList[i] = mTitleTemp;
            }
        }

        // The row count has not changed, so a data refresh is enough and no units are inserted or
        // removed.
        LeaderboardUI.DiarySCRsys.RefreshData();
    }

    private bool CheckChapterCompleter(Diary data, EMission kind)
    {
        // A chapter counts if its complete flag is set or its first dynamic flag is active.
        return GPlayerData.Inst.CheckFlagAy(data.GetCompleteFlag(kind))
            || GPlayerData.Inst.CheckDynamicFlag(data.GetFirstDyFlagID(kind));
    }

    /// <summary>
    /// 判斷任題是否完成
    /// </summary> 
    public bool CheckMissionComplter(ushort FlagID)
    {
        // The mission is looked up by flag id. It counts as complete when its CompleteFlag is set
        // in the player's flag array.
        return GPlayerData.Inst.CheckFlagAy(GData.Inst.GetMissionData(FlagID).conditionData.CompleteFlag); 
    }

    /// <summary>
    /// 判斷任題是否在任進度
    /// </summary>
    private bool CheckMissionInProgress(ushort FlagID)
    {
        // A mission is in progress when its own FlagID is an active dynamic flag.
        return GPlayerData.Inst.CheckDynamicFlag(GData.Inst.GetMissionData(FlagID).conditionData.FlagID);
    }

	protected override void Init () {
		// Fills the country list once when the singleton initialises.
		CountryLeaderListRefresh();
	}

	/// <summary>
	/// Holds only the current country mission; navigation gives its default mission when the
	/// player has none.
	/// </summary>
	private void CountryLeaderListRefresh()
	{
		// Clearing first keeps the list at exactly one id, however often this runs.
		mCountryLeaderList.Clear();
		mCountryLeaderList.Add(MissionNavInfoSys.Inst.CountryMission.Mission.conditionData.FlagID);
	}
}
