/*
 * One page of nine building buttons in a scrolling list. On each UpdateUnit it binds its child
 * objects once, clears the previous selection box, and shows the box again if the saved selection,
 * held in InternalAffairsSys as [page, slot], belongs to this page. Clicking a building stores
 * that pair, shows the building's details, and saves a building ID counted across all pages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class InternalAffairs_City_Build : UIBehaviour, IUnitSetup
{
    #region Inspector 設定
    public sBuildBtnInfo m_Sample = new sBuildBtnInfo( );
    #endregion

    #region 私有屬性
    /// <summary>
    /// Nine slots for the nine buttons on a page.
    /// </summary>
    private sBuildBtnInfo[] m_DataAy = new sBuildBtnInfo[ 9 ];
    /// <summary>
    /// Page index from the last UpdateUnit; -1 until then.
    /// </summary>
    private int m_SildeIndex = -1;
    private int m_SelectIndex = -1;
    private int[,] m_SaveSelect;
    #endregion

    #region 全外 function
    /// <summary>
    /// 填關於 UI 的 GameObject 資料
    /// </summary>
    public void SetObjData()
    {
        // The loop stops at the first slot already bound; all slots are bound in one pass, so
        // later calls do nothing.
        for ( byte i = 0 ; i < m_DataAy.Length ; i++ )
        {
            if ( m_DataAy[ i ].m_IsSet ) { break; }

            // Child names come from the format string that InternalAffairsSys provides, filled
            // with the zero-based slot.
            string tName = string.Format( Singleton<InternalAffairsSys>.Inst.GetBuildName , i );

            Transform mThis = this.transform.Find( tName );
            RawImage mTexture = mThis.Find( "BulidPic" ).GetComponent<RawImage>( );
            Text mName = mThis.Find( "TextName" ).GetComponent<Text>( );
            GameObject mSelectBox = mThis.Find( "SelectBox" ).gameObject;

            // sBuildBtnInfo is a struct, but calling SetData on the array element changes the
            // stored slot itself; m_Index is 1-based.
            m_DataAy[ i ].SetData( mThis.gameObject , mTexture , mName , mSelectBox , i + 1 );
        }
    }

    /// <summary>
    /// 關掉前一個選擇
    /// </summary>
    private void ColseLastSelect()
    {
        if ( m_SelectIndex < 0 )
        {
            return;
        }

        m_DataAy[ m_SelectIndex ].m_SelectBox.SetActive( false );
    }
    #endregion

    #region 實作 IUnitSetup
    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int iCount)
    {
        Singleton<InternalAffairsSys>.Inst.Get_UI143.UpdateUnit_Build( iCount );

        m_SildeIndex = iCount;

        SetObjData( );

        ColseLastSelect( ); //關掉舊的框選圖片

        SetSelectBox( iCount ); 

        ShowData(iCount); //更新目前框選的建物資訊
    }
    #endregion

    #region 框選出目前存起的建物->determine
    /// <summary>
    /// 框選到目前的建物
    /// </summary>
    /// <param name="iCount"></param>
    private void SetSelectBox( int iCount )
    {
        // Entry [0,0] of the saved selection holds the page and [0,1] holds the slot within it.
        if ( iCount == Singleton<InternalAffairsSys>.Inst.m_BuildSaveSelect[ 0 , 0 ] )
        {
            m_DataAy[ Singleton<InternalAffairsSys>.Inst.m_BuildSaveSelect[ 0 , 1 ] ].m_SelectBox.SetActive( true );
            m_SelectIndex = Singleton<InternalAffairsSys>.Inst.m_BuildSaveSelect[ 0 , 1 ]; 
        }
        else
        {
            D.log( "no in this frame" );
            return;
        }
    }

    /// <summary>
    /// 關閉框選
    /// </summary>
    private void CloseSelect()
    {
        for ( byte i = 0 ; i < m_DataAy.Length ; i++ )
        {
            m_DataAy[ i ].m_SelectBox.SetActive( false );
        }
    }

    /// <summary>
    /// 本頁框選到的建物
    /// </summary>
    /// <param name="iSelect">被選到的建物 frame，0 為一般建物、1 為特殊建物</param>
    private void SaveSelect( int[,] iSelect )
    {
        Singleton<InternalAffairsSys>.Inst.m_BuildSaveSelect = iSelect;

        SetBuildExplain( );
    }

    /// <summary>
    /// 顯示建物相關資訊
    /// </summary>
    private void SetBuildExplain()
    {
        Singleton<InternalAffairsSys>.Inst.Get_UI143.ShowSelectBuildContent( );
    }
    #endregion

    #region 點建物
    /// <summary>
    /// 點選建物觸發事件 menu bar -> tap tap tap ˙( unity ui button )
    /// </summary>
    /// <param name="iObj">滑鼠按下去的物件</param>
    public void Click_Info( GameObject iObj )
    {
        //探勘出該索引值
        int tIndex = Array.FindIndex<sBuildBtnInfo>( m_DataAy , x => x.m_ThisObj == iObj );

        //建立 frame
        m_SaveSelect = new int[ 1 , 2 ] { { m_SildeIndex , tIndex } };

        //確認是否為同一個，是的話不往下執行
        if ( m_DataAy[ tIndex ].m_SelectBox.activeSelf ) { 
            D.log("選到同一個" );
            return; 
        }

        ColseLastSelect();             //關掉前一個選擇

        m_DataAy[ tIndex ].m_SelectBox.SetActive( true );       //本頁顯示框選
        m_SelectIndex = tIndex;        //紀錄索引值
        SaveSelect( m_SaveSelect );    //存起 frame

        // ResetUI runs before the new ID is stored below, so it compares the page of the
        // previously saved ID with this page.
        ResetUI(); //重設UI的介面(因為可能跨頁了所以會有下一頁道上一頁這種狀況，必須要判斷)

        //紀錄被選到的建物物件流水號 | 介面上片數顯示的數值 0 個片從 9 開始數( ＝m_SildeIndex * 9 )  + 個數( tIndex ) + 1，無資料則為 0
        Singleton<InternalAffairsSys>.Inst.m_SaveSelectBuildID = ( byte )( ( m_SildeIndex * 9 ) + tIndex + 1 );

        D.log( "你案到第" + ( m_SildeIndex + 1 ) + "頁 第" + ( tIndex + 1 ) + "個" );
    }

    /// <summary>
    /// 因為可能跨頁了所以會有下一頁道上一頁這種狀況，必須要判斷
    /// </summary>
    private void ResetUI()
    {
        // Calls MoveUpData when the saved ID's page differs from this page.
        if ( ( ( Singleton<InternalAffairsSys>.Inst.m_SaveSelectBuildID - 1 ) / 9 ) != m_SildeIndex )
        {
            Singleton<InternalAffairsSys>.Inst.Get_UI143.MoveUpData( );
        }
    }
    #endregion

    #region > struct sBuildBtnInfo
    [Serializable]
    public struct sBuildBtnInfo
    {
        public GameObject m_ThisObj;
        public RawImage m_BuildTexture;
        public Text m_BuildName;
        public GameObject m_SelectBox;

        public int m_Index { get; set; }
        public bool m_IsSet { get; set; }

        public void SetData( GameObject iObj , RawImage iBuildTexture , Text iBuildName , GameObject iSelectBox , int iIndex )
        {
            m_ThisObj = iObj;
            m_BuildTexture = iBuildTexture;
            m_BuildName = iBuildName;
            m_SelectBox = iSelectBox;
            m_Index = iIndex;
            m_IsSet = true;
        }
    }
    #endregion
}
