/*
 * Drives the handbook page's left-hand category tree. SetTipsData groups tip records into root and
 * sub entries. SetTipsTitle rebuilds mTitleList with collapsed roots only and starts PreSelect,
 * which replays a click on one root and then on one sub entry. RootClick expands or collapses a
 * root by inserting or removing its sub entries right after it, and tells the scroll view how many
 * units changed. SubClick marks one sub entry selected and loads the tip text that GetTitle and
 * GetMsg read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewHandBookSys : Singleton<NewHandBookSys>
{

    /// <summary>
    /// Cached tree node. RootKind groups subs under a root. SubKind is a sub's position in the
    /// source array. Name is a text id resolved through GText.Get.
    /// </summary>
    private struct sKindUnit
    {
        public ushort RootKind;
        public ushort SubKind;
        public uint Name;
        public sKindUnit(ushort root,ushort sub,uint name)
        {  RootKind = root;  SubKind = sub; Name = name; }
    }

    /// <summary> 引导提示数据 </summary>
    private sTipType mTipInfo = new sTipType();
    /// <summary> 列表标题结构体,包括根节点和次级节点 </summary>
    private List<sLeaderTitle> mTitleList = new List<sLeaderTitle>();
    /// <summary> 资料库缓存列表,根节点数据 </summary>
    private List<sKindUnit> mRootList = new List<sKindUnit>();
    /// <summary> 资料库缓存列表,次节点数据 </summary>
    private List<sKindUnit> mSubList = new List<sKindUnit>();
    /// <summary> 左侧选中类型 </summary>
    public int LeftSelectKind = -1;

    /// <summary>
    /// The page component is looked up on every access, and the as cast yields null if it is not a
    /// UI057_NewHandBook.
    /// </summary>
    public UI057_NewHandBook UI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)PageIdx.NewHandBook) as UI057_NewHandBook; }
    }

    public string GetTitle()
    {
        return GText.Get(mTipInfo.MinTitleNo);
    }

    public string GetMsg()
    {
        return GText.Get(mTipInfo.MsgNo);
    }

    public void SetTipsData(Dictionary<ushort, sTipType> datadic)
    {
        mRootList.Clear();
        mSubList.Clear();
        // Records are read in the dictionary's enumeration order. Each record's position i becomes
        // its SubKind, which SubClick later turns into the tip id i + 1.
        sTipType[] sArray = new sTipType[datadic.Count];
        datadic.Values.CopyTo(sArray, 0);
        int root = -1;
        for (int i = 0; i < sArray.Length; i++)
        {
            // A new root starts only when MaxIdx differs from the previous record, so records
            // sharing a MaxIdx must be adjacent to share one root. Example: MaxIdx 1,1,2 gives
            // roots 0 and 1 and subs (0,0), (0,1), (1,2). A first record with MaxIdx 0 matches the
            // initial -1, so it adds no root and its sub is stored with RootKind 65535.
            if (root != sArray[i].MaxIdx - 1)
            {
                root = sArray[i].MaxIdx - 1;
                mRootList.Add(new sKindUnit((ushort)root, 0, sArray[i].MaxTitleNo));
            }
            mSubList.Add(new sKindUnit((ushort)root, (ushort)i, sArray[i].MinTitleNo));
        }
    }

    /// <summary>
    /// Needs at least two values, the root position and then the sub id; fewer throws
    /// IndexOutOfRangeException. A call with no arguments binds to the parameterless overload
    /// instead.
    /// </summary>
    public void InitTips(params int[] ids)
    {
        SetTipsTitle(ids[0], ids[1]);
    }

    public void InitTips()
    {
        SetTipsTitle(0,0);
    }

    public int GetTitleListCount()
    {
        return mTitleList.Count;
    }

    public sLeaderTitle GetTipsTitle(int idx)
    {
        if (idx >= 0 && idx < mTitleList.Count) 
        {
            return mTitleList[idx];
        }
        // Out-of-range positions return a default-constructed title rather than throwing.
        return new sLeaderTitle();
    }

    private void SetTipsTitle(int rootIdx ,int subKind)
    {
        mTitleList.Clear();
        sLeaderTitle title = new sLeaderTitle();
        for (int i = 0; i < mRootList.Count; i++)
        {
            // Skips a RootKind already listed, so a root repeated by non-adjacent MaxIdx values
            // appears once.
            int idx = mTitleList.FindIndex(x => x.TitleKind == ELeaderTitleKind.Root && x.Value1 == mRootList[i].RootKind);
            if (idx == -1)
            {
                title.TitleKind = ELeaderTitleKind.Root;
                title.Value1 = mRootList[i].RootKind;
                // Value2 on a root holds its open state, and every root starts collapsed, so
                // PreSelect's click expands it.
                title.Value2 = false;
                title.Name = GText.Get(mRootList[i].Name);
                title.Click = RootClick;
                mTitleList.Add(title);
            }
        }

        UI.ReSetUI();//Yield冲突，所以刷新弹开页面

        CoroutineMgr.StartCoroutineEx(PreSelect(rootIdx,subKind));
    }

    private void RootClick(GameObject go, ushort kind, bool isOpen)
    {
        if (UI.GetLeftKindScroll.IsLock)
        {
            return;
        }

        int idx = mTitleList.FindIndex(x => x.TitleKind == ELeaderTitleKind.Root && x.Value1 == kind);
        if (idx == -1)
        {
            return;
        }

        int childNum = 0;
        sLeaderTitle title = new sLeaderTitle();

        title = mTitleList[idx];
        // The caller passes the current open state, so the stored flag is flipped before the list
        // changes.
        title.Value2 = isOpen ? false : true;
        mTitleList[idx] = title;

        if (!isOpen)
        {
            // Walking backwards while always inserting at idx + 1 keeps forward order. For subs s0
            // and s1, s1 goes in first and s0 then lands in front of it.
            for (int j = mSubList.Count - 1; j >= 0; j--)
            {
                if (mSubList[j].RootKind == kind)
                {
                    title.TitleKind = ELeaderTitleKind.Sub;
                    title.Value1 = mSubList[j].SubKind;
                    title.Value2 = LeftSelectKind == mSubList[j].SubKind;
                    title.Name = GText.Get(mSubList[j].Name);
                    title.Click = SubClick;
                    mTitleList.Insert(idx + 1, title);
                    childNum++;
                }
            }
            UI.GetLeftKindScroll.InsertUnit(go, childNum);
        }
        else
        {
            // Removes the run of sub entries right after the root, and j-- offsets the shift
            // caused by RemoveAt. The next root ends the run.
            for (int j = idx + 1; j < mTitleList.Count; j++)
            {
                if (mTitleList[j].TitleKind == ELeaderTitleKind.Sub)
                {
                    mTitleList.RemoveAt(j);
                    j--;
                    childNum++;
                }
                else
                {
                    break;
                }
            }
            // childNum must match the entries removed so the scroll view's unit count stays in
            // step with mTitleList.
            UI.GetLeftKindScroll.RemoveUnit(go, childNum);
        }
    }

    private void SubClick(GameObject go, ushort id, bool isSelect)
    {
        // isSelect is the entry's current selected flag, so clicking an already selected entry
        // changes nothing.
        if (isSelect)
        {
            return;
        }

        if (UI.GetLeftKindScroll.IsLock)
        {
            return;
        }

        sLeaderTitle title = new sLeaderTitle();
        for (int i = 0; i < mTitleList.Count; i++)
        {
            if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
            {
                title = mTitleList[i];
                title.Value2 = (mTitleList[i].Value1 == id);                            
                mTitleList[i] = title;
            }
        }

        LeftSelectKind = id;
        mTipInfo = Singleton<GData>.Inst.GetTipInfo((LeftSelectKind + 1));
        UI.SetPageInfo();
        UI.GetLeftKindScroll.RefreshData();
    }

    private IEnumerator PreSelect(int rootIdx = 0,int subKind = 0)
    {
        if (mTitleList.Count == 0)
        {
            yield break;
        }

        if (rootIdx >= mSubList.Count)
        {
            yield break;
        }

        // Finds the active unit whose Index equals rootIdx and replays that root's click with its
        // stored id and open flag, which expands it.
        NewHandBooklUnit[] titles = UI.GetLeftKindScroll.GetComponentsInChildren<NewHandBooklUnit>();
        if (titles == null || titles.Length == 0)
        {
            yield break;
        }
        for (int i = 0; i < titles.Length; i++)
        {
            if (titles[i].Unit.activeSelf && titles[i].Index == rootIdx)
            {
                mTitleList[rootIdx].Click(titles[i].Unit, mTitleList[rootIdx].Value1, mTitleList[rootIdx].Value2);
                break;
            }
        }

        yield return CoroutineUtil.WaitBool(()=>!UI.GetLeftKindScroll.IsLock);//等待Scroll结束刷新，不然容易出现BUG
        // Units are fetched again because the expansion added new ones to the scroll view.
        titles = UI.GetLeftKindScroll.GetComponentsInChildren<NewHandBooklUnit>();
        sLeaderTitle firstSubTitle = new sLeaderTitle();
        // subKind is compared with the sub id, which is the source array position, not a position
        // within the root.
        for (int i = 0; i < mTitleList.Count; i++)
        {
            if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
            {
                if (mTitleList[i].Value1 == subKind)
                {
                    firstSubTitle = mTitleList[i];
                    break;
                }
            }
        }

        if (firstSubTitle.TitleKind == ELeaderTitleKind.Sub)
        {
            for (int i = 0; i < titles.Length; i++)
            {
                if (titles[i].Unit.activeSelf && titles[i].Index == mTitleList.FindIndex(x => x.Value1 == firstSubTitle.Value1))
                {
                    firstSubTitle.Click(titles[i].Unit, firstSubTitle.Value1, firstSubTitle.Value2);
                    break;
                }
            }
        }
    }

}
