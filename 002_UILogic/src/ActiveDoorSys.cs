/// <summary>
/// Sorts the activity entries from GData into three display lists by UIKind: 1 is welfare, 2 is
/// adventure and 3 is sports. Only entries whose UIID is 2 are kept. It then answers counts,
/// two-column row counts, item lookups and red-dot state, either for the kind held in mShowKind or
/// for a kind passed in. SetData must run before any query, and each call appends to the lists
/// without clearing them. The int overloads add one to a zero-based tab index before turning it
/// into an EActiveDoorKind.
/// </summary>
public class ActiveDoorSys : Singleton<ActiveDoorSys>
{
    /// <summary>
    /// Selects which of the three lists ShowCount, RowCount and GetData read; it starts at Welfare.
    /// </summary>
    private EActiveDoorKind mShowKind = EActiveDoorKind.Welfare;
    public EActiveDoorKind ActiveDoorKind
    {
        get { return mShowKind; }
        set { mShowKind = value; }
    }

    // 福利, 冒险, 体育
    private System.Collections.Generic.List<sActData> mShowWelfareList = new System.Collections.Generic.List<sActData>();
    private System.Collections.Generic.List<sActData> mShowAdventureList = new System.Collections.Generic.List<sActData>();
    private System.Collections.Generic.List<sActData> mShowSportsList = new System.Collections.Generic.List<sActData>();

    public void SetData()
    {
        System.Collections.Generic.Dictionary<ushort, sActData> dicData = Singleton<GData>.Inst.GetActData();
        
        // The dictionary values are copied into an array so the loop can walk them by index.
        sActData[] tempData = new sActData[dicData.Count];
        dicData.Values.CopyTo(tempData, 0);

        for (int i = 0; i < tempData.Length; i++)
        {
            // Entries for any other UIID belong to a different screen and are skipped.
            if (tempData[i].UIID != 2)
                continue;

            switch (tempData[i].UIKind)
            {
                case 1:
                    mShowWelfareList.Add(tempData[i]);
                    break;
                case 2:
                    mShowAdventureList.Add(tempData[i]);
                    break;
                case 3:
                    mShowSportsList.Add(tempData[i]);
                    break;
                // A UIKind other than 1, 2 or 3 is dropped and lands in no list.
                default:
                    break;
            }
        }

    }

    public int GetCount(int idx)
    {
        // Tab index 0 becomes 1 before EnumUtil.ToEnum converts it.
        idx++;

        return GetCount(EnumUtil.ToEnum<EActiveDoorKind>(idx));
    }

    public int GetCount(EActiveDoorKind kind)
    { 
        switch (kind)
        {
            case EActiveDoorKind.Welfare:
                return mShowWelfareList.Count;
            case EActiveDoorKind.Adventure:
                return mShowAdventureList.Count;
            case EActiveDoorKind.Sports:
                return mShowSportsList.Count;
            default:
                break;
        }

        // A kind outside the three known values counts as empty.
        return 0;
    }

    public int ShowCount()
    {
        switch (mShowKind)
        {
            case EActiveDoorKind.Welfare:
                return mShowWelfareList.Count;
            case EActiveDoorKind.Adventure:
                return mShowAdventureList.Count;
            case EActiveDoorKind.Sports:
                return mShowSportsList.Count;
            default:
                break;
        }

        return 0;
    }

    public int RowCount()
    {
        switch (mShowKind)
        {
            case EActiveDoorKind.Welfare:
                // This is the count divided by two, rounded up, because entries are laid out two
                // per row: 5 entries give 5/2 = 2, plus 1 for the remainder, so 3 rows.
                return mShowWelfareList.Count / 2 + (mShowWelfareList.Count % 2 > 0 ? 1 : 0);
            case EActiveDoorKind.Adventure:
                return mShowAdventureList.Count / 2 + (mShowAdventureList.Count % 2 > 0 ? 1 : 0);
            case EActiveDoorKind.Sports:
                return mShowSportsList.Count / 2 + (mShowSportsList.Count % 2 > 0 ? 1 : 0);
            default:
                break;
        }

        return 0;
    }


    public sActData GetData(int idx)
    {
        switch (mShowKind)
        {
            case EActiveDoorKind.Welfare:
                if (GUtil.CheckIndex(mShowWelfareList, idx))
                    return mShowWelfareList[idx];
                break;
            case EActiveDoorKind.Adventure:
                if (GUtil.CheckIndex(mShowAdventureList, idx))
                    return mShowAdventureList[idx];
                break;
            case EActiveDoorKind.Sports:
                if (GUtil.CheckIndex(mShowSportsList, idx))
                    return mShowSportsList[idx];
                break;
            default:
                break;
        }

        // An out-of-range index or an unknown kind yields a default-constructed sActData instead
        // of throwing.
        return new sActData();
    }

    #region 红点模块
    public bool GetRedDot()
    {
        // This is true if any of the three kinds has a red dot, and it stops at the first kind
        // that does.
        return GetRedDot(EActiveDoorKind.Welfare)
            || GetRedDot(EActiveDoorKind.Adventure)
            || GetRedDot(EActiveDoorKind.Sports);
    }

    public bool GetRedDot(int idx)
    {
        idx++;

        return GetRedDot(EnumUtil.ToEnum<EActiveDoorKind>(idx));
    }

    /// <summary>
    /// Walks the list for the given kind and skips entries where CheckActiveLimit reports a limit.
    /// The false argument is the same flag that ActivePackage.CanPlay forwards as showmessage. The
    /// method returns true at the first remaining entry with a red dot.
    /// </summary>
    bool GetRedDot(EActiveDoorKind kind)
    {
        switch (kind)
        {
            case EActiveDoorKind.Welfare:
                for (int i = 0; i < mShowWelfareList.Count; i++)
                {
                    if (GFunction.CheckActiveLimit(mShowWelfareList[i], false) == false)
                    {
                        if (GetActiveRedDot(mShowWelfareList[i]))
                            return true;
                    }
                }
                break;
            case EActiveDoorKind.Adventure:
                for (int i = 0; i < mShowAdventureList.Count; i++)
                {
                    if (GFunction.CheckActiveLimit(mShowAdventureList[i], false) == false)
                    {
                        if (GetActiveRedDot(mShowAdventureList[i]))
                            return true;
                    }
                }
                break;
            case EActiveDoorKind.Sports:
                for (int i = 0; i < mShowSportsList.Count; i++)
                {
                    if (GFunction.CheckActiveLimit(mShowSportsList[i], false) == false)
                    {
                        if (GetActiveRedDot(mShowSportsList[i]))
                            return true;
                    }
                }
                break;
            default:
                break;
        }
        
        return false;
    }

    bool GetActiveRedDot(sActData data)
    {
        // CommonValueAy must hold at least two values. The first is the red-dot kind, and the
        // second is passed to the factory along with it.
        EReddotKind kind = (EReddotKind)data.CommonValueAy[0];
        ReddotModule module = ReddotModuleFactory.GetReddotModule(kind, data.CommonValueAy[1]);
        // A module without time checking is refreshed here with CheckReddot(null) before isReddot
        // is read.
        if (module.isTimeCheck == false)
            module.CheckReddot(null);

        return module.isReddot;
    }



    #endregion
}
