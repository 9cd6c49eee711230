/*
 * Queues floating text for the show UI in two pending lists, one for equipment text and one for
 * combat power changes, and tracks in mShowList the entries that have been handed out for display.
 * The Get methods take the oldest pending entry and move it to mShowList; DelShow removes it once
 * its display ends. CheckCanCloseUI closes the UI only when all three lists are empty, so the
 * clear methods leave it open while handed-out entries remain.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飘字显示系统
/// </summary>
public class ShowSys : Singleton<ShowSys>
{
    List<UI009_Show.sShowInfo> mShowUnitList = new List<UI009_Show.sShowInfo>();//显示信息
    List<UI009_Show.sShowInfo> mShowPowerList = new List<UI009_Show.sShowInfo>();//显示信息
    List<UI009_Show.sShowInfo> mShowList = new List<UI009_Show.sShowInfo>();//经过加工后的显示信息
    public int ShowUnitCount
    {
        get { return mShowUnitList.Count; }
    }
    /// <summary>
    /// Despite its name, this returns the number of pending power entries.
    /// </summary>
    public int ShowPowerList
    {
        get { return mShowPowerList.Count; }
    }
    public UI009_Show.sShowInfo GetUnitShow()
    {
        if (mShowUnitList.Count > 0)
        {
            UI009_Show.sShowInfo showInfo = mShowUnitList[0];
            mShowList.Add(showInfo);
            mShowUnitList.RemoveAt(0);
            return showInfo;
        }
        return null;
    }
    public UI009_Show.sShowInfo GetPowerShow()
    {
        if (mShowPowerList.Count > 0)
        {
            UI009_Show.sShowInfo showInfo = mShowPowerList[0];
            mShowList.Add(showInfo);
            mShowPowerList.RemoveAt(0);
            return showInfo;
        }
        return null;
    }
    public void AddEquipStep(string str, Color color, Vector3 start)
    {
        AddEquipShow(str, color, start, 1.5f);
    }

    //添加装备飘字
    void AddEquipShow(string str, Color color, Vector3 start, float time)
    {
        UI009_Show.sShowInfo sInfo = new UI009_Show.sShowInfo();
        sInfo.Str = str;
        sInfo.UseColor = color;
        sInfo.Start = start;
        sInfo.LifeTime = time;
        mShowUnitList.Add(sInfo);
    }
    public void AddPowerStep(uint oldvalue, uint newvalue)
    {
        if (oldvalue == newvalue)
            return;
        // A rise uses Game_Color_62 and a drop uses Game_Color_33; equal values queue nothing.
        AddPowerShow(oldvalue, newvalue,
                                    newvalue > oldvalue ? GColor.Game_Color_62 : GColor.Game_Color_33,
                                    new Vector3(0, -170, 0), 1.5f);
    }

    //添加战力飘字
    void AddPowerShow(uint oldvalue, uint newvalue, Color color, Vector3 start, float time)
    {
        // The newest pending entry is dropped before adding, so at most one power change waits at
        // a time. Example: a queued 100→120 is replaced when 120→90 arrives, so only the latest
        // change shows.
        if (mShowPowerList.Count > 0)
        {
            mShowPowerList.RemoveAt(mShowPowerList.Count - 1);
        }

        UI009_Show.sShowInfo sInfo = new UI009_Show.sShowInfo();
        sInfo.OldValue = oldvalue;
        sInfo.NewValue = newvalue;
        sInfo.Str = string.Empty;
        sInfo.UseColor = color;
        sInfo.Start = start;
        sInfo.LifeTime = time;
        mShowPowerList.Add(sInfo);
    }
    public void DelShow(UI009_Show.sShowInfo info)
    {
        mShowList.Remove(info);
    }
    public void Show()
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(UI009_Show.UIID);
    }
    public void StopUnitShow()
    {
        ClearUnitList();
    }
    public void ClearUnitList()
    {
        mShowUnitList.Clear();
        // If the UI exists, it is also told to clear its own unit entries. mShowList is left as it
        // is, so the close check may still keep the UI open.
        UI009_Show sui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI009_Show.UIID) as UI009_Show;
        if (sui)
        {
            sui.ClearUnitShow();
        }
        CheckCanCloseUI();
    }
    public void StopPowerShow()
    {
        ClearPowerList();
    }
    public void ClearPowerList()
    {
        mShowPowerList.Clear();
        UI009_Show sui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI009_Show.UIID) as UI009_Show;
        if (sui)
        {
            sui.ClearPowerShow();
        }
        CheckCanCloseUI();
    }
    public void CheckCanCloseUI()
    {
        if (mShowUnitList.Count == 0 && mShowPowerList.Count == 0 && mShowList.Count == 0)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(UI009_Show.UIID, true);
        }
    }
}
