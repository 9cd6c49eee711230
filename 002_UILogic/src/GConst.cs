/*
 * Holds the game's shared constants in one static class: project identity values read from
 * ProjectDataManager, limits and ids for roles, battles, items, pets and events, format strings
 * for times and icon names, Animator parameter hashes and Unity layer numbers. Callers read the
 * members directly. The only logic is the field initializers, which run once, in declaration
 * order, the first time a static field is touched. Values computed there, such as the project data
 * and DragMagnitude, do not follow later changes. Fields declared static without const or readonly
 * can be reassigned at runtime, and the elements of every array here can be changed by any caller.
 */
using UnityEngine;

public static partial class GConst
{
    /// <summary>
    /// Each project field calls ProjectDataManager.GetData() separately during type initialization
    /// and keeps that result for the life of the process. If the call throws or returns null, the
    /// initializer fails, and every later read of a GConst static field throws
    /// TypeInitializationException. Constants are copied into callers at compile time, so they stay
    /// readable.
    /// </summary>
    public static readonly string Project_Email = ProjectDataManager.GetData().Project_Email;

    public static readonly string Project_Name = ProjectDataManager.GetData().Project_Name;

    public static readonly string Product_Name = ProjectDataManager.GetData().Product_Name;

    public static readonly string Bundle_ID = ProjectDataManager.GetData().Bundle_ID;

    public static readonly string Project_HTTP_Address = ProjectDataManager.GetData().Project_HTTP_Address;

    public static readonly string Project_FTP_Address = ProjectDataManager.GetData().Project_FTP_Address;

    public static readonly string Bundle_Version_Name = ProjectDataManager.GetData().Bundle_Version_Name;

    public static readonly int Bundle_Version_Code = ProjectDataManager.GetData().Bundle_Version_Code;

    public static readonly int GAME_PLAYFORM = ProjectDataManager.GetData().GAME_PLAYFORM;

    public static readonly string GAME_LOADPATH = ProjectDataManager.GetData().GAME_LOADPATH;

    public static readonly string FacebookId = ProjectDataManager.GetData().FacebookId;

    public static readonly string FacebookName = ProjectDataManager.GetData().FacebookName;

    /// <summary>
    /// This works only because static initializers run in textual order and Project_Name is
    /// declared above. Moving this line above it would capture null.
    /// </summary>
    public static readonly string Project_FTP_Account = GConst.Project_Name;
    /// <summary>
    /// The compiler copies each const from here on into every call site. Changing one means
    /// rebuilding every assembly that uses it.
    /// </summary>
    public const string Project_Tools_Name = "TSM_Tools";
    public const string Project_FTP_Password = "CHANGEME";
    public const string Project_MainScene = "Assets/02.Scenes/Main.unity";
    public const string Project_EnCrypt_Key = "CHANGEME";
    public const string Project_EnCrypt_IV = "CHANGEIV";

    public const string SEMICONLON = ";";

    /// <summary>
    /// Stored as a byte, so the value cannot exceed 255.
    /// </summary>
    public const byte Project_WaitServerResponseTime = 30;

    #region [Time Const]

    /// <summary>
    /// The seconds-per-hour and seconds-per-day values follow from these: 60 × 60 = 3600 and 3600 ×
    /// 24 = 86400. They are written as separate literals, so editing one does not update the
    /// others.
    /// </summary>
    public const int SYSTEM_MIN_PRE_HOUR = 60; //hr

    public const int SYSTEM_HOUR_PRE_DAY = 24; //day

    public const int SYSTEM_SECOND_PRE_MIN = 60; //min

    public const int SYSTEM_SECOND_PRE_HOUR = 3600; //hr

    public const int SYSTEM_SECOND_PRE_DAY = 86400; //day

    /// <summary>
    /// These format strings are static but not readonly, so any assignment replaces them for every
    /// later caller. "{0:00}" pads an integer to at least two digits.
    /// string.Format(SYSTEM_TIMEGAP_HMS, 1, 5, 9) gives "01:05:09", while 125 still prints as
    /// "125".
    /// </summary>
    public static string SYSTEM_NOTIME_GAP = "0";
    
    public static string SYSTEM_TIMEGAP_S = "{0:00}s"; //second

    public static string SYSTEM_TIMEGAP_M = "{0:00}m";

    public static string SYSTEM_TIMEGAP_H = "{0:00}h";

    /// <summary>
    /// MS and HM hold the identical pattern. What they show depends only on which two values the
    /// caller passes.
    /// </summary>
    public static string SYSTEM_TIMEGAP_MS = "{0:00}:{1:00}";

    public static string SYSTEM_TIMEGAP_HM = "{0:00}:{1:00}";

    public static string SYSTEM_TIMEGAP_HMS = "{0:00}:{1:00}:{2:00}";

    /// <summary>
    /// Takes four values in order. (3, 7, 9, 5) gives "03/07 09:05".
    /// </summary>
    public static string SYSTEM_TIMEGAP_MDHM = "{0:00}/{1:00} {2:00}:{3:00}";

    /// <summary>
    /// The WITHSPACE variants put spaces around each colon. (4, 2) gives "04 : 02".
    /// </summary>
    public static string SYSTEM_TIMEGAP_MS_WITHSPACE = "{0:00} : {1:00}";

    public static string SYSTEM_TIMEGAP_HMS_WITHSPACE = "{0:00} : {1:00} : {2:00}";

    #endregion
    #region [ Camera Content Const ]

    /// <summary>
    /// Min and Max bound a range from 15 to 35. Camera_Ult_View lies outside it at 45.
    /// </summary>
    public const float Camera_Max_View = 35f;

    public const float Camera_Min_View = 15f;

    public const float Camera_Ult_View = 45;

    #endregion
    #region [ Role Content Const ]

    /// <summary>
    /// ROLE_BYTECOUNT is a ushort because 301 does not fit in a byte. The other three counts stay
    /// within byte's 255.
    /// </summary>
    public const ushort ROLE_BYTECOUNT = 301;

    public const byte ROLE_WORDCOUNT = 201;

    public const byte ROLE_DWORDCOUNT = 61;

    public const byte ROLE_TIMECOUNT = 41;

    public const byte Role_HairColor_Max = 9;

    public const ushort ROLE_APPEARANCE_MALE = 5;//男主角数據使用

    public const ushort ROLE_APPEARANCE_FEMALE = 6;//女主角數據使用

    public const ushort ROLE_ANIMATOR_MALE = 10001;

    public const ushort ROLE_ANIMATOR_FEMALE = 20001;

    /// <summary>
    /// StringToHash turns each Animator parameter name into the int id that Unity's Animator
    /// setters accept. Doing it once here means callers do not hash strings every frame. The names
    /// are case-sensitive and must match the controller's parameters exactly, since "atk" and "Atk"
    /// give different hashes.
    /// </summary>
    public static readonly int Animator_Boolean_Down = Animator.StringToHash("Down");

    public static readonly int Animator_Boolean_AttackEnd = Animator.StringToHash("atkend");

    public static readonly int Animator_Int_Attack = Animator.StringToHash("atk");

    public static readonly int Animator_Float_Speed = Animator.StringToHash("Speed");

    public static readonly int Animator_Float_IdleStatus = Animator.StringToHash("IdleStatus");

    public static readonly int Animator_Trigger_Hit = Animator.StringToHash("Hit");

    public static readonly int Animator_Trigger_Jump = Animator.StringToHash("Jump");

    public static readonly int Animator_Trigger_Dead = Animator.StringToHash("Dead");

    public static readonly int Animator_Trigger_Win = Animator.StringToHash("Win");

    public static readonly int Animator_Device_Act = Animator.StringToHash("MOB");

    public static readonly int Animator_Trigger_Fall = Animator.StringToHash("fall");

    /// <summary>
    /// These float values 0, 1 and 2 are static readonly rather than const. They are read through
    /// the type at runtime instead of being copied into callers.
    /// </summary>
    public static readonly float Animator_Idle = 0f;
    public static readonly float Animator_Ready = 1f;
    public static readonly float Animator_Weak = 2f;

    public const int Role_SpeedPercent = 500;

    public const float Role_Height = 3f;

    public const float Role_Radius = 0.5f;

    /// <summary>
    /// The walk speed of 8 sits exactly halfway between Role_MinSpeed (4) and Role_MaxSpeed (12).
    /// </summary>
    public const float Role_WalkSpeed = 8f;

    public const float Role_MinSpeed = 4f;

    public const float Role_MaxSpeed = 12f;

    public const float Role_EventColRadius = 0.7f;

    public const float Role_DetectNpcRadius = 4.5f;

    public const float ROLE_ANIMATOR_SPEED = 0.5f;

    public const int MAX_PLAYER_NAME_CHAR = 7;

    public const int MAX_BATTLE_SHOW_CHAR = 20;

    public const int Role_TweendShowSpeed = 8000;

    public const ushort Base_SceneLimit_No = 99;

    /// <summary>
    /// The offset is half the block size (45 / 2 = 22.5). It is a separate literal, so resizing
    /// blocks means updating both.
    /// </summary>
    public const float TERRAIN_BLOCK_SIZE = 45f;

    public const float TERRAIN_BLOCK_OFFSET_SIZE = 22.5f;

    public const float TERRAIN_BLOCK_TRANS_VALUE = 100f;

    public const int TERRAIN_BATTLE_BLOCK_NUM = 3;
    #endregion
    #region [ Model Const ]
    public const string MODEL_RES_LETTER = "C";

    #endregion
    #region [ HUD Const ]

    public const float HUD_MAX_HIGH = 5f;

    public const byte MAX_EFFECTSTATECOLUMN = 4;
    #endregion
    #region [ BattleQuest System ]

    #region [ Battle_Quest Content ]

    public const byte MAX_BATTLE_SKILL = 10;

    public const byte MAX_SKILL_COMMAND = 8;

    public const ushort CATCH_SKILL_ID = 251;

    public const ushort IDLE_SKILL_ID = 128;

    public const ushort SKILL_LV_UP_BASEMONEY = 350;

    /// <summary>
    /// Needs a ushort because 10000 exceeds the byte range.
    /// </summary>
    public const ushort MAX_SP_VALUE = 10000;

    /// <summary>
    /// Has the same value, 251, as CATCH_SKILL_ID, but it is a separate constant, so each can
    /// change on its own.
    /// </summary>
    public const ushort CATCH_ORDER_ID = 251;

    public const ushort MAX_ROUND = 255;

    /// <summary>
    /// Camp ids 0 and 1 cover exactly the indexes 0 to MAX_BATTLE_CAMP - 1. They can therefore
    /// index arrays sized by MAX_BATTLE_CAMP.
    /// </summary>
    public const byte MY_TEAM_CID = 0;

    public const byte RIVAL_TEAM_CID = 1;

    public const byte MAX_BATTLE_CAMP = 2;

    public const byte MAX_BATTLE_WAVE = 3;

    public const byte MAX_MY_TEAM_MAN_NUM = 6;

    /// <summary>
    /// The compiler folds this to 3 × 3 = 9. Raising MAX_BATTLE_WAVE updates it automatically, and
    /// the build fails if the product passes 255, because the target is a byte.
    /// </summary>
    public const byte MAX_CAMP_BATTLEPOINT_NUM = 3 * GConst.MAX_BATTLE_WAVE;

    public const float HP_CHANGE_TIME = 0.8f;

    #endregion
    #region [ Warrior Content ]

    public const byte MAX_EQUIP_NUM = 10;

    public const byte MAX_ROLE_SKILL = 5;

    public const byte MAX_WARRIOR_SKILL = 3;

    public const byte MAX_ROLE_TIES = 6;

    /// <summary>
    /// "0000" pads to four digits: 7 gives "H_0007". Larger numbers are not cut, so 12345 gives
    /// "H_12345".
    /// </summary>
    public const string WARRIOR_HEADICON_STRING = "H_{0:0000}";

    public static readonly string UNKNOWN_ICON_STR = "bk118";

    /// <summary>
    /// Pads to five digits. 65532 gives "Item_65532", the same text as ITEM_LOCK_ICON.
    /// </summary>
    public static readonly string ITEM_ICON_STR = "Item_{0:00000}";

    /// <summary>
    /// Two-digit padding: 3 gives "Emo_03".
    /// </summary>
    public static readonly string EMO_ICON_STR = "Emo_{0:00}";

    public static readonly string ITEM_ANIMATION = "ItemAni";

    public static readonly string ITEM_LOCK_ICON = "Item_65532";

    /// <summary>
    /// Matches the first entry of EQUIP_KIND_1.
    /// </summary>
    public const byte Equip_Start_Kind_Idx = 101;

    public const byte Num_Weapon_Kind = 9;

    public const byte Max_JobSkillTreeNum = 20;

    public const byte Max_ItemEffect_Num = 55;

    public const byte ItemEffectLine = 29;

    public const byte Num_PracticeMan = 3;

    public const byte Num_JobSkillNumInPage = 48;

    public const byte Num_JobSkillPage = 5;

    public const byte Ties_EXSkill_EffectNum = 103;

    public const byte Ties_Skill_EffectNum = 102;

    /// <summary>
    /// Matches the only entry of EQUIP_KIND_6.
    /// </summary>
    public const byte FormationUseKind = 151;

    public const byte Equip_DelTimesFlag = 254;

    /// <summary>
    /// readonly fixes only the array reference. Warrior_Max_Rank[i] = x still compiles and changes
    /// the value for every reader. Valid indexes are 0 to 4.
    /// </summary>
    public static readonly byte[] Warrior_Max_Rank = new byte[]{6, 6, 6, 7, 7};

    public const byte Player_Rank_WarID = 128;
    public const byte Player_Rank_CulID = 101;

    public const byte Warrior_Rank_WarID = 29;
    public const byte Warrior_Rank_CulID = 2;

    /// <summary>
    /// Works out to 29 - 2 = 27. Byte operands are promoted to int. The result fits back into a
    /// byte only because it is a constant in range, so making CulID larger than WarID would stop
    /// the build.
    /// </summary>
    public const byte RankRange = Warrior_Rank_WarID - Warrior_Rank_CulID;

    public const byte Max_JobNum = 9;

    public const byte PlayerWarRankUpIDRange = 100; // 戰士ID跟職業ID的個位數相差100

    public const byte Max_WarSup_Lv = 9; //每個戰士可學的被動技能

    public const byte EvoNeedItemNum = 255; //進化需要道具數量
    public const byte EvoNeedGoldItemNum = 1; //進化需要金錢道具數量

    public const byte EvoNeedLv = 60; //進化需要等級

    public const ushort WarriorOfficePayCoin = 10000; //戰士學院花費

    #endregion
    #region [ Equip Content ]

    /// <summary>
    /// A single ItemInfo is created at type initialization and handed to every reader of this
    /// field.
    /// </summary>
    public static readonly ItemInfo ITEMINFO_EMPTY = new ItemInfo();

    #endregion
    #region [ Role Extari Content ]

    public const byte Max_PlayerDynamic = 100;

    /// <summary>
    /// A ushort because 1024 exceeds the byte range.
    /// </summary>
    public const ushort Max_PlayerFlag = 1024;

    public const byte Max_ServerDynamic = 20;

    public const byte Max_WarriorAppearance = 3;

    public const byte Max_GameFunctionNumber = 8;

    public const ushort Max_StageAttack = 512;

    public const ushort Max_StageAchieve = 512;

    public const ushort Max_CollectionCount = 50;

    #endregion
    #region [ Game Flag Clear ]

    //DayClear
    public const int Clear_DayFlag_Start = 7001;
    /// <summary>
    /// The three static clear ranges run end to end: day 7001–7900, month 7901–8000, week
    /// 8001–8100. Month sits between day and week, and any new range must avoid all three.
    /// </summary>
    public const int Clear_DayFlag_End = 7900;

    //WeekClear
    public const int Clear_WeekFlag_Start = 8001;
    public const int Clear_WeekFlag_End = 8100;

    //MonthClear
    public const int Clear_MonthFlag_Start = 7901;
    public const int Clear_MonthFlag_End = 8000;

    //DayDynmicClear
    public const int Clear_DayDynamicFlag_Start = 1001;
    /// <summary>
    /// The dynamic clear ranges also run end to end without gaps: day 1001–2000, week 2001–2950,
    /// month 2951–3000.
    /// </summary>
    public const int Clear_DayDynamicFlag_End = 2000;

    //WeekDynamicClear
    public const int Clear_WeekDynamicFlag_Start = 2001;
    public const int Clear_WeekDynamicFlag_End = 2950;

    //MonthDynamicClear
    public const int Clear_MonthDynamicFlag_Start = 2951;
    public const int Clear_MonthDynamicFlag_End = 3000;

    //MonthClear內數值計算
    public const int Clear_CountByteMonthFlag_Start = 181;
    public const int Clear_CountByteMonthFlag_End = 200;

    

    #endregion
    /// <summary>
    /// Player Equip Effect Level
    /// </summary>
    #region
    public const int Player_EquipEffect_1 = 30;
    public const int Player_EquipEffect_2 = 60;
    public const int Player_EquipEffect_3 = 90;
    /// <summary>
    /// Each effect number pairs with the threshold of the same suffix: 30 with 4038, 60 with 4039,
    /// 90 with 4040. The pairs are only linked by name, so editing one side means editing the
    /// other.
    /// </summary>
    public const int Player_EquipEffectNo_1 = 4038;
    public const int Player_EquipEffectNo_2 = 4039;
    public const int Player_EquipEffectNo_3 = 4040;
    #endregion
    #region [ Player War Content ]

    public const int War_Nation_Type_All = 10;

    public const byte WarSupSecondOpenLv = 38; //戰力副本開啟等級

    #endregion
    #region [ Warrior Group Content ]

    /// <summary>
    /// The fields in this region are static but neither const nor readonly. Any code can reassign
    /// them at runtime, and every reader sees the new value.
    /// </summary>
    public static ushort Max_GETWARRIORNUM = 200;

    public static byte Num_BattlePosAy = 3;

    public static byte Num_BattleFormation = 6;

    public static byte Num_FormationLvUpslot = 2;

    #endregion
    #endregion
    #region [ Equipment ]

    /// <summary>
    /// C_FlagAy[i] equals 1 &lt;&lt; i for i from 0 to 7, giving one mask per bit of a byte. (b
    /// &amp; C_FlagAy[3]) != 0 tests the bit worth 8. The array is not readonly and its entries can
    /// be overwritten.
    /// </summary>
    public static byte[] C_FlagAy = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };

    public static readonly byte MAX_ITEM_ADD_ATTR = 4; //物品的屬性數值最多可以增加的個數

    public static readonly byte MAX_ITEM_BASEVALUE = 2; //物品上的數值

    public static readonly byte MAX_ITEM_FEATURES = 2; //物品的特性數量

    public static readonly byte MAX_ITEM_SOURCE = 2; //物品的來源

    public static readonly byte MAX_WEAPON_KIND = 8; //武器種類

    public static readonly byte MAX_FORMATION_BOOK = 5; //陣型寶典數量

    public static readonly byte MAX_ITEM_VALUE_KIND = 50; //物品數值最多可以改成多少種類的數值

    public static readonly byte MAX_RANK_LV = 7;

    public static readonly ushort GET_MAGIC_ITEM = 6512;//得到神奇藥水

    /// <summary>
    /// Eight entries, so valid indexes are 0 to 7.
    /// </summary>
    public static readonly float[] RISING_STAR_AY = { 0, 0.25f, 0.5f, 0.75f, 1, 1.3f, 1.6f, 2 };

    /// <summary>
    /// Seven entries. The largest, 200, still fits in a byte.
    /// </summary>
    public static readonly byte[] EQUIP_POINT = { 0, 20, 60, 100, 140, 160, 200 };

    public static readonly byte[] EQUIP_KIND_1 = { 101, 102, 103, 104, 105, 106, 107, 108, 109 }; //武器

    public static readonly byte[] EQUIP_KIND_2 = { 110, 111, 113 }; //防具

    public static readonly byte[] EQUIP_KIND_3 = { 112 }; //飾品

    public static readonly byte[] EQUIP_KIND_4 = { 114 }; //寶物(GN)

    public static readonly byte[] EQUIP_KIND_5 = { 115 }; //寶石

    public static readonly byte[] EQUIP_KIND_6 = { 151 }; //陣型寶典

    /// <summary>
    /// This is kinds 1 through 5 joined in that order, so 113 comes before 112 and the list is not
    /// sorted. KIND_6 (151) is left out. Adding a kind to one of the first five arrays needs the
    /// same edit here.
    /// </summary>
    public static readonly byte[] EQUIP_KIND_7 = { 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 113, 112, 114, 115 }; //裝備

    /// <summary>
    /// Equals the 20 entries in GROW_ATK_DEF and GROW_VALUE, so their indexes run from 0 to 19. The
    /// two tables hold the same numbers but are separate arrays.
    /// </summary>
    public static byte MAX_ITEM_GROWLV = 20;

    public static byte MAX_ITEM_COLOR = 5;

    public static byte MAX_ITEM_GROWKIND = 2;

    public static byte[] GROW_ATK_DEF = { 10, 10, 10, 10, 10, 10, 15, 15, 15, 15, 15, 15, 20, 20, 25, 25, 30, 30, 30, 30 };

    public static byte[] GROW_VALUE = { 10, 10, 10, 10, 10, 10, 15, 15, 15, 15, 15, 15, 20, 20, 25, 25, 30, 30, 30, 30 };

    public static byte MAX_EQUIPSET_AY = 5;

    public static byte MAX_EQUIPSET_VALUE_AY = 4;

    public static byte MAX_RANDOMVALUE_NUM = 12;

    public static byte Max_EvoLevel = 3;

    public static byte Num_GroupSkill = 3;

    public static byte Num_BaseSkill = 2;

    public static byte Num_BattleOrder = 4;

    public static byte Num_ArmorKind = 3;

    public static byte Num_BaseValueKind = 6;

    public static byte MAX_PLAYER_WARRIOR_ID = 10;

    public static byte WARRIOR_TALKINFO_NUM = 4;

    /// <summary>
    /// Starts as six zeros. Every lookup returns 0 until something assigns the entries.
    /// </summary>
    public static byte[] FormationLimitByPlayerLv = new byte[6];

    /// <summary>
    /// Five limits rising in steps of 50, from 0 to 200.
    /// </summary>
    public static ushort[] TALENT_NEED_PAGE_LIMIT = new ushort[]
    {
        0,
        50,
        100,
        150,
        200
    };

    public static byte[] SkillOpenByOff = new byte[]{1,1,1};

    public static ushort MAX_WARRIOR_SKILL_LV = 300;

    /// <summary>
    /// Friend_Hepls_Kind and Friend_Hepls_Value have the same 5 by 2 shape, so any row and column
    /// valid in one is valid in the other.
    /// </summary>
    public static byte[,] Friend_Hepls_Kind = new byte[,] { { 4, 5 }, { 1, 5 }, { 2, 5 }, { 3, 5 }, { 1, 2 } };

    public static byte[,] Friend_Hepls_Value = new byte[,] { { 5, 2 }, { 4, 3 }, { 4, 3 }, { 5, 2 }, { 2, 2 } };

    /// <summary>
    /// The stated size 12 must equal the number of initializers, or the compiler rejects the array.
    /// Adding an entry means raising the size too.
    /// </summary>
    public static EUISell[] DAILYEVENT_CONSUME_ID = new EUISell[12]
    {
        EUISell.ActBox_10,EUISell.ActBox_30,EUISell.ActBox_50,EUISell.ActBox_100,
        EUISell.ActBox_110,EUISell.ActBox_130,EUISell.ActBox_150,EUISell.ActBox_200,
        EUISell.ActBox_210,EUISell.ActBox_230,EUISell.ActBox_250,EUISell.ActBox_300
    };

    #region [ PetData ]
    /// <summary>
    /// Three entries, rising by 10.
    /// </summary>
    public static readonly byte[] PET_MAX_GROW_LEVEL = { 10, 20, 30 };

    public const byte PET_MAX_NUM = 15;

    public const byte PET_MAX_EVOLUTION = 2;

    public const byte PET_MAX_RANK = 7;
    #endregion


    #region [ Mission ]

    /// <summary>
    /// The stated size 5 must match the five ids listed, or the build fails.
    /// </summary>
    public static readonly ushort[] FEEDBOBO_ID = new ushort[5] { 11001, 11002, 11003, 11004, 11005 }; //注意！餵寶寶npcID有順序，第一個必須一般寶寶,第二個為寵物寶寶,第三個為魔王寶寶

    public const uint MissionCompleteReward = 28021; // 完成獎Mail
    public const byte MAX_PRIZE_REWARD_NUM = 20;

    #endregion
    #endregion
    #region [ Event & Control ]

    /// <summary>
    /// Computed once, at type initialization, from the screen width at that moment: 1024 px gives
    /// 40, 2048 gives 80, 768 gives 30. Dividing by 1024f forces float division; integer division
    /// would give 0 on any screen narrower than 1024. Later resolution changes do not update it.
    /// </summary>
    public readonly static float DragMagnitude = 40 * (Screen.width / 1024f);

    public const float InputEventTrigDistance = 2.5f;

    public const float InputPlayerTrigDistance = 6f;

    #endregion
    #region [ Talk Client Const ]

    public const int MaxTalkButtonNum = 7;

    /// <summary>
    /// 最大的氣泡時間
    /// </summary>
    public const int MAX_BUBBLETALK_SEC = 30000;

    public const int MIN_TEXT_DATA = 20000;

    public const int MAX_TEXT_DATA = 1000000;

    #endregion
    #region [ Stage Content ]

    public const byte StageMaxStar = 3;

    public const byte MAX_STORE_TIME = 2;
    #endregion
    #region [ LandMine Content ]

    public const float PressTime = 0.4f;

    public const byte MAX_LANDMINE_KIND = 3;

    #endregion
    #region [ ] //Unity 所使用的Layer對應編號

    /// <summary>
    /// Unity layer indexes run from 0 to 31. Layers 0, 1, 2, 4 and 5 are Unity's built-in layers.
    /// Those from 8 up must match the project's Tags and Layers settings. For a LayerMask, shift
    /// the index: 1 &lt;&lt; Unity_Layer_HUD = 4096.
    /// </summary>
    public const int Unity_Layer_Default = 0;

    public const int Unity_Layer_TransparentFX = 1;

    public const int Unity_Layer_IgnoreRaycast = 2;

    public const int Unity_Layer_Water = 4;

    public const int Unity_Layer_UI = 5;

    public const int Unity_Layer_Building = 8;

    public const int Unity_Layer_LayerPlayer = 9;

    public const int Unity_Layer_Minimap = 10;

    public const int Unity_Layer_Ult = 11;

    public const int Unity_Layer_HUD = 12;

    public const int Unity_Layer_Floor = 30;

    #endregion
    #region [ Login Account Const ]
    public const byte Game_Account_Max = 3;

    public const byte Game_Account_Server_Max = 2;
    #endregion
    #region [Hotkey]
    public const byte Game_FunctionHotKey_Max = 10;
    #endregion
    #region [ Game Client Memory Save]
    public const byte Game_ClientSave_Max = 10;
    #endregion

    #region [ Contest Const ]
    public const byte MAX_CONTEST_RIVAL_NUM = 3;

    public const ushort CONTEST_REQUIRE_LEVEL = 20;
    #endregion
    #region [ Sweep ]
    public const byte MAX_RewardBox = 3;

    #endregion
    #region [ Dungeon ]

    public const byte Max_Teammate = 2;

    /// <summary>
    /// Written as the literal 3 rather than 1 + Max_Teammate, so changing the teammate count means
    /// changing both.
    /// </summary>
    public const byte Max_TeamPlayer = 3; //玩家隊伍1+隊友2

    public const byte Max_DungeonFormation = 6;//一場副本6個陣型

    public const byte DungeonEndWaitTime = 15;//戰鬥結束到出現結算畫面的時間差

    #endregion

    #region [ Celebration]

    public const int CELEBRATION_LABEL_COUNT = 20;

    public const int CELEBRATION_SPRITE_COUNT = 30;

    public const int CELEBRATION_ITEM_COUNT = 8;

    public const int CELEBRATION_RAWIMAGE_COUNT = 5;

    public const int CELEBRATION_MASK_COUNT = 1;

    public const int CELEBRATION_BUTTON_COUNT = 5;

    #endregion

    #region [ fashion setting]

    /// <summary>
    /// 圖片讀取存在cache的時間
    /// </summary>
    public const float IMAGE_COLOR_DELAYTIME = 2f;

    #endregion

    #region [ Report ]
    public const int Max_Report = 3;
    #endregion

    #region [ ActiveEvent ]

    public const byte MAX_ACTIVE_VALUE = 11;

    #endregion

    #region [ Daily Event ]

    public const byte DAILYEVENT_VIP_LIMIT = 7;

    public const int DAILYEVENT_PRIZE_SIZE = 4;

    public const ushort DAILYEVENT_PRIZE_ID = 6;

    #endregion

    #region [ TalkEvent ]

    public const float LockNearNpcDistance = 2.5f;

    public const float MinTouchMoveValue = 10f;

    /// <summary>
    /// Equals MinTouchMoveValue squared (10² = 100). This allows comparison against a squared
    /// length such as Vector2.sqrMagnitude without taking a square root. Change both together.
    /// </summary>
    public const float SqrMinTouchMoveValue = 100f;

    public const string PlayerInfoSpriteName = "bk125";

    /// <summary>
    /// Uses the same sprite name, "bk088", as NpcPvpSpriteName.
    /// </summary>
    public const string PlayerPvPSpriteName = "bk088";

    public const string NpcInfoSpriteName = "bk222";

    public const string NpcPvpSpriteName = "bk088";

    #endregion

    #region [ DailyMission ]
    public const ushort DAILY_SIGNIN = 1;
    public const ushort ONLINEPRIZZE = 20;
    //餵寶寶
    public const ushort FEEDBOBO_ACTID = 19;
    public const int FEEDBOBO_ACTTIME = 30;
    public const float FEEDBOBO_STATETIME = 3;
    #endregion

    #region [ ExternalState ]
    public const int MAX_STATE_GROUP = 20;
    public const int STATE_GROUP_START = 100;
    public const int STATE_KIND_START = 30;
    public const byte STATE_GROUP_ADD_SPEED = 2;
    public const byte STATE_GROUP_LESS_SPEED = 14;
    public const string SPOTLIGHT = "T_002";
    /// <summary>
    /// Filling {0} with "029" gives "T_Ch_029", the same text as HeroAssemblySignboard.
    /// </summary>
    public const string CHARACTER_IMAGE_FROMAT = "T_Ch_{0}";
    public const string BG_NAME = "T_015";
    public const string NpcTitleSpriteName = "Appe_001";
    public const ushort NewHandBattleEndFlag = 1996;
    #endregion

    #region [ OnlineGetPrize ]
    public const uint OnLinePrizeRewardID = 220024;
    public const uint CongradulationID = 220025;
    public const uint FinishFlipGetReward = 220026;
    public const int GetCardAudio = 1019;
    public const int NoGetCardAudio = 1016;

    public const ushort OnLinePrizeSpecial_ActId = 21;

    #endregion
    #region [ Post ]
    public const string PlayerSprite = "bk165";
    #endregion
    #region [ FollowWarrior ]

    public const float FollowDistance = 2f;
    public const float FollowOutOfRange = 8f;
    public const byte Max_ShowFollowWarrior = 2;
    #endregion

    #region [ NewHand ]
    /// <summary>
    /// 65535 is ushort.MaxValue, the largest value the type holds.
    /// </summary>
    public const ushort EventNotifyRunNewHand = 65535;
    #endregion
    #region [ Card Match ]
    public const byte MaxCard = 255;
    /// <summary>
    /// An empty formation slot (WIdx) or no warrior index.
    /// </summary>
    public const byte INVALID_INDEX = byte.MaxValue;
    public const byte Max_CardLv = 4;
    public const byte MAX_ADDITEMMAIL = 4;
    #endregion
    #region [ Celebration ]
    public const ushort BaDoYaoModelID = 11002;

    public const int BaDoYaoShowModelIndex = 10;
    public const ushort First7DayID = 22;
    #endregion
    #region [Event]
    public const ushort ActiveEventID = 65;
    #endregion
    #region [RY]
    /// <summary>
    /// DateTime ticks, in 100-nanosecond units, at the Unix epoch. (DateTime.UtcNow.Ticks -
    /// UnixTimestampBase) / 10000000 gives Unix seconds.
    /// </summary>
    public const long UnixTimestampBase = 621355968000000000;
    public const string ReYunAppID = "YOUR_REYUN_APP_ID";
    public const uint ReYunEventEconomyID = 162454;
    public const uint ReYunEventEconomyName = 162475;
    public const uint ReYunEventEconomyItemID = 162450;
    public const uint ReYunEventEconomyItemName = 162452;
    public const uint ReYunEventEconomyCount = 162453;
    public const uint ReYunEventEconomyPriceKind = 162660;
    public const uint ReYunEventEconomyTotalPrice = 162661;
    #endregion
    #region [ Warrior Track ]
    public const ushort COUNTRY_SUM_TIME_FLAG = 1081;
    public const ushort COUNTRY_NOW_TIME_FLAG = 1080;
    public const ushort COUNTRY_TRANSFER_IDX = 10062;
    public const ushort COUNTRY_DEFAULT_FLAG = 12001;
    public const byte COUNTRY_A_CYCLE_MAX = 8;
    public const ushort MISSION_LV_MAX = 60000;

    #endregion
    #region [Common]
    public const int Male = 0;
    public const int Female = 1;
    #endregion

    #region [Assembly]
        public const string HeroAssemblyBG = "T_059";
        public const string HeroAssemblySignboard= "T_Ch_029";
        /// <summary>
        /// {0} has no padding, so 2 gives "T_065_2".
        /// </summary>
        public const string BannerName= "T_065_{0}";
        /// <summary>
        /// Six consecutive ids from 119 to 124. Only the array reference is readonly.
        /// </summary>
        public readonly static ushort[] HeroAssemblyActidxAy = {119,120,121,122,123,124};
    #endregion

    #region [Ationcredit]
        public const byte CertainlyTime = 10;
    #endregion
    #region [WarriorGroup]
    public const int WarriorGroup_Max_RowUnit = 8;
    #endregion
    #region [ChannelName]
    public const string UnknowChannelName = "unknow";
    #endregion
    #region [ PlatformName ]
    public static readonly string AndroidManifestPath = "Assets/Plugins/Android/AndroidManifest.xml";
    #endregion
    #region [ Screen ]
    public const float AspectRatio19By9 = 2f;
    #endregion

    #region [ Device ]
    /// <summary>
    /// The leading slash lets the name be appended straight onto a directory path that has no
    /// trailing separator. Path.Combine would treat it as rooted and return it alone.
    /// </summary>
    public const string DEVICE_FILE_NAME = "/TSM5_Device_Data.dat";
    /// <summary>
    /// Equals the fourteen step-name strings that follow in this region.
    /// </summary>
    public const int NUMBER_OF_DATA = 14;
    /// <summary>
    /// Each prefix ends in an underscore. Appending an id gives keys such as "player_5", "user_5"
    /// and "account_5", which stay distinct.
    /// </summary>
    public const string PLAYER_INDEX_LEVEL_ONE = "player_";
    public const string USER_INDEX_LEVEL_TWO = "user_";
    public const string ACCOUNT_INDEX_LEVEL_TWO = "account_";
    /// <summary>
    /// activate
    /// </summary>
    public const string ACTIVATE = "activate";
    /// <summary>
    /// popup
    /// </summary>
    public const string POPUP = "popup";
    /// <summary>
    /// loading
    /// </summary>
    public const string LOADING = "loading";
    /// <summary>
    /// bulletin
    /// </summary>
    public const string BULLETIN = "bulletin";
    /// <summary>
    /// createaccount
    /// </summary>
    public const string CREATE_ACCOUNT = "createaccount";
    /// <summary>
    /// cganime
    /// </summary>
    public const string CG_ANIME = "cganime";
    /// <summary>
    /// createcharacter
    /// </summary>
    public const string CREATE_CHARACTER = "createcharacter";
    /// <summary>
    /// tutorial
    /// </summary>
    public const string TUTORIAL = "tutorial";
    /// <summary>
    /// tutorialbattle
    /// </summary>
    public const string TUTORIAL_BATTLE = "tutorialbattle";
    /// <summary>
    /// endingtutorial
    /// </summary>
    public const string ENDING_TUTORIAL = "endingtutorial";
    /// <summary>
    /// prepare
    /// </summary>
    public const string PREPARE = "prepare";
    /// <summary>
    /// skip
    /// </summary>
    public const string SKIP = "skip";
    /// <summary>
    /// continue
    /// </summary>
    public const string CONTINUE = "continue";
    /// <summary>
    /// nextguide
    /// </summary>
    public const string NEXT_GUIDE = "nextguide";

    #endregion

    #region [ CleanBag ]
    public static ushort BASE_BAG_NUM = 72;
    #endregion
    #region [ Four Country ]
    /// <summary>
    /// A 4 by 5 table whose values rise along each row. The largest, 21300, fits within ushort's
    /// 65535.
    /// </summary>
    public static ushort[,] FORMATION_NEED_EXP = new ushort[4,5] {{150, 450, 1050, 1500, 2250}, { 900, 1800, 3000, 4500, 6000 }, {1800, 3600, 6000, 9000, 12000 }, { 2700, 5400, 9300, 15300 ,21300 } };

    #endregion
    #region [ Warrior ]
    /// <summary>
    /// Uses uint because values of 100000 and above exceed ushort's range.
    /// </summary>
    public static uint[] WarSupNeedWarriorExp = new uint[] { 100000, 300000, 500000 };
    #endregion

    #region [ ClientSave ]
    public static byte BAG_EXTEND_SIZE_FOR_VIP = 8;
    public static byte BAG_EXTEND_SIZE_FOR_NORMAL = 4;
    public static byte BAG_EXTEND_TEMP = 12;
    #endregion
}
