/*
 * Map page of the internal-affairs system. On first load it reads every map from GData and creates
 * one pooled plot button per coordinate pair and one pooled unlock label per map. Each show
 * reloads the background texture when needed and redraws all buttons, the reputation and the
 * labels. Update ticks every button's countdown each frame, and RefreshItemData redraws a single
 * plot by area and index. The claim-all button sends its request only when the bag is not full and
 * at least one button is in Reward state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI140_InternalAffairs_MAP : BaseUGUI
{
    #region - 變數宣告 -

    public Text m_TitleText;
    public Text[] m_LinkName;
    /// <summary>
    /// Text for the link labels. m_LinkName must hold at most four entries, or SetUIinfo runs past
    /// this array.
    /// </summary>
    private string[] m_LinkNameAy = new string[4]
    {
             GText.Get(350595),  //雷文教團
             GText.Get(350596),  //新月鎮
             GText.Get(350597),  //亞撒神殿
             GText.Get(350598),  //亡者丘陵
    };

    public Text m_ReputationText;
    private string m_ReputationStr = GText.Get(350594) + " ：{0}"; //名聲
    public RawImage m_TexturePic;
    /// <summary>
    /// SetLoadMapTexture searches for this name in the loaded texture's name, so a matching texture
    /// is not reloaded.
    /// </summary>
    private string m_TextureStr = "T_047";

    public GameObject m_BtnSample;
    ResourceManagement.GameObjectPool m_SourcePool;
    /// <summary>
    /// Filled once in SetSourceBtn, in map order and then plot order; every refresh and reward
    /// check walks this list.
    /// </summary>
    List<MAffairsBtnType> m_SourceBtnList = new List<MAffairsBtnType>();

    public Text LimitTextOri;
    ResourceManagement.GameObjectPool mLimitTextPool;
    /// <summary>
    /// One label per map in map order, so entry i belongs to map i+1.
    /// </summary>
    List<Text> LimitTextList = new List<Text>();

    #endregion
    public void Update()
    {
        // Each button does work only while its own countdown is active.
        for (int i = 0; i < m_SourceBtnList.Count; i++)
        {
            m_SourceBtnList[i].UpdatePromptTime();
        }
    }
    public override string ResName
    {
        get
        {
            return "UI140";
        }
    }

    protected override void OnLoadComplete()
    {
        // Buttons are built here once, not on each show, so OnShow only redraws them.
        SetUIinfo();
        SetSourceBtn();
    }

    protected override void OnShow(bool isShow)
    {
        if (true == isShow)
        {
            SetLoadMapTexture();
            SetBuildPic();
            RefreshReputationData();
            RefreshLimitText();
            D.log("isShow is true");
            return;
        }
        // On hide, the plot buttons stay built; they go back to their pool on destroy. The limit
        // labels are not stored.
        D.log("isShow is false");
    }

    protected override void OnDestroy()
    {
        // Only the plot buttons are stored back into their pool.
        ClearPool(m_SourcePool, m_SourceBtnList.ToArray());
    }

    private void SetUIinfo()
    {
        //Title 內政系統
        m_TitleText.text = GText.Get(350593);

        //連接點名稱
        for (byte j = 0; j < m_LinkName.Length; j++)
        {
            m_LinkName[j].text = m_LinkNameAy[j];
        }
    }

    //讀取按鈕事件
    private void SetLoadMapTexture()
    {
        // A missing texture gives -1 and triggers a load; a texture whose name contains "T_047" is
        // kept.
        int t_PicIndex = (null == m_TexturePic.texture) ? -1 : m_TexturePic.texture.name.IndexOf(m_TextureStr);
        if (t_PicIndex < 0)
            TextureManager.Load(m_TextureStr, m_TexturePic, true);
    }

    #region - 生成內政按鈕 -

    private void SetSourceBtn()
    {
        // Only the labels are cleared, not the button list, so a second call would add a second
        // set of buttons.
        LimitTextList.Clear();
        // Map indices start at 1, matching GetInternalAffairsMap and the MapIdx + 1 in
        // RefreshLimitText.
        for (byte MapIdx = 1; MapIdx <= Singleton<GData>.Inst.GetInternalAffairsMapCount(); MapIdx++)
        {
            sInternalAffairsMapData t_InternalAffairsMapData = Singleton<GData>.Inst.GetInternalAffairsMap(MapIdx);
            int t_DevisionNumber = 1000;
            Vector2 t_InitialPosition;
            // mPosition holds x,y pairs, hence the step of 2. A (0,0) pair ends that map's plots
            // early.
            for (byte BtnCount = 0; BtnCount < t_InternalAffairsMapData.mPosition.Length; BtnCount += 2)
            {
                if (t_InternalAffairsMapData.mPosition[BtnCount] == 0 && t_InternalAffairsMapData.mPosition[BtnCount + 1] == 0)
                {
                    D.log("已經有0點座標出現 共 {0} 據點 ", BtnCount / 2);
                    break;
                }
                // The plot index is 1-based: pair 0 is plot 1, and the pair at BtnCount 4 is plot
                // 3.
                int t_Index = BtnCount / 2 + 1;
                // Stored coordinates are divided by 1000. For example, (125000, -40500) gives the
                // local position (125, -40.5).
                t_InitialPosition = new Vector2((float)t_InternalAffairsMapData.mPosition[BtnCount] / (float)t_DevisionNumber,
                                                   (float)t_InternalAffairsMapData.mPosition[BtnCount + 1] / (float)t_DevisionNumber);

                GameObject MapBtn_Obj = InstGameObject(m_BtnSample, ref m_SourcePool, t_InitialPosition);
                MapBtn_Obj.name = "Btn_" + MapIdx + "_" + t_Index;
                InternalAffairsItem t_MapBtnItem = MapBtn_Obj.gameObject.GetComponent<InternalAffairsItem>();
                // The button logic is added at runtime. SetItem binds it to the prefab's item, the
                // map's area id (mArea, not MapIdx) and the map's unlock flag.
                MAffairsBtnType t_MapBtnType = MapBtn_Obj.AddComponent<MAffairsBtnType>();
                t_MapBtnType.SetItem(t_MapBtnItem, t_InternalAffairsMapData.mArea, (byte)t_Index,t_InternalAffairsMapData.mFlag);
                m_SourceBtnList.Add(t_MapBtnType);
                D.log("共 {0} 據點 ", BtnCount / 2);
            }

            // The label position comes from mStrPosition, scaled by the same 1000.
            t_InitialPosition = new Vector2((float)t_InternalAffairsMapData.mStrPosition[0] / (float)t_DevisionNumber,
                                               (float)t_InternalAffairsMapData.mStrPosition[1] / (float)t_DevisionNumber);
            GameObject LimitText_Obj = InstGameObject(LimitTextOri.gameObject, ref mLimitTextPool, t_InitialPosition);
            Text LimitText = LimitText_Obj.gameObject.GetComponent<Text>();
            LimitText.gameObject.name = "Text_Limit_" + MapIdx;

            //解除限制
            if (t_InternalAffairsMapData.mFlag != 0)
            {
                // Flag 0 or a passed flag clears the label; otherwise the label shows the
                // condition text.
                LimitText.text = Singleton<GPlayerData>.Inst.CheckFlagAy(t_InternalAffairsMapData.mFlag)? string.Empty: t_InternalAffairsMapData.GetCondititonStr;
            }
            else
            {
                LimitText.text = string.Empty;
            }
            LimitTextList.Add(LimitText);
        }
        D.log("總共有 {0} 個城 ...",Singleton<GData>.Inst.GetInternalAffairsMapCount());
    }

    //生成物件
    private GameObject InstGameObject(GameObject iSample, ref ResourceManagement.GameObjectPool iPool, Vector2 iPosition)
    {
        // The pool is created on first use and written back through ref, so later calls with the
        // same field share it.
        if (iPool == null)
        {
            iPool = new ResourceManagement.GameObjectPool(iSample, Vector3.zero, default(Quaternion), iSample.transform.parent);
        }
        GameObject targetObject = iPool.New();
        // Parent, scale and local position are set on every object the pool returns, new or
        // reused.
        targetObject.transform.SetParent(iSample.transform.parent);
        targetObject.transform.localScale = Vector3.one;
        targetObject.transform.localPosition = iPosition;
        return targetObject;
    }
    #endregion

    #region - 清除物件 -

    //將全部物件放回物件池.
    private void ClearPool(ResourceManagement.GameObjectPool iPool, MAffairsBtnType[] iObjAy)
    {
        // Any exception stops storing the remaining objects and is only logged.
        try
        {
            for (byte idx = 0; idx < iObjAy.Length; idx++)
            {
                iPool.Store(iObjAy[idx].GetThisObj);
            }
        }
        catch
        {
            D.log("Pool or GameObject is null");
        }
    }

    #endregion

    #region - 刷新名聲 -

    public void RefreshReputationData()
    {
        m_ReputationText.text = string.Format(m_ReputationStr,Singleton<GPlayerData>.Inst.Reputation);
    }
    #endregion

    #region  -解禁條件 -
    public void RefreshLimitText()
    {
        for (byte MapIdx = 0; MapIdx < LimitTextList.Count; MapIdx++)
        {
            // Reads map MapIdx + 1 because labels were added in map order starting at map 1.
            sInternalAffairsMapData t_InternalAffairsMapData = Singleton<GData>.Inst.GetInternalAffairsMap((byte)(MapIdx + 1));
            //解除限制
            if (t_InternalAffairsMapData.mFlag != 0)
            {
                LimitTextList[MapIdx].text = Singleton<GPlayerData>.Inst.CheckFlagAy(t_InternalAffairsMapData.mFlag) ? string.Empty : t_InternalAffairsMapData.GetCondititonStr;
            }
            else
            {
                LimitTextList[MapIdx].text = string.Empty;
            }
        }
    }

    #endregion
    
    #region - 輡成按鈕更新 -

    private void SetBuildPic()
    {
        for (byte i = 0; i < m_SourceBtnList.Count; i++)
        {
            m_SourceBtnList[i].ResetDate();
        }
    }

    public void RefreshItemData(byte areaId,byte idx)
    {
        // Area and plot index together select one button; a pair with no match is ignored.
        int index = m_SourceBtnList.FindIndex(x => x.GetAreaID == areaId && x.GetIndex == idx);
        if (index < 0) { return; }
        m_SourceBtnList[index].ResetDate();
    }

    /// <summary>
    /// 如果發生procedure null，以及只有資料更新 但是按鈕沒有正確顯示。
    /// </summary>
    public void RefreshAllItemData()
    {
        for (int i = 0; i < m_SourceBtnList.Count; i++)
        {
            m_SourceBtnList[i].ResetDate();
        }
    }
    #endregion

    #region - 按鈕功能 -
    public void Click_Raven()
    {
        D.log("Click_Raven");
        // Both of these buttons only show message 20541.
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Msg, GText.Get(20541));
    }
    public void Click_Protect()
    {
        D.log("Click_Protect");
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Msg, GText.Get(20541));
    }

    public void Click_Help()
    {
        //=========各種協助測試用 
        //===生成幫助的測試資料，當作是呼叫SK幫助玩家時的資料回饋.

        sAssistFriendInfo t_info = new sAssistFriendInfo();
        System.Random t_NoName = new System.Random();
        for (byte i = 0; i < 20; i++)
        {
            t_info = new sAssistFriendInfo();
            t_info.m_BuildingID = (i);
            t_info.m_ClassID = (byte)t_NoName.Next(1, 10);
            t_info.m_PlayerID = (i);
            t_info.m_PlayerName = "好友名稱:"+i;
            Singleton<InternalAffairsSys>.Inst.m_SaveAssistList.Add(t_info);
        }

        GSocket.SendMsg((ushort)ServerID.CMD_INTERNAL_AFFAIRS, (ushort)InternalAffairsServerID.CMD_ASK_FRIEND_ASSIST, true);
        D.log("Click_Help");
    }
    public void Click_Reward()
    {
        D.log("Click_Reward");
        // The bag check comes first, so a full bag shows 28008 even when nothing can be claimed.
        if (GFunction.CheckBagIsFull())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Msg, GText.Get(28008));
            return;
        }
        // The check passes as soon as one button is in Reward state. If none is, message 350820
        // shows and no request is sent.
        if (!CheckAlldataCanGetReward())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Msg, GText.Get(350820));
            return;
        }
        GSocket.SendMsg((ushort)ServerID.CMD_INTERNAL_AFFAIRS, (ushort)InternalAffairsServerID.CMD_ACQUIRE_ALLLAND_REWARD, true);
    }

    public void Click_CloseUI()
    {
        UGUIManager.Inst.LastPage();
        D.log("Click_CloseUI");
    }

    public bool CheckAlldataCanGetReward()
    {
        for (int idx = 0; idx < m_SourceBtnList.Count; idx++)
        {
            if (m_SourceBtnList[idx].CheckCanGetReward())
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
