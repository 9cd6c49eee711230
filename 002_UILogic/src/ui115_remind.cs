/*
 * Lists buff reminders in a scroll view. Each unit is shown only when its buff ID is positive. The
 * first unit update starts a CountTime repeat every second, which measures the time from server
 * time to EndingTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI115_Remind : BaseUGUI
{
    //reflect
    public InfiniteScrollSys RemindSCRsys;

    public GameObject PnlRemind;

    private DateTime EndingTime;

    public Text LblTitle;
    private void InitText()
    {
        LblTitle.text = GText.Get(210067);
    }

    public void CountTime()
    {
        //剩餘時間
        string result = GFunction.DateTimeToString(Singleton<GData>.Inst.ServerDateTime, EndingTime);
    }

    //buff資訊
    public void UpdateUnit(int count, ref RemindUnit.RemindItem unit)
    {
        bool isShow;
        // count indexes buffInfoList directly, so the scroll item count must not exceed the list
        // length.
        sUIBuff _buff = Singleton<BufSys>.Inst.buffInfoList[count];

        isShow = _buff.Buff.ID > 0 ? true : false;
        unit.RemindObj.SetActive(isShow);
        
        // The IsInvoking check keeps repeated unit updates from starting a second timer.
        if (!IsInvoking("CountTime"))
        {
            InvokeRepeating("CountTime", 0, 1f);
        }
    }

    protected override void OnShow(bool show)
    {
        if (show)
        {
        }
    }

    protected override void OnLoadComplete()
    {
        RemindSCRsys.Init();
        // The list starts with zero items.
        RemindSCRsys.CommonExpand(0);
        InitText();
    }

    public override string ResName
    {
        get { return "UI115"; }
    }
}
