/*
 * Shows a titled scrolling list whose row count comes from WarriorGroupInfoSys.RowAmount. The
 * scroll is set up once at load and is resized and redrawn on every show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI097_WarriorInfo : BaseUGUI
{
    /// <summary> 标题文字 </summary>
    public Text Text_Title;

    /// <summary> 轮播组件 </summary>
    public InfiniteScrollSys SCRsys;

    public override string ResName { get { return "UI097"; } }

    protected override void OnLoadComplete()
    {
        Text_Title.text = GText.Get(20082);
        SCRsys.Init();
    }
    /// <summary> 显示 </summary>
    /// <param name="isShow">是否显示</param>
    protected override void OnShow(bool isShow)
    {
        if (!isShow) { return; }

        SetSCRsys();
    }
    /// <summary> 显示 </summary>
    /// <param name="pageAy">跳转页的参数用阵列</param>
    protected override void OnShow(int[] pageAy)
    {
        // The first page parameter is taken as the title text id, so {20100} shows
        // GText.Get(20100); an empty array falls back to text 20082.
        if (pageAy.Length != 0)
        {
            uint TextId = (uint)pageAy[0];
            Text_Title.text = GText.Get(TextId);
        }
        else
        {
            Text_Title.text = GText.Get(20082);
        }
        SetSCRsys();
    }
    /// <summary> 设置滚动列表 </summary>  
    private void SetSCRsys()
    {
        SCRsys.CommonExpand(WarriorGroupInfoSys.Inst.RowAmount);
        SCRsys.RefreshData();
    }
    /// <summary> 关闭窗体 </summary>
    public void Button_CloseOnClick()
    {
        // Closes itself by UI number 97.
        MonoSingleton<UGUIManager>.Inst.CloseUI(97);
    }
}
