/*
 * Builds the entry list for the ticket variant of the strengthening option page. For each
 * equipment kind that passes OptionsSys.isDisable, it adds an entry labelled from the shared
 * format text. Each entry opens GrowItemSys for that kind together with
 * OptionsSys.Inst.TicketKind; there is no forge entry. InitData builds the list and sets the same
 * title, NPC talk and icon as the plain page. CloseUI navigates back, then clears the flag and
 * empties the list, so the next InitData rebuilds it against the current disable data.
 */
using System.Collections.Generic;
using UnityEngine.Events;

// 常驻ID:20430 Options页面
public class OptionsGrowItemTicket : IOptions
{
    // 初始化开关 一次性加载
    private bool mInitFlag;

    // 设置数据
    private List<OptionsSys.sOptionsData> mOptionData = new List<OptionsSys.sOptionsData>();
    // 获取数据
    public List<OptionsSys.sOptionsData> OptionData { get { return mOptionData; } }

    // 初始化数据标志
    public bool InitFlag { get { return mInitFlag; } }
    // 武器Button
    private void Weapon()
    {
        // TicketKind is read when the button is pressed, not when the entry is built, so it
        // reflects whatever OptionsSys holds at click time.
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI((int)ItemSys.eEquipKind.Weapon,Singleton<OptionsSys>.Inst.TicketKind);
    }
    // 头盔Button
    private void Helmet()
    {
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI((int)ItemSys.eEquipKind.Helmet, Singleton<OptionsSys>.Inst.TicketKind);
    }
    // 铠甲Button
    private void Armor()
    {
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI((int)ItemSys.eEquipKind.Armor, Singleton<OptionsSys>.Inst.TicketKind);
    }
    // 石靴Button
    private void InnerArmor()
    {
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI((int)ItemSys.eEquipKind.InnerArmor, Singleton<OptionsSys>.Inst.TicketKind);
    }
    // 石冠Button
    private void Shoe()
    {
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI((int)ItemSys.eEquipKind.Shoe, Singleton<OptionsSys>.Inst.TicketKind);
    }
    // 护腕Button
    private void Treasure()
    {
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI((int)ItemSys.eEquipKind.Treasure,Singleton<OptionsSys>.Inst.TicketKind);
    }

    // 设置数据
    private void SetData()
    {
        // 判定是否有数据
        if (mInitFlag)
        {
            // Skips the rebuild while the list from an earlier InitData is still in place; CloseUI
            // clears this flag.
            return;
        }
        // 初始化禁用状态数据
        Singleton<OptionsSys>.Inst.InitDisableData();
        // 获取配置表强化物品字符串
        string tFormat = GText.Get(20860);
        // 获取武器柜训练屋开关状态是否开启
        if (Singleton<OptionsSys>.Inst.isDisable((byte)ItemSys.eItemKindRange.WeaponRangeStart_101))
        {
            // 将数据放入数据集
            Singleton<OptionsSys>.Inst.Add(ref mOptionData, string.Format(tFormat, GText.Get(20194)), Weapon);
        }
        // 获取头盔柜训练屋开关状态是否开启
        if (Singleton<OptionsSys>.Inst.isDisable((byte)ItemSys.eEquipKind.Helmet))
        {
            // 将数据放入数据集
            Singleton<OptionsSys>.Inst.Add(ref mOptionData, string.Format(tFormat, GText.Get(20195)), Helmet);
        }
        // 获取铠甲柜训练屋开关状态是否开启
        if (Singleton<OptionsSys>.Inst.isDisable((byte)ItemSys.eEquipKind.Armor))
        {
            // 将数据放入数据集
            Singleton<OptionsSys>.Inst.Add(ref mOptionData, string.Format(tFormat, GText.Get(20196)), Armor);
        }
        // 获取石靴柜训练屋开关状态是否开启
        if (Singleton<OptionsSys>.Inst.isDisable((byte)ItemSys.eEquipKind.InnerArmor))
        {
            // 将数据放入数据集
            Singleton<OptionsSys>.Inst.Add(ref mOptionData, string.Format(tFormat, GText.Get(20197)), InnerArmor);
        }
        // 获取石冠柜训练屋开关状态是否开启
        if (Singleton<OptionsSys>.Inst.isDisable((byte)ItemSys.eEquipKind.Shoe))
        {
            // 将数据放入数据集
            Singleton<OptionsSys>.Inst.Add(ref mOptionData, string.Format(tFormat, GText.Get(20198)), Shoe);
        }
        // 获取护腕柜训练屋开关状态是否开启
        if (Singleton<OptionsSys>.Inst.isDisable((byte)ItemSys.eEquipKind.Treasure))
        {
            // 将数据放入数据集
            Singleton<OptionsSys>.Inst.Add(ref mOptionData, string.Format(tFormat, GText.Get(20199)), Treasure);
        }

        // 数据加载完成
        mInitFlag = true;
    }

    // 初始化数据
    public void InitData()
    {
        // 设置数据
        SetData();
        // 设置标题
        Singleton<OptionsSys>.Inst.UI.SetTitle(20441);
        // 设置对于天鹤玛丽奥古丽内容
        Singleton<OptionsSys>.Inst.UI.SetNpcTalk(21136);
        // 设置icon图片
        Singleton<OptionsSys>.Inst.UI.SetNpcIcon("T_Ch_015");
        
    }

    // 返回上一级UI
    public void CloseUI()
    {
        // 返回上一级UI
        MonoSingleton<UGUIManager>.Inst.LastPage();
        // Cleared after LastPage so the next InitData runs SetData in full instead of returning
        // early.
        mInitFlag = false;

        // Emptied together with the flag so the rebuild starts from an empty list.
        mOptionData.Clear();
    }
}
