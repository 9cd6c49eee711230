using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 快速登入介面
/// </summary>
public class UI003_QuickLoading : BaseUGUI
{

    /// <summary>
    /// 快速登入種類
    /// </summary>
    public enum eQuickLoginKind
    {
        /// <summary>
        /// 轉圈圈
        /// </summary>
        Spinner,
        /// <summary>
        /// 遮罩
        /// </summary>
        Mask
    }

    //--Unity Inspector Fileds--

    /// <summary>
    /// 呈現之背景
    /// </summary>
    public Image m_imgLoading_BG;

    /// <summary>
    /// 動態模組
    /// </summary>
    public GameObject m_Dynamic_OBJ;

    //--Public Properties--

    /// <summary>
    /// 該UI資源名稱
    /// </summary>
    override public String ResName { get { return "UI003"; } }

    //--Override Methods--

    /// <summary>
    /// 設定介面狀態
    /// </summary>
    /// <param name="kind">快速登入種類</param>
    private void SetUI(int kind)
    {
        // The int comes from the caller's page arguments; any value matching neither kind falls
        // through the switch and leaves the overlay as it was.
        switch (EnumUtil.ToEnum<eQuickLoginKind>(kind))
        {
            //==========SpinnerMode(轉圈圈)==========
            case eQuickLoginKind.Spinner:
                m_imgLoading_BG.color = new Color32(0, 0, 0, 42);
                m_Dynamic_OBJ.SetActive(true);
                break;
            //==========MaskMode(遮罩)==========
            case eQuickLoginKind.Mask:
                // While the loading system holds the mask lock, a mask request is ignored, so an
                // earlier spinner stays visible.
                if (!Singleton<LoadingSys>.Inst.MaskLock)
                {
                    // Alpha 1 of 255 keeps the background practically invisible while the
                    // full-screen image still blocks input.
                    m_imgLoading_BG.color = new Color32(0, 0, 0, 1);
                    m_Dynamic_OBJ.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// 開啟後回呼
    /// </summary>
    override protected void OnLoadComplete()
    {
        if (!m_imgLoading_BG)
            m_imgLoading_BG = ComponentUtil.GetComponent<Image>("imgReading_BG");
    }

    /// <summary>
    /// 當顯示時
    /// </summary>
    /// <param name="isShow">是否顯示</param>
    override protected void OnShow(bool isShow)
    {
        if (isShow)
        {
            //==========初始化==========
            SetUI((int)eQuickLoginKind.Spinner);
        }
    }

    /// <summary>
    /// 當顯示時
    /// </summary>
    /// <param name="pageAy">參數陣列</param>
    override protected void OnShow(params int[] pageAy)
    {
        // Exactly one argument selects the kind; any other count closes this overlay instead of
        // guessing a mode.
        if (pageAy.Length == 1)
        {
            SetUI(pageAy[0]);
        }
        else 
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(this.UINum, true);
        }
    }
}
