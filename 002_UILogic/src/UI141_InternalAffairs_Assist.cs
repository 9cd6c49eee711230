/*
 * Assist page of the internal-affairs system. Each show rebuilds the scroll list sized to the
 * assist count from InternalAffairsSys and fills the two count labels. UpdateUnit fills one row
 * from the saved assist entry at the given position. The one-key button sends a single request
 * with no body.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI141_InternalAffairs_Assist : BaseUGUI
{
    #region - UI變數宣告 -
    public Text m_Title;
    public Text m_Explain;

    public Text m_SupConutStr;
    public Text m_SupConut;

    public Text m_HelpConutStr;
    public Text m_HelpConut;

    public Text m_OneKeySup;

    public InfiniteScrollSys m_ScrollSys;
    #endregion

    public override string ResName
    {
        get
        {
            return "UI141";
        }
    }

    protected override void OnLoadComplete()
    {
        SetUIInfo();
    }
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            SetScrollUI();
            D.log("OnShow is true");
        }
        else
        {
            D.log("OnShow is false");
        }
    }

    private void SetUIInfo()
    {
        m_Title.text= GText.Get(350608);//祈求支援
        m_Explain.text = GText.Get(350609);//可消滅有支援意願的玩家項目。每天別對玩家消滅同玩家項目最多以3次為上限。消滅1個項目的熱心度上升1點，完全冷漠(冷卻中)時不會改變熱心度
        m_SupConutStr.text = GText.Get(350610);//今日支援次數
        m_OneKeySup.text = GText.Get(350607);//一鍵支援
        m_HelpConutStr.text = GText.Get(350916);
    }

    #region - 設置好友列表滾動條 -
    public void SetScrollUI()
    {
        // The scroll is initialised, expanded to the assist count, moved, and only then refreshed.
        m_ScrollSys.Init();
        m_ScrollSys.CommonExpand(Singleton<InternalAffairsSys>.Inst.GetAssistCount);
        m_ScrollSys.MoveToSomeOneForMutil(1, 1);
        m_ScrollSys.RefreshData();
        //次數
        Singleton<InternalAffairsSys>.Inst.SendRoleCount(ERoleCount.HelpOtherPeople);
        // Shows HelpNowCont read after asking for the HelpOtherPeople count.
        m_SupConut.text = Singleton<InternalAffairsSys>.Inst.HelpNowCont.ToString();
        Singleton<InternalAffairsSys>.Inst.SendRoleCount(ERoleCount.HelpMe);
        // Shows the help left, the maximum minus the used count; for example, a maximum of 5 with
        // 2 used shows 3.
        m_HelpConut.text = (Singleton<InternalAffairsSys>.Inst.HelpMaxCont - Singleton<InternalAffairsSys>.Inst.HelpNowCont).ToString();
    }

    public void UpdateUnit(int iCount, ref InternalAffairs_Assist.Assist iObjData)
    {
        // iCount indexes m_SaveAssistList directly, so it must be below the list count.
        sAssistFriendInfo FriendInfo = Singleton<InternalAffairsSys>.Inst.m_SaveAssistList[iCount];

        // The land name and level both come from level-1 land data for the friend's building id.
        iObjData.m_PlayerCity.text = string.Format(GText.Get(350971), Singleton<GData>.Inst.GetInternalAffairsLandData(FriendInfo.m_BuildingID, 1).GetLandName, Singleton<GData>.Inst.GetInternalAffairsLandData(FriendInfo.m_BuildingID, 1).mBuildLv);
        iObjData.m_PlayerName.text = FriendInfo.m_PlayerName;
        iObjData.m_PlayerHead.sprite = GFunction.GetWarriorIcon(FriendInfo.m_ClassID);
        D.log("第{0}個", iCount);
    }
    #endregion
    #region - 按鈕功能 -
    public void Click_Close()
    {
        UGUIManager.Inst.LastPage();
        D.log("Click_Close");
    }
    public void Click_OneKeyAssist()
    {
        // No bytes are pushed first, so only the command ids are sent.
        GSocket.SendMsg((ushort)ServerID.CMD_INTERNAL_AFFAIRS, (ushort)InternalAffairsServerID.CMD_ONEKEY_ASSIST_FRIEND,true);
        D.log("Click_OneKeyAssist");
    }

    #endregion
}
