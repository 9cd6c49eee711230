/*
 * Keeps a queue of obtained warriors (id and rank) and shows them in UI 86, either one at a time
 * through ShowUI or all in turn through ShowAll. ShowAll passes itself as the callback, and Next
 * calls that callback, so each Next shows the next queued warrior. With the queue [A, B], ShowAll
 * shows A, the first Next shows B, and the second Next finds the queue empty, clears state and
 * closes the UI.
 */
using System;
using System.Collections.Generic;

public partial class GetWarriorSys : Singleton<GetWarriorSys>
{
    /// <summary>
    /// While true, Next leaves UI 86 open and keeps the callback, because ShowAll reopens the UI
    /// itself.
    /// </summary>
    private bool mIsShowAll;

    private List<GetWarriorSys.GetWarriorInfo> mWarriorList = new List<GetWarriorSys.GetWarriorInfo>();

    private GetWarriorSys.GetWarriorInfo mTemp;

    private Action mCallBack;

    public void Clear()
    {
        this.mIsShowAll = false;
        this.mTemp = null;
        this.mCallBack = null;
        this.mWarriorList.Clear();
    }

    public void AddWarrior(ushort id, byte rank)
    {
        this.mWarriorList.Add(new GetWarriorSys.GetWarriorInfo(id, rank));
    }

    public void Next()
    {
        if (!this.mIsShowAll)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(86, true);
        }
        if (this.mCallBack != null)
        {
            this.mCallBack();
        }
        // Outside show-all mode the callback fires only once.
        if (!this.mIsShowAll)
        {
            this.mCallBack = null;
        }
    }

    public void ShowAll()
    {
        if (this.mWarriorList.Count <= 0)
        {
            this.Clear();
            MonoSingleton<UGUIManager>.Inst.CloseUI(86, true);
        }
        else
        {
            this.mIsShowAll = true;
            this.ShowUI(this.mWarriorList[0].ID, new Action(this.ShowAll));
        }
    }

    /// <summary>
    /// A shown warrior is taken out of the queue. An id that is not queued still opens the UI, with
    /// 255 in the rank slot.
    /// </summary>
    public void ShowUI(ushort id, Action callback)
    {
        this.mCallBack = callback;
        int idx = this.GetIdx(id);
        if (idx >= 0)
        {
            this.mTemp = this.mWarriorList[idx];
            MonoSingleton<UGUIManager>.Inst.OpenUI(86, new int[]
            {
                (int)this.mTemp.ID,
                this.mTemp.Rank
            });
            this.mWarriorList.Remove(this.mTemp);
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(86, new int[]
            {
                (int)id,
                255
            });
        }
    }

    /// <summary>
    /// Linear search that returns the first match, or -1 when the id is not queued.
    /// </summary>
    private int GetIdx(ushort id)
    {
        for (int i = 0; i < this.mWarriorList.Count; i++)
        {
            if (this.mWarriorList[i].ID == id)
            {
                return i;
            }
        }
        return -1;
    }

    public class GetWarriorInfo
    {
        public GetWarriorInfo(ushort id, byte rank)
        {
            this.ID = id;
            this.Rank = (int)rank;
        }

        public ushort ID;

        public int Rank;
    }
}
