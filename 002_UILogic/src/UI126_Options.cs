/*
 * Hosts a generic option list page whose content comes from an IOptions implementation chosen by
 * the first page argument, GrowItem or GrowItemTicket. On show, the chosen implementation fills
 * OptionData and sets the page texts through OptionsSys.Inst.UI. The scroll view is then expanded
 * to the entry count, moved to the first item and refreshed. CloseUI is forwarded to the same
 * implementation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// 常驻ID:20430 Options页面
public class UI126_Options : BaseUGUI
{
    // 需要编辑器绑定数据

    // 标题
    [SerializeField]
    private Text mTitle;
    // npc对话
    [SerializeField]
    private Text mNpcTalk;
    // npcicon
    [SerializeField]
    private RawImage mNpcIcon;
    // 移动视图
    [SerializeField]
    private InfiniteScrollSys mScrollSys;

    // callback双向绑定
    public IOptions UISwitch;
    // 强化
    private OptionsGrowItem mGrowItem;
    // 武器训练屋
    private OptionsGrowItemTicket mGrowItemTicket;
    
    // 返回上一级UI
    public void CloseUI()
    {
        // 调用相应的callback
        UISwitch.CloseUI();
    }

    // 设置标题
    public void SetTitle(UInt32 titleKey)
    {
        mTitle.text = GText.Get(titleKey);
    }

    // 设置对于天鹤玛丽奥古丽内容
    public void SetNpcTalk(UInt32 talkKey)
    {
        mNpcTalk.text = GText.Get(talkKey);
    }

    // 设置icon图片
    public void SetNpcIcon(string iconKey)
    {
        // The icon is loaded by texture key rather than text id, unlike the title and talk
        // setters.
        TextureManager.Load(iconKey, mNpcIcon);
    }

    // ReFresh滚动条状态
    public void ScrollReFreshData()
    {
        // 初始化滚动条位置
        mScrollSys.MoveToSomeOneForOneUnit(0);
        // ReFresh数据
        mScrollSys.RefreshData();
    }

    // 将滚动条移动数据
    public void ScrollMoveToSomeOne(int someOne)
    {
        // 初始化滚动条位置
        mScrollSys.MoveToSomeOneForOneUnit(someOne);
        // ReFresh数据
        mScrollSys.RefreshData();
    }

    // 设置滚动条状态
    private void SetSroll()
    {
        // 扩充scroll状态
        mScrollSys.CommonExpand(UISwitch.OptionData.Count);
        // 初始化滚动条位置
        mScrollSys.MoveToSomeOneForOneUnit(0);
        // ReFresh数据
        mScrollSys.RefreshData();
    }

    // 初始化数据
    private void SetUIKind(int[] pageAy)
    {
        // pageAy must have at least one element. An unknown kind keeps the previous UISwitch and
        // reinitialises it, or leaves the page untouched if none was ever set.
        switch ((OptionsSys.eOptionsUI)pageAy[0])
        {
            case OptionsSys.eOptionsUI.GrowItem:
                // The cached field is passed by reference to GFunction.GetUnit, and the result
                // becomes the target of later CloseUI calls.
                UISwitch = GFunction.GetUnit(ref mGrowItem);
                break;
            case OptionsSys.eOptionsUI.GrowItemTicket:
                UISwitch = GFunction.GetUnit(ref mGrowItemTicket);
                break;
            default:
                if (UISwitch == null)
                {
                    return;
                }
                break;
        }

        // 初始化数据
        UISwitch.InitData();
        // 设置滚动条状态
        SetSroll();
    }

    // 完成加载配置
    protected override void OnLoadComplete()
    {
        // 初始化滚动条状态
        mScrollSys.Init();
    }

    // 显示时调用
    protected override void OnShow(int[] pageAy)
    {
        // 设置相应UI的数据
        SetUIKind(pageAy);
    }

    // 资源加载名称
    public override string ResName
    {
        get
        {
            // The resource name is the GameObject's own name.
            return name;
        }
    }
}
