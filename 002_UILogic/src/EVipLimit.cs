using System;
using UnityEngine;

//Enum Start
public enum EVipLimit
{
    /// <summary>
    /// Noen is 0. Members take 1 to 12 in order. AutoContinu is set to 14, so 13 has no member.
    /// </summary>
    Noen,
    MagicBox,           //魔法箱1~2
    MoreLvUp,           //夥伴累積升級單次最大升級次數
    BuyGrowing,         //點兵
    WarriorVipPrize,    //武將VIP獎勵
    SpendPrizeByDay,    //每日消費連動獎券
    BuyActivePrize,     //限量販售
    AddPowerByBoBo,     //菩提子回復體力額外
    StageMoreClean,     //副本掃蕩模式1~2
    SkipBattle,         //跳過戰鬥
    Transaction,        //自動拍賣交易
    AutoSayHi,          //自動打招呼
    AutoEatBoBo,        //自動使用菩提子
    AutoContinu = 14    //連續戰鬥
}
//Enum End
