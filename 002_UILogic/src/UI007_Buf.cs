/*
 * Shows the player's active buffs in an infinite scroll list and lets the player cancel the ones
 * that can be removed. Showing the panel requests buff data from BufSys. UpdateUnit fills each
 * cell from BufSys.buffInfoList and starts a CountTime loop that runs once per second. That loop
 * refreshes the cells and asks for fresh data when the shared EndingTime has run out. Cancelling
 * maps the clicked list entry to its slot in BufSys.buffInfoAy before the request is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI007_Buf : BaseUGUI
{
	public InfiniteScrollSys BufSCRsys;
	public GameObject pnl_BufInfo;
    /// <summary>
    /// End time of the cell filled most recently; UpdateUnit overwrites it for each cell, so
    /// CountTime checks whichever cell was filled last.
    /// </summary>
    DateTime EndingTime;

    public Text txtTitle;

    #region 按键事件
    //用idx值来取出要取消此BUF的id值
    public void OnClickPlayerBufInfo(int idx)
    {
        ushort _id;
        sUIBuff type = Singleton<BufSys>.Inst.buffInfoList[idx];
        _id = type.Buff.ID;

        // The cancel request needs the slot in buffInfoAy, not the list position, so this scans
        // for the same buff ID and keeps the last match; if no slot matches, the list index is
        // sent unchanged.
        for (int i=0;i<Singleton<BufSys>.Inst.buffInfoAy.Length;i++)
        {
            if (Singleton<BufSys>.Inst.buffInfoAy[i].Buff.ID==_id)
            {
                idx = i;
            }
        }
        Singleton<BufSys>.Inst.curCancelID = _id;
        Singleton<BufSys>.Inst.CancelPlayerBufInfo((byte)idx, _id);
    }

    public void OnClickCloseBtn()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(UIID.UI007, true);
    }
	#endregion

	private void InitText()
	{
		txtTitle.text = GText.Get(68725);
	}

    public void Set_BufInfo_UI(bool show)
    {
        if (pnl_BufInfo == null)
            return;
        if (BufSCRsys == null)
            return;
        pnl_BufInfo.gameObject.SetActive(show);
    }

    public void RefreshCell()
    {
        if (BufSCRsys != null && BufSCRsys.isActiveAndEnabled)
        {
            BufSCRsys.CommonExpand(Singleton<BufSys>.Inst.buffInfoList.Count);
            BufSCRsys.RefreshData();
        }
    }

    public void CountTime()
    {
        // Skips all countdown work while a cancel is pending; UpdateUnit clears the flag when
        // cells are filled again.
        if (Singleton<BufSys>.Inst.isCanceledBuf)
            return;
        string timeStr = GFunction.DateTimeToString(Singleton<GData>.Inst.ServerDateTime, EndingTime);  
    	if (BufSCRsys.gameObject.activeInHierarchy)
        {
            RefreshCell();
        }
        // Once the remaining time formats as the no-gap constant, the buff has expired, so the
        // buff list is requested again.
        if (timeStr.Equals(GConst.SYSTEM_NOTIME_GAP))
        {
            Singleton<BufSys>.Inst.GetPlayerBufInfo();
        }
    }

    /// <summary>
    /// Fills one scroll cell, where count is the index into buffInfoList; a cell whose buff ID is 0
    /// is hidden.
    /// </summary>
    public void UpdateUnit(int count, ref BufUnit.BufItem unit)
    {
        //確定有BUFF時才顯示
        bool showFlg = Singleton<BufSys>.Inst.buffInfoList[count].Buff.ID > 0 ;

        unit.BufObj.SetActive(showFlg);
        if (showFlg)
        {
            // set data
			sBuffType buffType = Singleton<GData>.Inst.GetBuffData(Singleton<BufSys>.Inst.buffInfoList[count].Buff.ID);
			unit.LblName.text = GText.Get(buffType.NameNo);
			unit.LblInfo.text = GText.Get(buffType.InfoNo);
			EndingTime = GFunction.DelphiTimeToServerDateTime(Singleton<BufSys>.Inst.buffInfoList[count].EndingTime);
			unit.LblEndingTime.text = GFunction.DateTimeToString(Singleton<GData>.Inst.ServerDateTime, EndingTime);
			// An expired buff shows zero time instead of the no-gap text.
			if (unit.LblEndingTime.text.Equals(GConst.SYSTEM_NOTIME_GAP))
				unit.LblEndingTime.text = "00:00:00";
			unit.SpriteIcon.overrideSprite = GFunction.GetBuffIcon(Singleton<BufSys>.Inst.buffInfoList[count].Buff.ID);

            //不是所有的BUFF都可以取消 所以可以取消BUFF才顯示取消按鈕
            unit.BtnCancel.gameObject.SetActive(Singleton<BufSys>.Inst.buffInfoList[count].Buff.CanRemove);
            // The cancel button passes this cell's list index to OnClickPlayerBufInfo, which maps
            // it to the buffInfoAy slot.
            if (Singleton<BufSys>.Inst.buffInfoList[count].Buff.CanRemove)
                GFunction.SetButtonListen(ref unit.BtnCancel, OnClickPlayerBufInfo, count);
         
        }
        //只要有BUFF時開始倒數
		if (Singleton<BufSys>.Inst.buffInfoList.Count >= 0 )
        {
            Singleton<BufSys>.Inst.isCanceledBuf = false;
			// The IsInvoking guard keeps a single one-second CountTime loop however many cells are
			// filled; the first call runs at once.
			if (!IsInvoking("CountTime"))
				InvokeRepeating("CountTime", 0.0f, 1f);
        }
    }

	#region Base members
	protected override void OnShow(bool show)
	{
		if(show)
		{
			Set_BufInfo_UI(true);
			// Fresh buff data is requested every time the panel is shown.
			Singleton<BufSys>.Inst.GetPlayerBufInfo();
		}
	}

	protected override void OnLoadComplete()
	{
		// The list starts with zero cells; RefreshCell later expands it to buffInfoList.Count.
		BufSCRsys.Init();
		// scroll v2
		BufSCRsys.CommonExpand(0);
		InitText();
	}

	public override string ResName
	{
		get { return "UI007"; }
	}
	#endregion
}
