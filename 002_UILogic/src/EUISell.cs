/*
 * Assigns int codes to UI spend kinds. A member with no initializer takes the previous member's
 * value plus one. Whole runs such as PubWarrior1 to PubWarrior20 or ActBox_10 to ActBox_300
 * therefore hang from one explicit start. Other members jump forward and back, so declaration
 * order does not follow numeric order. Inserting a member inside an implicit run shifts every
 * later member of that run.
 */
using System;
using UnityEngine;

//Enum Start
public enum EUISell
{
    /// <summary>
    /// None is 0, the default of any unassigned EUISell field.
    /// </summary>
    None, //無
    //UI種類
    BuyPower,                   //購買體力
    SeekWarriorOne,             //尋寶一次 武將
    SeekWarriorTen,             //尋寶十次 武將
    PracticeGoldPay,            //訓練場直接付金
    RetroactiveSignIn = 9,      //補簽


    /// <summary>
    /// Explicit 5 restarts the count below RetroactiveSignIn's 9; PubWarrior is set to 7
    /// separately.
    /// </summary>
    MidasTouchOneTime = 5,      //點石就金一次
    PubWarrior = 7,             //酒館武將
    BuyBag = 11,                //購買額外背包容量
    /// <summary>
    /// BuyJailRoom is 12, one past BuyBag's 11.
    /// </summary>
    BuyJailRoom,                //購買牢房
    Auction = 17,               //拍賣
    TigerOneTime = 20,          //虎符一次
    /// <summary>
    /// Counting from TigerOneTime = 20, DragonOneTime is 21, TigerTenTime 22 and DragonTenTime 23.
    /// </summary>
    DragonOneTime,              //龍符一次
    TigerTenTime,               //虎符十次
    DragonTenTime,              //龍符十次
    BuyPractice = 28,           //武將修練券
    BuyPracticeRefresh,         //更新武將修練
    /// <summary>
    /// Starting at 38, the twenty pub entries run up to PubWarrior20 = 57.
    /// </summary>
    PubWarrior1 = 38,           //1-20號酒館武將
    PubWarrior2,
    PubWarrior3,
    PubWarrior4,
    PubWarrior5,
    PubWarrior6,
    PubWarrior7,
    PubWarrior8,
    PubWarrior9,
    PubWarrior10,
    PubWarrior11,
    PubWarrior12,
    PubWarrior13,
    PubWarrior14,
    PubWarrior15,
    PubWarrior16,
    PubWarrior17,
    PubWarrior18,
    PubWarrior19,
    PubWarrior20,
    /// <summary>
    /// Continues after PubWarrior20, so ContestAtk is 58 and MidasTouchPluralTimes is 61.
    /// </summary>
    ContestAtk,                 //比武購買服務次數
    ContestReFresh,             //比武更新對手
    GroupTeamMenuRefresh,       //組隊介面更新列表
    MidasTouchPluralTimes,      //點石就金多次
    /// <summary>
    /// ActBox_10 is 62, and the twelve ActBox members end at ActBox_300 = 73.
    /// </summary>
    ActBox_10,                  //使用十代金箱開啟寶藏
    ActBox_30,                  //使用三十代金箱開啟寶藏
    ActBox_50,                  //使用五十代金箱開啟寶藏
    ActBox_100,                 //使用百代金箱開啟寶藏
    ActBox_110,                 //使用百代+十代金箱開啟寶藏
    ActBox_130,                 //使用百代+三十代金箱開啟寶藏
    ActBox_150,                 //使用百代+五十代金箱開啟寶藏
    ActBox_200,                 //使用二百代金箱開啟寶藏
    ActBox_210,                 //使用二百代+十代金箱開啟寶藏
    ActBox_230,                 //使用二百代+三十代金箱開啟寶藏
    ActBox_250,                 //使用二百代+五十代金箱開啟寶藏
    ActBox_300,                 //使用三百代金箱開啟寶藏
    /// <summary>
    /// From 95 the formation members count up to FormationQuickR = 101.
    /// </summary>
    BuyMagic = 95,//購買魔氣
    FormationExpert,            //陣法設定鑰匙鍵
    FormationQuickL,            //陣法設定鑰匙鍵
    FormationTrain1Hr,          //陣法設定-訓練
    FormationTrain4Hr,          //陣法設定-訓練
    FormationTrain8Hr,          //陣法設定-訓練
    FormationQuickR,            //陣法設定鑰匙鍵
    TalentRestLv = 103,         //天賦點數
    /// <summary>
    /// TalentUpLv is 104, one past TalentRestLv.
    /// </summary>
    TalentUpLv,                 //天賦升級
    OfficeRankUp = 105,         //提升官職
    /// <summary>
    /// Explicit 81 falls back below the preceding members and starts the 81 to 94 block that ends
    /// at HirePrisonMan10.
    /// </summary>
    ChangeName = 81,

    //竹劍
    TourneyBuy = 82,
    TourneyClearCD = 83,

    Melting = 84,


    //1~10包
    HirePrisonMan1 = 85,
    HirePrisonMan2 = 86,
    HirePrisonMan3 = 87,
    HirePrisonMan4 = 88,
    HirePrisonMan5 = 89,
    HirePrisonMan6 = 90,
    HirePrisonMan7 = 91,
    HirePrisonMan8 = 92,
    HirePrisonMan9 = 93,
    HirePrisonMan10 = 94,

    ClearJobSkill = 103,
    FormationExpress = 106,
    EquipEvolution1 = 107,
    EquipEvolution2 = 108,
    EquipEvolution3 = 109,
    EquipEvolution4 = 110,
    EquipEvolution5 = 111,

    DonateMoney1 = 118,
    DonateMoney2 = 119,
    DonateMoney3 = 120,

    //1~10包
    CoinHirePrisonMan1 = 122,
    CoinHirePrisonMan2 = 123,
    CoinHirePrisonMan3 = 124,
    CoinHirePrisonMan4 = 125,
    CoinHirePrisonMan5 = 126,
    CoinHirePrisonMan6 = 127,
    CoinHirePrisonMan7 = 128,
    CoinHirePrisonMan8 = 129,
    CoinHirePrisonMan9 = 130,
    CoinHirePrisonMan10 = 131,

    PathTaskRefresh = 133,
    PathTaskSupport = 134,
    PahtTakExtend = 135,

    PorableShopTransfer = 136,
    CollectionSpend = 137,
    NotPorableShopItem = 138,

    /// <summary>
    /// 任務傳送
    /// </summary>
    MissionTeleport = 139,
    CardCombin1 = 140,
    CardCombin2 = 141,

    //連續重製時間
    ContinuousResetTime1 = 142,
    WarSupAptUp_Green = 143,
    WarSupAptUp_Blue = 144,
    WarSupAptUp_Purple = 145,

    //連續重製時間
    ContinuousResetTime2 = 146,
    ContinuousResetTime3 = 147,
    ContinuousResetTime4 = 148,
    ContinuousResetTime5 = 149,

    AttackCityChangeWarrior = 150,
    AttackCityAddBossHp = 151,

    BingoCoinCharge = 155,//賓果卡儲值
    WarSupLvUp_Green = 157,
    WarSupLvUp_Blue = 158,
    WarSupLvUp_Purple = 159,
    WarSupLvUp_Gold = 160,
    OpenLand = 161,
    FinishBuild = 162,
    RemoveBuild = 163,
    ProtectOneDay = 164,
    ProtectThreeDays = 165,


    ConsumerRankOne = 174,
    ConsumerRankTen = 175,
    //尋寶一次 
    OneSeekHeroAssembly1 = 176,
    OneSeekHeroAssembly2 = 177,
    OneSeekHeroAssembly3 = 178,
    OneSeekHeroAssembly4 = 179,
    OneSeekHeroAssembly5 = 180,
    OneSeekHeroAssembly6 = 181,
    //尋寶十次  
    TenSeekHeroAssembly1 = 182,
    TenSeekHeroAssembly2 = 183,
    TenSeekHeroAssembly3 = 184,
    TenSeekHeroAssembly4 = 185,
    TenSeekHeroAssembly5 = 186,
    TenSeekHeroAssembly6 = 187,
    //限時道具更新
    LimitedProductRefresh = 188,

    //寵物孵化器
    PetIncubator = 189,
    // 購買孵化器 - 格數      
    PetSlot = 190,
    
    //卡牌組合3-9
    CardCombin3  = 191,
    CardCombin4  = 192,
    CardCombin5  = 193,
    CardCombin6  = 194,
    CardCombin7  = 195,
    CardCombin8  = 196,
    CardCombin9  = 197,

    PetBornNow = 198,   //瞬間完成寵物孵化
    PetBuyStamina = 199, //寵物培育購買體力

    EmeraldStarlight = 200, //翠綠星光
    JobChange = 217,
    /// <summary>
    /// JobSkill1 is 218, one past JobChange's 217, yet JobSkill2 drops back to 201.
    /// </summary>
    JobSkill1 = 218,
    JobSkill2 = 201,
    JobSkill3 = 202,
    JobSkill4 = 203,
    JobSkill5 = 204,
    Page22_Lv_Update_Midas_1 = 205,
    /// <summary>
    /// The Page22 star members take one value each, from 206 to 211.
    /// </summary>
    Page22_Star_1 = 206,
    Page22_Star_2 = 207,
    Page22_Star_3 = 208,
    Page22_Star_4 = 209,
    Page22_Star_5 = 210,
    Page22_Star_6 = 211,
    Promote = 212,
    WarSupSlotRandom = 213,
    WarSupSlotUnlock = 214,
    WarriorExp = 215,
    WarriorLvUp = 216,
};
//Enum End
