/***************************************
 * 该文件通过工具生成，请勿修改  *
 * **************************************/
/// <summary>
/// 号角索引
/// </summary>
public enum CelID
{
	/// <summary>
	/// None = 0 is what a zero-filled field reads as, and it means no entry. The named entries
	/// start at 1.
	/// </summary>
	None = 0,
	//公共
	LevelPrize = 1, //等级礼包
	SignInPrize = 2, //每日礼包
	GrowUpPlan = 3, //成长计划
	SevenStar = 4, //七星礼包
	VipPrize = 5, //VIP礼包
	MonthCard = 6, //月卡
	LevelLimited = 7, //等级限购
	CountType1 = 8, //数值类普通触发1
	CountType2 = 9, //数值类普通触发2
	CountType3 = 10, //数值类普通触发3
	CountType4 = 11, //数值类普通触发4
	CountType5 = 12, //数值类普通触发5
	ArchType1 = 13, //成就类普通触发1
	ArchType2 = 14, //成就类普通触发2
	ArchType3 = 15, //成就类普通触发3
	ArchType4 = 16, //成就类普通触发4
	ArchType5 = 17, //成就类普通触发5
	Exchange = 18, //天降好礼兑换
	Brave = 19, //开服勇者基金
	BackstageCountType1 = 20, //后台配置数值类1
	BackstageCountType2 = 21, //后台配置数值类2
	BackstageCountType3 = 22, //后台配置数值类3
	BackstageCountType4 = 23, //后台配置数值类4
	BackstageCountType5 = 24, //后台配置数值类5
	BackstageCountType6 = 25, //后台配置数值类6
	BackstageCountType7 = 26, //后台配置数值类7
	BackstageCountType8 = 27, //后台配置数值类8
	BackstageCountType9 = 28, //后台配置数值类9
	BackstageCountType10 = 29, //后台配置数值类10
	BackstageArchType1 = 30, //后台配置成就类1
	BackstageArchType2 = 31, //后台配置成就类2
	BackstageArchType3 = 32, //后台配置成就类3
	BackstageArchType4 = 33, //后台配置成就类4
	BackstageArchType5 = 34, //后台配置成就类5
	BackstageArchType6 = 35, //后台配置成就类6
	BackstageArchType7 = 36, //后台配置成就类7
	BackstageArchType8 = 37, //后台配置成就类8
	//38、39、40、41、42、43留给原来的活动
	//月卡类
	MonthCard1 = 44, //月卡兑换：不良人
	/// <summary>
	/// The month card entries run from 44 to 48, directly after the reserved block 38 to 43.
	/// </summary>
	MonthCard2 = 45, //月卡兑换：超能哪吒
	MonthCard3 = 46, //月卡兑换：小龙女
	MonthCard4 = 47, //月卡兑换：覆龙
	MonthCard5 = 48, //月卡兑换：紫燕
	//Up73数值类触发
	BackstageCountType11 = 49, //后台配置数值类11
	/// <summary>
	/// The second back-office block carries on from 49. Count-type entries 11 to 20 take 49 to 58,
	/// and achievement-type entries 9 to 11 take 59 to 61.
	/// </summary>
	BackstageCountType12 = 50, //后台配置数值类12
	BackstageCountType13 = 51, //后台配置数值类13
	BackstageCountType14 = 52, //后台配置数值类14
	BackstageCountType15 = 53, //后台配置数值类15
	BackstageCountType16 = 54, //后台配置数值类16
	BackstageCountType17 = 55, //后台配置数值类17
	BackstageCountType18 = 56, //后台配置数值类18
	BackstageCountType19 = 57, //后台配置数值类19
	BackstageCountType20 = 58, //后台配置数值类20
	/// <summary>
	/// BackstageArchType9 = 59 continues the achievement run that ended at BackstageArchType8 = 37
	/// in the first block.
	/// </summary>
	BackstageArchType9 = 59, //后台配置成就类9 
	BackstageArchType10 = 60, //后台配置成就类10
	BackstageArchType11 = 61, //后台配置成就类11
}
/// <summary>
/// 连接操作类型
/// </summary>
public enum ConnectionType
{
	/// <summary>
	/// Connection is 0, so default(ConnectionType) is Connection. ModifyNode is 1.
	/// </summary>
	Connection = 0,	//连接
	ModifyNode,	//修改连接节点
}
/// <summary>
/// 模型数据结构体
/// </summary>
public struct CopyedModel
{
	/// <summary>
	/// Both fields are reference types, so a default CopyedModel holds null for each. Check them
	/// before use.
	/// </summary>
	public UnityEngine.GameObject modelObj;
	public UnityEngine.SkinnedMeshRenderer mesh;
}
/// <summary>
/// 数据版本比较结构体
/// </summary>
public struct DataCompare
{
	/// <summary>
	/// The version strings are null in a default DataCompare.
	/// </summary>
	public string OldDataVer;
	public string NewDataVer;
}
/// <summary>
/// 画中画面板监听回调接口
/// </summary>
public interface DrawActivityOnResult
{
	/// <summary>
	/// 完成绘画的回调方法
	/// </summary>
	void onDrawActivityResult(byte[] result);
	//绘画取消的回调方法
	void onDrawActivityCanceled();
}
/// <summary>
/// 画板组件回调
/// </summary>
public interface DrawingAreaOnResult
{
	/// <summary>
	/// Implementers receive the finished drawing as a byte array through the result callback. The
	/// second callback takes no arguments.
	/// </summary>
	void onDrawingAreaResult(byte[] result);
	void onDrawingAreaCanvasInitialized();
}
/// <summary>
/// 各种第三方登录账号类型
/// </summary>
public enum EAccount : byte
{
	/// <summary>
	/// 自定义的登录账号
	/// </summary>
	Custom,
	/// <summary>
	/// Facebook
	/// </summary>
	Facebook,
	/// <summary>
	/// 推特
	/// </summary>
	Twitter,
	/// <summary>
	/// 代理
	/// </summary>
	App01,
	/// <summary>
	/// 游客登录
	/// </summary>
	Guest,
	/// <summary>
	/// QQ登录
	/// </summary>
	QQ,
	/// <summary>
	///（GM详情界面打开模型窗口的专用账号）
	/// </summary>
	Gameview,
}
/// <summary>
/// 动作类型
/// </summary>
public enum EActNumber : byte
{
	/// <summary>
	/// 静止
	/// </summary>
	Idle,
	/// <summary>
	/// 准备
	/// </summary>
	Ready,
	/// <summary>
	/// 跑
	/// </summary>
	Run,
	/// <summary>
	/// 施法
	/// </summary>
	Chant,
	/// <summary>
	/// 技能
	/// </summary>
	Cast,
	/// <summary>
	/// 跳
	/// </summary>
	Jump,
	/// <summary>
	/// 受击
	/// </summary>
	Hit,
	/// <summary>
	/// 死亡
	/// </summary>
	Dead,
	/// <summary>
	/// Attack1 gets the implicit value 8, after Dead = 7. Attack2 and Attack3 are 12 and 13,
	/// because Vitory, Weak and Walk sit between them.
	/// </summary>
	Attack1,
	/// <summary>
	/// 胜利
	/// </summary>
	Vitory,
	/// <summary>
	/// 弱
	/// </summary>
	Weak,
	/// <summary>
	/// 走
	/// </summary>
	Walk,
	/// <summary>
	/// Attack2 = 12 and Attack3 = 13 here, but 10 and 11 in EPlayAniType. The two animation enums
	/// use different orders, so a numeric cast between them maps to a different action.
	/// </summary>
	Attack2,
	Attack3,
	/// <summary>
	/// 跑位平砍
	/// </summary>
	MoveAttack,
	/// <summary>
	/// 大招
	/// </summary>
	Ultimate,
	/// <summary>
	/// 躺下
	/// </summary>
	LieDown
}
/// <summary>
/// 活动集合门种类
/// </summary>
public enum EActiveDoorKind
{
	/// <summary>
	/// 无
	/// </summary>
	None,
	/// <summary>
	/// 仙界福利
	/// </summary>
	Welfare,
	/// <summary>
	/// 奇遇空间
	/// </summary>
	Adventure,
	/// <summary>
	/// 竞技神器
	/// </summary>
	Sports,
}
/// <summary>
/// Infantry is 0, so a zero-filled field reads as infantry. The kinds run to Water = 4.
/// </summary>
public enum EArmsKind : byte
{
	//步兵
	Infantry = 0,
	//骑兵
	Cavalry,
	//弓兵
	Archer,
	//机械
	Gear,
	//水军
	Water,
}
public enum EAtkPlace : byte
{
	/// <summary>
	/// local is 0 and is the default. Middle is 1 and Target is 2.
	/// </summary>
	local  = 0,
	Middle,
	Target,
}
/// <summary>
/// 自动大部分步骤
/// </summary>
public enum EAutoStage : int {
	/// <summary>
	/// 默认
	/// </summary>
	None = 0,

	/// <summary>
	/// 空闲
	/// </summary>
	Idle,

	/// <summary>
	/// 开始寻路
	/// </summary>
	Start,

	/// <summary>
	/// 寻路中
	/// </summary>
	Navigation,

	/// <summary>
	/// 进入事件
	/// </summary>
	EnterEvent,

	/// <summary>
	/// 等待读取完成进入事件
	/// </summary>
	WaitEventEnd,

	/// <summary>
	/// 开始战斗
	/// </summary>
	BattleStart,

	/// <summary>
	/// 战斗中
	/// </summary>
	InBattle,

	/// <summary>
	/// 等待战斗完成
	/// </summary>
	WaitBattleEnd,

	/// <summary>
	/// 退出场景
	/// </summary>
	ExitScene,

	/// <summary>
	/// 等待场景读取完成
	/// </summary>
	WaitSceneLoad
}
/// <summary>
/// Values start at AddHP = 1, so 0 is not a named member. default(EBattleBuffValue) is an unnamed
/// 0, which a switch sees only through its default branch.
/// </summary>
public enum EBattleBuffValue : byte
{
	//加血
	AddHP = 1,
	//减血
	DecHp,
	//反弹
	DmgBack,
	//停止
	Stop,
	//麻痹
	Palsy,
	//嘲讽
	Taunt,
	//沉默
	Mum,
	//免疫伤害
	DmgNull,
	//免疫BUFF
	BuffNull,
	//物理盾
	Shield,
	//格挡
	Parry,
	//混乱
	Chaos,
	//背叛
	Betray,
	AbsorbNum,
	Achieve,
	AddSpeed,
	AtackChangeMag,
	AtackChangePhy,
	DefTurn,
	Dizzy,
	DmgTurn,
	Guard,
	HealTurn,
	HurtChange,
}
/// <summary>
/// Common = 0 is the default end kind. Skip is 1 and GiveUp is 2.
/// </summary>
public enum EBattleEndKind : int
{
	//通常结束
	Common = 0,
	//跳过战斗
	Skip,
	//放弃战斗（战斗中退出）
	GiveUp,
}
/// <summary>
/// The explicit values run from 0 to 16. DungeonPrize stands apart at 250, so the implicit
/// numbering does not reach it.
/// </summary>
public enum EBattleKind : int {
	/// <summary>
	/// 无
	/// </summary>
	None = 0,
	/// <summary>
	/// 剧情
	/// </summary>
	Stage = 1,
	/// <summary>
	/// 一般
	/// </summary>
	Simple = 2,
	/// <summary>
	/// PVP
	/// </summary>
	PVP = 3,
	/// <summary>
	/// 触发事件
	/// </summary>
	Event = 4,
	/// <summary>
	/// 竞技场
	/// </summary>
	Contest = 5,
	/// <summary>
	/// BOSS
	/// </summary>
	Boss = 6,
	/// <summary>
	/// 实战
	/// </summary>
	/// <remarks>Boss And Other</remarks>
	Dungeon = 7,
	/// <summary>
	/// 藏宝阁1
	/// </summary>
	TreasureStage1 = 8,
	/// <summary>
	/// 藏宝阁2
	/// </summary>
	TreasureStage2 = 9,
	/// <summary>
	/// 藏宝阁3
	/// </summary>
	TreasureStage3 = 10,
	/// <summary>
	/// 天命竞技场
	/// </summary>
	RealPVP = 11,
	/// <summary>
	/// 宝石类藏宝阁
	/// </summary>
	TreasureCard = 12,
	/// <summary>
	/// 无尽战斗
	/// </summary>
	ContinuStage = 13,
	/// <summary>
	///  京口1之战
	/// </summary>
	CastleBattleBoss = 14,
	//经验副本
	TreasureStage5 = 15,
	//科考副本
	TreasureStage6 = 16,
	/// <summary>
	/// 天梯大会
	/// </summary>
	DungeonPrize = 250,
}
/// <summary>
/// None = 0 means no result yet. Win is 1, Lose is 2 and FadeOut is 3.
/// </summary>
public enum EBattleResult : byte {
	None = 0,
	Win,
	Lose,
	FadeOut,//跳过战斗
}
/// <summary>
/// Loading to End take 1 to 6 in order, with SelectSkill = 4 and WaitSever = 5.
/// </summary>
public enum EBattleStatus : byte {
	None = 0,
	Loading,
	Start,
	Running,
	SelectSkill,//选择技能中
	WaitSever,//等待服务器响应
	End,
}
/// <summary>
/// MissionChapter to LeaderTitleRoot take 1 to 7 implicitly.
/// </summary>
public enum EBstringKind : byte {
	None = 0,
	MissionChapter,//主线
	AcrhName,//成就名字
	AcrhExplain,//成就说明
	AppellationName,//称号名字
	AppellationExplain,//称号说明
	AppellationCategory,//称号类型
	LeaderTitleRoot,//称号说明----主领称号
	/// <summary>
	/// MissionCountryChapter is set to 10 explicitly. Values 8 and 9 are left without a name, after
	/// LeaderTitleRoot = 7.
	/// </summary>
	MissionCountryChapter = 10,//国家战章节名
}
public enum EBubbleTalkKind : int {
	None = 0,
	/// <summary>
	/// Basic is 126 and Skill is 196. These are fixed explicit values, not positions, so reordering
	/// the members changes nothing.
	/// </summary>
	Basic = 126,
	Skill = 196,
}
/// <summary>
/// The values 0 to 2 are set explicitly, so reordering does not change them.
/// </summary>
public enum EBusyLoadingKind : int {
	/// <summary>
	/// 自动战斗等客户端内部使用
	/// </summary>
	ClientUse = 0,
	/// <summary>
	/// 读取界面
	/// </summary>
	LoadUI = 1,
	/// <summary>
	/// 发送协议
	/// </summary>
	SendSocket = 2,
}
/// <summary>
/// None = 0 is no camp. Militia is 1 and Rebel is 2.
/// </summary>
public enum ECampKind : int {
	/// <summary>
	/// 无阵营
	/// </summary>
	None = 0,
	/// <summary>
	/// 民兵阵营
	/// </summary>
	Militia = 1,
	/// <summary>
	/// 黄巾阵营
	/// </summary>
	Rebel = 2,
}
/// <summary>
/// None = 0 means no career. The three named ones take 1 to 3.
/// </summary>
public enum ECareer : byte {
	None = 0,
	/// <summary>
	/// 佛
	/// </summary>
	Buddhism = 1,
	/// <summary>
	/// 道
	/// </summary>
	Taoism = 2,
	/// <summary>
	/// 魔
	/// </summary>
	Cult = 3,
	Assassin,
	Default,
	General,
	Sol,
	Warrior,
}
/// <summary>
/// 武将捕捉类型
/// </summary>
public enum ECatchKind : byte
{
	/// <summary>
	/// 不使用捕捉
	/// </summary>
	None = 0,
	/// <summary>
	/// 捕捉成功
	/// </summary>
	CatchSuccess,
	/// <summary>
	/// 捕捉失败
	/// </summary>
	CatchFail,
	/// <summary>
	/// 无法使用捕捉
	/// </summary>
	CatchUnable,
	/// <summary>
	/// 不可捕获武将
	/// </summary>
	CatchNoNum,
}
/// <summary>
/// Show is 0 and is the default. Change is 1.
/// </summary>
public enum EChangeSkillUnitType : int {
	Show = 0,
	Change,
}
/// <summary>
/// None is 0, and Normal to Hell take 1 to 3.
/// </summary>
public enum EChapterBaseDifficult : byte {
	None = 0,
	Normal,
	Hard,
	Hell,
}
/// <summary>
/// Elite_noPic is pinned to 1, so Elite is 2, Beelzebub is 3 and Award is 4.
/// </summary>
public enum EChapterBaseKind : byte {
	None = 0,
	Elite_noPic = 1,
	Elite,
	Beelzebub,
	Award,
}
/// <summary>
/// Main to Activity take 1 to 5 after None = 0.
/// </summary>
public enum EChapterBaselType : byte {
	None = 0,
	/// <summary>
	/// 主线
	/// </summary>
	Main,
	/// <summary>
	/// 支线
	/// </summary>
	Counterpart,
	/// <summary>
	/// 侠岚
	/// </summary>
	Warrior,
	/// <summary>
	/// 闯塔
	/// </summary>
	Tower,
	/// <summary>
	/// 活动
	/// </summary>
	Activity,
}
/// <summary>
/// Back = 0 is the default. The open variants take 2 to 4.
/// </summary>
public enum EChatroom_OnClick : int {
	Back = 0,
	Send_MSG,//发送信息
	Open_FromSimple,//从简易模式下打开留言板
	Open_FromNormal,//从标准模式下打开留言板
	Open_FromModel,//从模型模式下打开留言板
}
/// <summary>
/// Normal is 0 and is the default text box state.
/// </summary>
public enum EChatroom_TextBoxStatus : byte {
	Normal,
	Edit,
}
/// <summary>
/// NoMsg is 0 and is the default UI state.
/// </summary>
public enum EChatroom_UIStatus : byte {
	NoMsg,
	HasMsg,
	HasOpen,
}
/// <summary>
/// 收集类型
/// </summary>
public enum ECollectionKind : int {
	/// <summary>
	/// 无
	/// </summary>
	None = 0,
	/// <summary>
	/// 活动集合门
	/// </summary>
	Active = 1,
}
public enum ECountryKind : byte {
	None = 255,
	/// <summary>
	/// Wei is 0, so default(ECountryKind) and any zero-filled field read as Wei, not None. None has
	/// to be set explicitly to 255, the top of the byte range.
	/// </summary>
	Wei = 0,
	Shu = 1,
	Wu = 2,
	/// <summary>
	/// Count equals the number of real countries (3), which makes it usable as a loop bound or
	/// array size. It is also a legal value of the type, so a range check has to exclude it.
	/// </summary>
	Count = 3,
}
/// <summary>
/// 伤害类型
/// </summary>
public enum EDamageType : byte {
	/// <summary>
	/// 物理
	/// </summary>
	Attack = 0,
	/// <summary>
	/// 法术
	/// </summary>
	Magic
}
/// <summary>
/// None is 0, and the defence kinds take 1 to 4.
/// </summary>
public enum EDefType : byte {
	None = 0,
	Dodge,
	Hit,
	StepBack,
	Guard,
}
/// <summary>
/// DV_Idle is 0, so a new device state starts idle.
/// </summary>
public enum EDeviceState : byte {
	/// <summary>
	/// 开启
	/// </summary>
	DV_Idle,
	/// <summary>
	/// 动作状态
	/// </summary>
	DV_Act,
	/// <summary>
	/// 关闭
	/// </summary>
	DV_Disappear,
}
/// <summary>
/// Normal starts at 1, so a zero-filled field holds no named kind. Normal and Exp both carry the
/// same description, but they are different values, 1 and 5.
/// </summary>
public enum EDungeonKind : byte {
	/// <summary>
	///  经验
	/// </summary>
	Normal = 1,
	/// <summary>
	///  历练
	/// </summary>
	Warrior = 2,
	/// <summary>
	///  自我
	/// </summary>
	Self = 3,
	/// <summary>
	///  铜钱
	/// </summary>
	Money = 4,
	/// <summary>
	///  经验
	/// </summary>
	Exp = 5,
	/// <summary>
	///  奖励
	/// </summary>
	Reward = 6,
	/// <summary>
	///  宝石
	/// </summary>
	Card = 7,
	/// <summary>
	///  铜钱(有次数限制)
	/// </summary>
	MoneyEx = 8,
	/// <summary>
	///  经验(有次数限制)
	/// </summary>
	ExpEx = 9,
	/// <summary>
	///  无尽战斗
	/// </summary>
	Continuous = 10,
	
}
/// <summary>
/// None is 0, and Attack to Buff take 1 to 5.
/// </summary>
public enum EEffectType : byte {
	None = 0,
	/// <summary>
	/// 伤害
	/// </summary>
	Attack,
	/// <summary>
	/// 回复
	/// </summary>
	Healthy,
	/// <summary>
	/// 加减值
	/// </summary>
	ValueChange,
	/// <summary>
	/// 位移
	/// </summary>
	PosChange,
	/// <summary>
	/// 增益
	/// </summary>
	Buff,
}
/// <summary>
/// Clear = 0 is the default operation.
/// </summary>
public enum EFlagOperation : byte {
	Clear = 0,
	Add,
	Change,
}
/// <summary>
/// None is 0 and Portal is 1.
/// </summary>
public enum EFloorMapKind : byte {
	None = 0,
	Portal,
}
/// <summary>
/// Appear = 0 is the default floor state.
/// </summary>
public enum EFloorState : byte {
	Appear = 0,
	Disappear,
}
/// <summary>
/// Base = 0 is the default formation.
/// </summary>
public enum EFormationType : byte {
	Base = 0,
	Matrix,
	Arrow,
	DoubleArrow,
}
/// <summary>
/// The Serializable attribute marks the enum for serialization.
/// </summary>
[System.Serializable]
public enum EFriends : byte {
	None = 0,
	List,
	Greet,
	Search,
	Intro,
}
/// <summary>
/// 功能序号
/// </summary>
public enum EFunctionNum : int {
	/// <summary>
	/// 锁定状态默认选项
	/// </summary>
	Lock_0 = 0,
	//拍卖系统17
	Auction = 17,
	//战场 28
	BattleContest = 28,
	//阵法援军 38
	FormationSupport = 38,
	//装备进化 46
	EquipEvolution = 46,
	//装备之光 47
	EquipLight = 47,
}
/// <summary>
/// The guide kinds are explicit, 0 to 2.
/// </summary>
public enum EGameGuideKind : byte {
	/// <summary>
	/// 武将培养
	/// </summary>
	CharacterDevelope = 0,
	/// <summary>
	/// 每日挑战
	/// </summary>
	DailyChallenge = 1,
	/// <summary>
	/// 历练
	/// </summary>
	Training = 2,
}
/// <summary>
/// The explicit 3, 6 and 9 are the same values the implicit numbering would give. They pin the load
/// stages, from None = 0 to Complete = 11.
/// </summary>
public enum EGameState : byte {
	None = 0,
	PlayLogo,
	LoadFirstUI,
	LoadAssets = 3,
	Decompress,
	LoadData,
	LoadSprite = 6,
	LoadUI,
	LoadOther,
	LoadScene = 9,//即初始大地图（京口）读取
	LoadBattle,
	Complete,
}
public enum EGender : byte {
	/// <summary>
	/// CB_Boy is 0 and is the default. CP is 9.
	/// </summary>
	CB_Boy	 =0,
	CG_Girl,
	CM_Boy,
	CW_Girl,
	PB_Boy,
	PG_Girl,
	CH,
	OB,
	MOB,
	CP,
}
public enum EGuildRankKind : byte {
	/// <summary>
	/// 军团长
	/// </summary>
	Leader = 0,
	/// <summary>
	/// 副军团长
	/// </summary>
	DeputyLeader = 1,
	/// <summary>
	/// 长老
	/// </summary>
	Adviser = 2,
	/// <summary>
	/// 成员
	/// </summary>
	Standard,
	/// <summary>
	/// Count takes the implicit value 4, one past Standard = 3, so it equals the number of ranks.
	/// It works as a bound, not as a rank.
	/// </summary>
	Count,
}
public enum EHUDLayer : byte {
	/// <summary>
	/// 主要UI，一般用于任务控制之类等
	/// </summary>
	BaseHUD = 0,
	/// <summary>
	/// 中间层UI，一般用于飘字伤害数值等
	/// </summary>
	MiddleHUD,
	/// <summary>
	/// 前置UI，一般用于控制倒计时等
	/// </summary>
	FrontHUD,
	/// <summary>
	/// 最低层UI，一般用于血条
	/// </summary>
	HintHUD,
}
/// <summary>
/// Dodge is 0, so a zero-filled hurt type reads as a dodge, not as normal damage. Sheild ends the
/// list at 19.
/// </summary>
public enum EHurtType : byte {
	/// <summary>
	/// 闪避
	/// </summary>
	Dodge = 0,
	/// <summary>
	/// 普通伤害
	/// </summary>
	Common,
	/// <summary>
	/// 连击
	/// </summary>
	Combo,
	/// <summary>
	/// 治疗
	/// </summary>
	Heal,
	/// <summary>
	/// 暴击
	/// </summary>
	Crit,
	/// <summary>
	/// 攻击抵抗
	/// </summary>
	Resist,
	/// <summary>
	/// 行动值增加
	/// </summary>
	ActUp,
	/// <summary>
	/// 行动值减少
	/// </summary>
	ActDown,
	/// <summary>
	/// 怒气增加
	/// </summary>
	SpUp,
	/// <summary>
	/// 怒气减少
	/// </summary>
	SpDown,
	/// <summary>
	/// 属性变大
	/// </summary>
	AttrUp,
	/// <summary>
	/// 属性变小
	/// </summary>
	AttrDown,
	/// <summary>
	/// 瞬移位置
	/// </summary>
	Pos,
	/// <summary>
	/// 仇恨
	/// </summary>
	Recover,
	/// <summary>
	/// BUFF命中
	/// </summary>
	BuffHit,
	/// <summary>
	/// BUFF抵抗
	/// </summary>
	BuffDodge,
	/// <summary>
	/// 免疫伤害
	/// </summary>
	DmgNull,
	/// <summary>
	/// 免疫BUFF
	/// </summary>
	BuffNull,
	/// <summary>
	/// 盾牌
	/// </summary>
	Sheild,
}
/// <summary>
/// General starts at 1, so 0 has no name. Student is 9.
/// </summary>
public enum EJobKind : byte {
	General = 1,
	Hero,
	Cousellor,
	Strategic,
	Doctor,
	Dancer,
	Thief,
	Celestial,
	Student,
}
/// <summary>
/// 称号种类
/// </summary>
public enum ELeaderTitleKind : byte {
	/// <summary>
	/// 无称号（异常）
	/// </summary>
	None = 0,
	/// <summary>
	/// 只有左边
	/// </summary>
	Root,
	/// <summary>
	/// 左边 + 右边
	/// </summary>
	Sub,
	Error,
	HIDDEN,
}
/// <summary>
/// BaseData is 0. PatchData is 1 and Assets is 2.
/// </summary>
public enum ELoadFromType : int {
	BaseData = 0,
	PatchData,
	Assets,
}
/// <summary>
/// New is 0, so a fresh load state starts as New.
/// </summary>
public enum ELoadState : int {
	New = 0,
	Loading,
	Ok,
}
/// <summary>
/// Resource is 0 and is the default load type.
/// </summary>
public enum ELoadType : int {
	Resource  = 0,
	Asset = 1,
}
public enum ELoginUIType : int {
	/// <summary>
	/// 默认状态
	/// </summary>
	None = 0,
	/// <summary>
	/// 创建界面
	/// </summary>
	Create = 1,
	/// <summary>
	/// 输入账号
	/// </summary>
	KeyIn = 2,
	/// <summary>
	/// 注销界面
	/// </summary>
	Logout = 3,
	/// <summary>
	/// 登陆界面
	/// </summary>
	LogIn = 4,
	/// <summary>
	/// 选择服务器
	/// </summary>
	ServerList = 5,
	/// <summary>
	/// Notice and QuickLogin count on from ServerList = 5, giving 6 and 7.
	/// </summary>
	Notice,
	QuickLogin
}
/// <summary>
/// None is 0, and RePly is 5.
/// </summary>
public enum EMail : byte {
	None,
	System,
	Mail,
	GM,
	Friends,
	RePly,
}
/// <summary>
/// Top is 0, and the places run clockwise by name to Down = 3.
/// </summary>
public enum EMainBtnPlaceKind : byte {
	Top = 0,
	TopRight,
	Right,
	Down,
}
public enum EMainRoleAction : byte {
	/// <summary>
	/// StartMove is pinned to 1, so StartMoveToDirection is 2 and StartNavigation is 3. That is the
	/// same value LoadingComplete = 4 keeps.
	/// </summary>
	StartMove = 1,
	StartMoveToDirection,
	StartNavigation,
	LoadingComplete = 4,
}
/// <summary>
/// 地图显示状态
/// </summary>
public enum EMapAssist : int {
	/// <summary>
	/// 无地图
	/// </summary>
	None = 0,
	/// <summary>
	/// 世界地图
	/// </summary>
	EM_World = 1,
	/// <summary>
	/// 地图
	/// </summary>
	EM_Local = 2,
}
//气泡聊天消息种类
public enum EMessageKind : byte {
	/// <summary>
	/// 文本类消息
	/// </summary>
	Text = 1,
	/// <summary>
	/// 音频类消息
	/// </summary>
	Audio = 2,
	/// <summary>
	/// 图片类消息
	/// </summary>
	Image = 3,
	/// <summary>
	/// ItemHint to InviteTeam take 4 to 8, continuing the explicit Text/Audio/Image values 1 to 3.
	/// </summary>
	ItemHint = 4,
	Auction = 5,
	WarriorInfo = 6,
	Faction = 7,
	InviteTeam = 8,
}
/// <summary>
/// 聊天频道
/// </summary>
/// <remarks>添加种类时 检查GotMesssage 和 <see cref="ChatPanelModel"/>是否需要添加</remarks>
public enum EMessageType : byte {
	/// <summary>
	/// 世界
	/// </summary>
	World = 1,
	/// <summary>
	/// 附近
	/// </summary>
	Area = 2,
	/// <summary>
	/// 帮会
	/// </summary>
	Legion = 3,
	/// <summary>
	/// 队伍
	/// </summary>
	Team = 4,
	/// <summary>
	/// 私聊
	/// </summary>
	Private = 5,
	/// <summary>
	/// 系统
	/// </summary>
	System = 6,
	/// <summary>
	/// 中央区域
	/// </summary>
	Central = 7,
	/// <summary>
	/// 跑马灯
	/// </summary>
	Marquee = 8,
	/// <summary>
	/// 动态
	/// </summary>
	Dynamic = 9,
	/// <summary>
	/// 武将和系统
	/// </summary>
	HeroAndSystem = 10,
	/// <summary>
	/// 摇奖
	/// </summary>
	BigAward = 11,
	/// <summary>
	/// 武将
	/// </summary>
	Hero = 12,
	/// <summary>
	/// 所有
	/// </summary>
	ALL = 100,
	/// <summary>
	/// 服务器直接指派
	/// </summary>
	ServerDirect = 200,
	/// <summary>
	/// 系统和中央
	/// </summary>
	SystemAndCentral = 201,
	/// <summary>
	/// 错误
	/// </summary>
	Error = 255,
	Alert = 13,
	Announcement = 14,
	Attention = 15,
	AttractAttention = 16,
	BagMax = 17,
	Bingo = 18,
	Bottom = 19,
	Center = 20,
	CenterTips = 21,
	ColorPrint = 22,
	CustomSystemMessage = 23,
	Description = 24,
	End = 25,
	Error_Message = 26,
	Floating = 27,
	HideBg = 28,
	Hint = 29,
	HorizontalFade = 30,
	Important = 31,
	InfoMission = 32,
	Item = 33,
	LDShow = 34,
	LangMessage = 35,
	LightMessage = 36,
	LightRed = 37,
	Locale = 38,
	MB = 39,
	Message = 40,
	Message_7 = 41,
	MidBox = 42,
	Msg = 43,
	MsgBar = 44,
	MsgBox2 = 45,
	Normal = 46,
	Notice = 47,
	NoticeLow = 48,
	NoticeText = 49,
	Notice_paopao = 50,
	Notification = 51,
	Notify = 52,
	OnlyText = 53,
	PopFloat = 54,
	PopupWords = 55,
	PromptMessage = 56,
	Rainmoji_O_Normal = 57,
	Reconnect = 58,
	Red = 59,
	RedPrompt = 60,
	RedWord = 61,
	Remind = 62,
	ShowScreenCenter = 63,
	SimpleText = 64,
	Style3 = 65,
	SystemInfo = 66,
	Text = 67,
	TextAndTextID = 68,
	Tip = 69,
	Tips = 70,
	TipsMsg = 71,
	Title = 72,
	Toast = 73,
	Txt = 74,
	UIAndBattle = 75,
	Visual = 76,
	WarnAndSound = 77,
	Warning = 78,
	Word = 79,
	XYInform = 80,
	BubbleMessage_7 = 81,
}
/// <summary>
/// 任务类型
/// </summary>
public enum EMission : byte {
	/// <summary>
	/// None is 0, and the mission types Main to Warrior take 1 to 5.
	/// </summary>
	None = 0,
	/// <summary>
	/// 主线
	/// </summary>
	Main,
	/// <summary>
	/// 国家
	/// </summary>
	Country,
	/// <summary>
	/// 欲望
	/// </summary>
	Wish,
	/// <summary>
	/// 实战
	/// </summary>
	Dungeon,
	/// <summary>
	/// 侠岚（该功能已无用但还是预定以备日后用到的地方）
	/// </summary>
	Warrior,
}
/// <summary>
/// None is 0, and the quest marker states take 1 to 4.
/// </summary>
public enum EMissionHUD : byte {
	None = 0,
	/// <summary>
	/// 可获取任务
	/// </summary>
	GettingQuest,
	/// <summary>
	/// 进行中任务
	/// </summary>
	DoingQuest,
	/// <summary>
	/// 可提交任务
	/// </summary>
	DoneQuest,
	/// <summary>
	/// 对话类任务NPC状态
	/// </summary>
	Talking,
	/// <summary>
	/// Empty is set to 255, the top of the byte range, so it stays clear of the implicit values 0
	/// to 4 used above.
	/// </summary>
	Empty = 255,
}
/// <summary>
/// 任务排序类型
/// </summary>
public enum EMissionSortType : int {
	/// <summary>
	/// 默认排序
	/// </summary>
	None = 0,
	/// <summary>
	/// 等级排序
	/// </summary>
	Level = 1,
}
/// <summary>
/// Body is 0, and Hands is 6. Inserting a member shifts every later bone.
/// </summary>
public enum EModelBone : byte {
	/// <summary>
	/// 身体
	/// </summary>
	Body = 0,
	/// <summary>
	/// 头部
	/// </summary>
	Head,
	/// <summary>
	/// 底部
	/// </summary>
	Floor,
	/// <summary>
	/// 主武器
	/// </summary>
	RightHand,
	/// <summary>
	/// 副武器
	/// </summary>
	LeftHand,
	/// <summary>
	/// 头顶
	/// </summary>
	TopHead,
	/// <summary>
	/// 手
	/// </summary>
	Hands
}
/// <summary>
/// Combine is 0, so the default state is waiting to combine.
/// </summary>
public enum EModelCombine : byte {
	/// <summary>
	/// 等待合并
	/// </summary>
	Combine = 0,
	/// <summary>
	/// 合并完成
	/// </summary>
	Complete,
}
/// <summary>
/// Normal is 0 and is the default.
/// </summary>
public enum EModelEffectStatus : int {
	/// <summary>
	/// 菜单内外一样的状态
	/// </summary>
	Normal = 0,
	/// <summary>
	/// 战斗内用的状态
	/// </summary>
	Battle,
}
/// <summary>
/// Left is 0, and Mask is 3.
/// </summary>
public enum EModelLocation : byte {
	Left = 0,
	Right,
	Both,
	Mask,
}
/// <summary>
/// 公告类型
/// </summary>
public enum ENoticeKind : byte {
	/// <summary>
	/// 公告
	/// </summary>
	Notice = 0,
	/// <summary>
	/// 用户协议
	/// </summary>
	UserContract = 1,
	/// <summary>
	/// 隐私协议
	/// </summary>
	Privacy = 2,
}
/// <summary>
/// The first four values are explicit. Trade_Npc and everything after count on implicitly from 4,
/// ending at PhantomBoss_Npc = 19.
/// </summary>
public enum ENpcMode : byte {
	/// <summary>
	/// 普通NPC
	/// </summary>
	Normal_Npc = 0,
	/// <summary>
	/// 任务NPC
	/// </summary>
	Mission_Npc = 1,
	/// <summary>
	/// 商人
	/// </summary>
	Merchant_Npc = 2,
	/// <summary>
	/// 活动NPC
	/// </summary>
	Activity_Npc = 3,
	/// <summary>
	/// 交易系统
	/// </summary>
	Trade_Npc,
	/// <summary>
	/// 铁匠NPC
	/// </summary>
	BlackSmith_Npc,
	/// <summary>
	/// 历练
	/// </summary>
	/// <remarks>武将跳转功能处待删除</remarks>
	Training_Npc,
	/// <summary>
	/// 政务院Npc
	/// </summary>
	Govern_Npc,
	/// <summary>
	/// 军团NPC
	/// </summary>
	ArmyGroup_Npc,
	/// <summary>
	/// 结义Npc
	/// </summary>
	Sworn_Npc,
	/// <summary>
	/// 投胎NPC
	/// </summary>
	Reborn_Npc,
	/// <summary>
	/// 闭关NPC
	/// </summary>
	Practice_Npc,
	/// <summary>
	/// 野外BossNpc
	/// </summary>
	AreaBoss_Npc,
	/// <summary>
	/// 世界Boss
	/// </summary>
	WorldBoss_Npc,
	/// <summary>
	/// 雕像
	/// </summary>
	Statue_Npc,
	/// <summary>
	/// 军团雕像
	/// </summary>
	ArmyStatue_Npc,
	/// <summary>
	/// 跟随Boss
	/// </summary>
	FollowBoss_Npc,
	/// <summary>
	/// 副本入口
	/// </summary>
	Dungeon_Npc,
	/// <summary>
	/// 藏宝阁
	/// </summary>
	Collection_Npc,
	/// <summary>
	/// 幻影Boss
	/// </summary>
	PhantomBoss_Npc,
}
/// <summary>
/// Idle is 0 and is the default NPC state.
/// </summary>
public enum ENpcState : byte {
	/// <summary>
	/// 空闲
	/// </summary>
	Idle = 0,
	/// <summary>
	/// 战斗
	/// </summary>
	Battle,
	/// <summary>
	/// 重生
	/// </summary>
	Reborn,
	/// <summary>
	/// 追击
	/// </summary>
	Chase,
	/// <summary>
	/// 消失
	/// </summary>
	Disappear,
}
/// <summary>
/// None is 0. Player is 1 and Npc is 2.
/// </summary>
public enum EObject : byte {
	None = 0,
	Player,
	Npc,
}
/// <summary>
/// Skill is pinned to 1, so StartPoint is 2 and WalkObstacle is 3.
/// </summary>
public enum EObjectTeleport : byte {
	None = 0,
	Skill = 1,
	StartPoint,
	WalkObstacle
}
/// <summary>
/// Stop is 0 and is the default order.
/// </summary>
public enum EOrder : byte {
	Stop = 0,
	ReadyToMove,
	Move,
}
/// <summary>
/// The values 0 to 3 are explicit.
/// </summary>
public enum EPassengerType : int {
	/// <summary>
	/// 组队战玩家
	/// </summary>
	TeamFightPlayer = 0,
	/// <summary>
	/// 约会玩家
	/// </summary>
	DatePlayer = 1,
	/// <summary>
	/// 参与传送NPC
	/// </summary>
	Npc = 2,
	/// <summary>
	/// 自己的武将
	/// </summary>
	SelfWarrior = 3,
}
/// <summary>
/// Idle is 0. Busy is 1 and WaitClear is 2.
/// </summary>
public enum EPathFindState : byte {
	Idle = 0,
	/// <summary>
	/// 计算途经点
	/// </summary>
	Busy,//使用中
	/// <summary>
	/// 等待途经点计算完成
	/// </summary>
	WaitClear,//等待空闲
}
/// <summary>
/// 播放动作类型
/// </summary>
public enum EPlayAniType : int {
	/// <summary>
	/// Invalid = -1 needs the signed int backing type. Idle still starts at 0, so Attack1 is 9,
	/// Chant 12, Skill 14 and LieDown 16.
	/// </summary>
	Invalid = -1,
	/// <summary>
	/// 站立
	/// </summary>
	Idle = 0,
	/// <summary>
	/// 战斗准备
	/// </summary>
	Ready,
	/// <summary>
	/// 弱攻击
	/// </summary>
	Weak,
	/// <summary>
	/// 走路
	/// </summary>
	Walk,
	/// <summary>
	/// 跑
	/// </summary>
	Run,
	/// <summary>
	/// 跳
	/// </summary>
	Jump,
	/// <summary>
	/// 胜利
	/// </summary>
	Victory,
	/// <summary>
	/// 受击
	/// </summary>
	Hit,
	/// <summary>
	/// 死亡
	/// </summary>
	Die,
	/// <summary>
	/// 攻击
	/// </summary>
	Attack1,
	Attack2,
	Attack3,
	/// <summary>
	/// 吟唱
	/// </summary>
	Chant,
	/// <summary>
	/// 施法
	/// </summary>
	Cast,
	/// <summary>
	/// Skill is 14 and Fall is 15. EActNumber has no Skill or Fall member, which is one more reason
	/// its values don't line up with this enum.
	/// </summary>
	Skill,
	/// <summary>
	/// 震飞
	/// </summary>
	Fall,
	LieDown,

}
/// <summary>
/// 角色数据加载状态
/// </summary>
public enum EPlayerDataStatus : int {
	/// <summary>
	/// 默认状态
	/// </summary>
	None = 0,
	/// <summary>
	/// 初始化
	/// </summary>
	Init,
	/// <summary>
	/// 装载玩家自身角色数据
	/// </summary>
	LoadSelfRole,
	/// <summary>
	/// 装载所有武将数据
	/// </summary>
	LoadWarrior,
	/// <summary>
	/// 完成
	/// </summary>
	Finish,
	/// <summary>
	/// 等待删除前清理
	/// </summary>
	WaitToDel
}
/// <summary>
/// DirectMove is 0, and TeleportOrMoveToBoss_Money is 9.
/// </summary>
public enum EPortalKind : byte {
	/// <summary>
	/// 直接移动
	/// </summary>
	DirectMove = 0,
	/// <summary>
	/// 传送
	/// </summary>
	Teleport,
	/// <summary>
	/// 走过去或传送过去
	/// </summary>
	MoveOrTeleport,
	/// <summary>
	/// 国家之战种的传送
	/// </summary>
	CampTeleport,
	/// <summary>
	/// 国家之战种的移动&传送
	/// </summary>
	CampMoveTeleport,
	/// <summary>
	/// 传送消耗铜钱
	/// </summary>
	Teleport_Money,
	/// <summary>
	/// 移动传送消耗铜钱
	/// </summary>
	MoveOrTeleport_Money,
	/// <summary>
	/// 传送后赶路消耗铜钱
	/// </summary>
	MoveOrTeleportTown_Money,
	/// <summary>
	/// 传送后赶路消耗铜钱
	/// </summary>
	TeleportThenMoveToBoss_Money,
	/// <summary>
	/// 走到Boss身边消耗铜钱
	/// </summary>
	TeleportOrMoveToBoss_Money,
}
/// <summary>
/// NoOpen is 0 and is the default.
/// </summary>
public enum EPub_And_Jail_UIStatus : byte {
	NoOpen,		//当前没有界面打开
	OpenPub,	//当前有酒馆界面打开
	OpenJail,	//当前有监狱界面打开
}
/// <summary>
/// The two values are explicit, 0 and 1.
/// </summary>
public enum EPub_OnClick : int {
	Back = 0,          //按返回按钮
	CloseEnterUI = 1,  //客户端主动关闭界面
}
/// <summary>
/// Low is 0, so a default quality is Low.
/// </summary>
public enum EQuality : byte {
	Low = 0,
	Medium,
	High,
}
/// <summary>
/// Every named kind is a multiple of 1000, from Power = 1000 to ContinuousStage = 22000. None = 0
/// stays outside that spacing.
/// </summary>
public enum EReddotKind : int {
	None = 0,
	/// <summary>
	/// 战力
	/// </summary>
	Power = 1000,
	/// <summary>
	/// 武将升级
	/// </summary>
	WarriorLevel = 2000,
	/// <summary>
	/// 武将技能
	/// </summary>
	WarriorSkill = 3000,
	/// <summary>
	/// 武将突破
	/// </summary>
	WarriorRank = 4000,
	/// <summary>
	/// 武将装备
	/// </summary>
	WarriorEquip = 5000,
	/// <summary>
	/// 武将血脉觉醒
	/// </summary>
	WarriorStory = 6000,
	/// <summary>
	/// 历练teaching
	/// </summary>
	WarriorTraining = 7000,
	/// <summary>
	/// 副本
	/// </summary>
	Dungeon = 8000,
	/// <summary>
	/// 藏宝阁
	/// </summary>
	Treasure = 9000,
	/// <summary>
	/// 阵法
	/// </summary>
	Formation = 10000,
	/// <summary>
	/// 天命
	/// </summary>
	Talent=11000,
	/// <summary>
	/// These counter-style kinds go on in steps of 1000 like the ones above, ending at
	/// ContinuousStage = 22000. A new kind has to take an unused multiple of 1000, or it collides
	/// with an existing one.
	/// </summary>
	RoleCountByte = 12000,
	RoleCountWord = 13000,
	RoleCountDWord = 14000,
	RoleCountTime = 15000,
	NoReddot = 16000,
	LinePrizze = 17000,
	FeedBoBo=18000,
	PrisonWarrior = 19000,
	GroudPKActive = 20000,
	AttackCityActive = 21000,
	ContinuousStage = 22000,
}
/// <summary>
/// None is 0, and End is 4.
/// </summary>
public enum ERequestType : int {
	None = 0,
	Loading,
	LoadEnd,
	DeCompress,
	End,
}
/// <summary>
/// The values 0 to 7 are explicit.
/// </summary>
public enum ERoleAction : int {
	None = 0,
	/// <summary>
	/// 变得不可见
	/// </summary>
	OnInvisible = 1,
	/// <summary>
	/// 变得可见
	/// </summary>
	OnVisible = 2,
	/// <summary>
	/// HitNpc to InEvent take explicit values 3 to 7.
	/// </summary>
	HitNpc = 3,
	NpcLeave = 4,
	PlayerEnter = 5,
	PlayerLeave = 6,
	InEvent = 7,
}
/// <summary>
/// The indexes are explicit and sparse, and None = 0 means no counter.
/// </summary>
public enum ERoleCount : int {
	None = 0,
	/// <summary>
	/// 购买精力
	/// </summary>
	BuyPower = 1,
    /// <summary>
    /// 点石成金
    /// </summary>
	MidasTouch = 5,
    /// <summary>
    /// 当前关卡藏宝阁耗费金钱
    /// </summary>
	TreasureMoney = 8,
    /// <summary>
    /// 当前关卡藏宝阁耗费经验
    /// </summary>
	TreasureExp = 9,
    /// <summary>
    /// 宝箱奖励次数重置
    /// </summary>
	TreasureReward = 10,
    /// <summary>
    /// 开启藏宝阁宝石次数
    /// </summary>
	TreasureCard = 12,
    /// <summary>
    /// 剩余攻击次数
    /// </summary>
	ContestAtk = 16,
    /// <summary>
    /// 购买洗髓次数
    /// </summary>
	BuyMagic = 22,
    /// <summary>
    /// 擂台赛挑战胜利场数
    /// </summary>
	ContestWin = 27,
    /// <summary>
    /// 擂台赛购买挑战次数,发送服务器时,值的单位为100,表示减免去了1000体力
    /// </summary>
	ContestPower = 28,
    /// <summary>
    /// 擂台赛重置挑战次数货币
    /// </summary>
	ContestReFresh = 30,
    /// <summary>
    /// 擂台赛额外挑战次数
    /// </summary>
	ContestAtkEx = 31,
    /// <summary>
    /// 天梯剩余攻击次数
    /// </summary>
	TourneyAtk = 32,
    /// <summary>
    /// 天梯购买挑战次数
    /// </summary>
	TourneyBuy = 33,
    /// <summary>
    /// 捐赠次数
    /// </summary>
	DonateCount = 38,
    /// <summary>
    /// 接送次数
    /// </summary>
	SupportCount = 40,
    /// <summary>
    /// 无尽对战剩余挑战次数
    /// </summary>
	ContinueStage = 52,
    /// <summary>
    /// 无尽对战第一部分挑战次数
    /// </summary>
	ContinueStage2 = 53,
    /// <summary>
    /// 无尽对战第二部分挑战次数
    /// </summary>
	ContinueStage3 = 54,
    /// <summary>
    /// 无尽对战第三部分挑战次数
    /// </summary>
	ContinueStage4 = 55,
    /// <summary>
    /// 无尽对战第四部分挑战次数
    /// </summary>
	ContinueStage5 = 56,
    /// <summary>
    /// 当前章节金钱副本已购买次数
    /// </summary>
	TreasureMoneyEx = 58,
    /// <summary>
    /// 当前章节经验副本已购买次数
    /// </summary>
	TreasureExpEx = 59,
    /// <summary>
    /// 发送求助
    /// </summary>
	HelpMe = 61,
    /// <summary>
    /// 援助他人
    /// </summary>
	HelpOtherPeople = 62,
    //限购商品刷新此处刷新的的是包裹限购的，后端从50修改为acitiveValue(活跃值减免的数值开始)
    /// <summary>
    /// 限购商品刷新
    /// </summary>
	LimitedProductRefresh = 73,
    /// <summary>
    /// 背包剩余格子
    /// </summary>
	BuyBag = 101,
    /// <summary>
    /// 拍卖行
    /// </summary>
	Auction = 107,
    /// <summary>
    /// 逛街周期
    /// </summary>
	CurArea1 = 110,
    /// <summary>
    /// 逛街周期
    /// </summary>
	CurArea2 = 111,
    /// <summary>
    /// 逛街周期
    /// </summary>
	CurArea3 = 112,
    /// <summary>
    /// 逛街周期
    /// </summary>
	CurArea4 = 113,
    /// <summary>
    /// 逛街周期
    /// </summary>
	CurArea5 = 114,
    /// <summary>
    /// 大月卡
    /// </summary>
	BigMonthCard = 115,
    /// <summary>
    /// 小月卡
    /// </summary>
	SmallMonthCard = 116,
    /// <summary>
    /// 体力值
    /// </summary>
	PowerValue = 118,
    //点石成金最暴击的次数
	MidasTouchCrit = 126,
    /// <summary>
    /// 反馈礼包
    /// </summary>
	VipBonusFeedBack = 127,
	/// <summary>
	/// The counter indexes here are sparse, explicit numbers. Gaps between them are not free slots
	/// that implicit numbering will fill, so a new member needs its own explicit value.
	/// </summary>
	FriendGetDear = 130,
	FriendGetPower = 131,
	ExtendCount = 136,
	/// <summary>
	/// The six HeroAssemblyCertainly indexes are consecutive, 142 to 147. For n from 1 to 6,
	/// HeroAssemblyCertainly1 + (n - 1) gives the index of slot n.
	/// </summary>
	HeroAssemblyCertainly1 = 142,
	HeroAssemblyCertainly2 = 143,
	HeroAssemblyCertainly3 = 144,
	HeroAssemblyCertainly4 = 145,
	HeroAssemblyCertainly5 = 146,
	HeroAssemblyCertainly6 = 147,
	/// <summary>
	/// PetIncubatorCount = 148 follows directly after HeroAssemblyCertainly6 = 147.
	/// </summary>
	PetIncubatorCount = 148,
	/// <summary>
	/// 已通关副本数量
	/// </summary>
	PetCount = 149,
	/// <summary>
	/// InternalRaven = 173 jumps past the 150s and 160s, which have no name in this enum.
	/// </summary>
	InternalRaven = 173,
	Plunder = 201,
};
public enum ERoleDWordCount : int {
	None = 0,
	/// <summary>
	/// CoinConsumerDay = 1 stands alone. The rest of the enum jumps to the 31 to 35 block.
	/// </summary>
	CoinConsumerDay = 1,
	/// <summary>
	///  铜钱-订单结算时，发放铜钱是，记录到ConsumerCount数值里。
	/// </summary>
	CoinConsumerAdd = 31,
	/// <summary>
	/// 元宝-订单结算时，发放铜钱是，记录到ConsumerCount数值里。
	/// </summary>
	GoldConsumerAdd = 32,
	/// <summary>
	/// 元宝-累计订单结算消耗
	/// </summary>
	GoldConsumerUse = 33,
	/// <summary>
	/// 铜钱-累计订单结算消耗
	/// </summary>
	CoinConsumerUse = 34,
	/// <summary>
	/// 数额-累计订单结算充值
	/// </summary>
	CashConsumerAdd = 35
}
/// <summary>
/// Empty is 0, so a default state is Empty.
/// </summary>
public enum ERoleGetState : int {
	/// <summary>
	/// 纯空状态
	/// </summary>
	Empty = 0,
	/// <summary>
	/// 正在请求
	/// </summary>
	Loading,
	/// <summary>
	/// 完成
	/// </summary>
	Complete
}
/// <summary>
/// The timer indexes are explicit. Some of them, 8, 9, 10 and 12, match entries in ERoleCount by
/// number.
/// </summary>
public enum ERoleTimeCount : int {
	None = 0,
	//体力恢复时间
	PowerTime = 4,
	//天梯CD
	TourneyCD = 7,
	//当前关卡藏宝阁耗费金钱
	TreasureMoney = 8,
	//当前关卡藏宝阁耗费经验
	TreasureExp = 9,
	//宝箱奖励时间重置
	TreasureReward = 10,
	//镇仙台占领时间
	MagicBoxTime = 11,
	//开启藏宝阁宝石次数时间
	TreasureCard = 12,
	//攻城八门增幅Boss生命值恢复时间
	AttactCityAddBossHp = 13,
	//当前章节金钱副本购买时间
	TreasureMoneyEx = 14,
	//当前章节经验副本购买时间
	TreasureExpEx = 15,
	//招募武将免费次数时间
	HeroAssemblyFree1 = 18,
	/// <summary>
	/// The HeroAssemblyFree slots take 18 to 22 in order. For n from 1 to 5, HeroAssemblyFree1 + (n
	/// - 1) gives slot n; for example, slot 3 is 20.
	/// </summary>
	HeroAssemblyFree2 = 19,
	HeroAssemblyFree3 = 20,
	HeroAssemblyFree4 = 21,
	HeroAssemblyFree5 = 22,
}
/// <summary>
/// The counter indexes are explicit and sparse.
/// </summary>
public enum ERoleWordCount : int {
	None = 0,
	/// <summary>
	/// ActiveValue = 1 is the only member without a comment of its own in this low range, which
	/// also holds GoldConsumerDay = 2 and GoldStoredDay = 3.
	/// </summary>
	ActiveValue = 1,
	//点石成金元宝消耗
	GoldConsumerDay = 2,
	//元宝储值
	GoldStoredDay = 3,
	//技能购买次数
	HeroAssemblyTotal = 48,
	//积分
	ContestScore = 50,
	//竞技场玩家当前武将类型数量
	ContestWarriorNone = 51,
	/// <summary>
	/// Blue, Purple and Golden take 52 to 54 after ContestWarriorNone = 51. That keeps them
	/// consecutive with the member above.
	/// </summary>
	ContestWarriorBlue = 52,
	ContestWarriorPurple = 53,
	ContestWarriorGolden = 54,
	//竞技场玩家当前8阶武将数量
	Rank8Lv = 55,
	//竞技场玩家当前6阶武将数量
	Rank6Lv = 56,
	//竞技场玩家当前5阶武将数量
	LvEquipBlue = 57,
	//竞技场玩家当前6阶武将数量
	LvEquipPurple = 58,
	/// <summary>
	/// LvEquipGolden = 59 and LvEquipRed = 60 follow LvEquipBlue = 57 and LvEquipPurple = 58 as one
	/// run of four.
	/// </summary>
	LvEquipGolden = 59,
	LvEquipRed = 60,
	//签到信息：当前连续签到天数
	ContestSignInContinuous
	= 63,
	/// <summary>
	/// ContestSignInAdd = 64 follows ContestSignInContinuous = 63, which is written across two
	/// lines above.
	/// </summary>
	ContestSignInAdd = 64,
	TourneyScore = 65,
	OfficialRank = 66,
	SkillUpCount = 67,
	SeekWarCount = 68,
	GiftWarCount = 69,
	GiftFriCount = 70,
	//历练进度
	StageWentNum = 71,
	//升星次数
	WarUpStarNum = 72,
	//采气值
	MagicBoxValue = 73,
	//镇仙台关卡
	MagicBoxScene = 74,
	//点将升官
	WarriorOfficerUpCount = 75,
	//点将冲榜
	WarriorRankUpCount = 76,
	//每日赠送好友的人次数
	FriendsGiftCount = 77,
}
/// <summary>
/// 技能使用类型
/// </summary>
public enum ESKillUseType : byte {
	/// <summary>
	/// None is 0, and the use types take 1 to 15, with Order = 15.
	/// </summary>
	None = 0,
	/// <summary>
	/// 攻击类
	/// </summary>
	Attack,
	/// <summary>
	/// 防御类
	/// </summary>
	Defense,
	/// <summary>
	/// 辅助类
	/// </summary>
	Support,
	/// <summary>
	/// 控场类
	/// </summary>
	Control,
	/// <summary>
	/// 治疗类
	/// </summary>
	Heal,
	/// <summary>
	/// 护卫类
	/// </summary>
	Guard,
	/// <summary>
	/// 合击类
	/// </summary>
	Unite,
	/// <summary>
	/// 反击类
	/// </summary>
	AtkBack,
	/// <summary>
	/// 全场回合型被动技能
	/// </summary>
	AllTime,
	/// <summary>
	/// 闪避类型
	/// </summary>
	Dodge,
	/// <summary>
	/// 每回合被动技能
	/// </summary>
	Round,
	/// <summary>
	/// 开局技能
	/// </summary>
	Open,
	/// <summary>
	/// 死亡技能
	/// </summary>
	Death,
	/// <summary>
	/// 特殊技能
	/// </summary>
	Special,
	/// <summary>
	/// 指挥技能
	/// </summary>
	Order,
}
/// <summary>
/// None is 0. Town, Outskirt and Battle take 1 to 3.
/// </summary>
public enum EScene : byte {
	None = 0,
	Town,
	Outskirt,
	Battle,
}
/// <summary>
/// General starts at 1, so 0 has no name. The values run to 7.
/// </summary>
public enum ESceneKind : byte {
	General = 1,
	Activity = 2,
	Event = 3,
	Duplucate = 4,
	/// <summary>
	/// Dungeon = 5 is explicit and stays 5 if other members are reordered.
	/// </summary>
	Dungeon = 5,//副本——全体战
	Vitual = 6,
	ActivityAndShowBoosMsg = 7,//活动-国家之战跑马灯
}
/// <summary>
/// The limits are explicit, from 0 to 24.
/// </summary>
public enum ESceneLimit : int {
	/// <summary>
	/// 无限制
	/// </summary>
	Noen = 0,
	/// <summary>
	/// 可以被传送进入
	/// </summary>
	TeleIn = 1,
	/// <summary>
	/// 角色可以被传送离开
	/// </summary>
	TeleOut = 2,
	/// <summary>
	/// 可以使用角色，除马拉松等
	/// </summary>
	CanAct = 3,
	/// <summary>
	/// 可登陆该场地
	/// </summary>
	CanLogin = 4,
	/// <summary>
	/// 可显示小地图
	/// </summary>
	ShowSmallMap = 5,
	/// <summary>
	/// 可显示中地图
	/// </summary>
	ShowMiddleMap = 6,
	/// <summary>
	/// 可显示大地图
	/// </summary>
	ShowWorldMap = 7,
	/// <summary>
	/// 可组队
	/// /// </summary>
	CanParty = 8,
	/// <summary>
	/// 可离开队伍离开
	/// </summary>
	LeavePartyOut = 9,
	/// <summary>
	///  是否可以开启PVP
	/// </summary>
	CanPVP = 10,
	/// <summary>
	///  显示国家币
	/// </summary>
	HaveCampCoin = 11,
	/// <summary>
	/// 不想加名字不能攻击限制，为了解决镇仙台好友问题，现在删掉
	/// </summary>
	CanFakePVP = 12,
	/// <summary>
	/// 是否显示武将
	/// </summary>
	ShowWarrior = 13,
	/// <summary>
	/// 是否是鲁班工坊
	/// </summary>
	Luban = 14,
	/// <summary>
	/// 公用地图类型
	/// </summary>
	Open = 15,
	/// <summary>
	/// 显示帮会相关功能
	/// </summary>
	SameGuild = 16,
	/// <summary>
	/// 公用副本地图类型
	/// </summary>
	CopyScene = 17,
	/// <summary>
	/// 公用副本地图类型
	/// </summary>
	ChangeSceneIndex = 18,
	/// <summary>
	/// 没有军团传送出去
	/// </summary>
	NoGuildTeleOut = 19,
	/// <summary>
	/// 战斗失败的传送出去
	/// </summary>
	BattleFailTeleOut = 20,
	/// <summary>
	/// 组队箭头特殊
	/// </summary>
	ChangeTeamKind = 21,
	/// <summary>
	/// 相同组队Kind
	/// </summary>
	TeamKind = 22,
	/// <summary>
	/// 相同军团PK
	/// </summary>
	SameGuildPK = 23,
	/// <summary>
	/// 同一个阵营的玩家是否可以PK
	/// </summary>
	SameCampPK = 24,
}
/// <summary>
/// The scene statuses take 0 to 14 in order.
/// </summary>
public enum ESceneStatus : byte {
	None = 0,
	EnterScene,
	FinishLoadingNpc,
	FinishLoadingPlayer,
	FinishLoadingScene,
	ExitScene,
	EnterBattle,
	LeaveBattle,
	EnterEvent,
	LeaveEvent,
	EnterShow,
	SkipShow,
	EndShow,
	ExitShow,
	/// <summary>
	/// Back in the world after a battle's result (BattleResultSys), after LeaveBattle.
	/// </summary>
	Lobby,
}
/// <summary>
/// 引导旗状态
/// </summary>
public enum ESeeFlagStatus : byte {
	/// <summary>
	/// 无
	/// </summary>
	None = 0,
	/// <summary>
	/// 显示
	/// </summary>
	Enable,
	/// <summary>
	/// 隐藏
	/// </summary>
	Disable,
}
/// <summary>
/// None is 0. Player is 1 and Npc is 2.
/// </summary>
public enum ESelectRoleKind : byte {
	None = 0,
	/// <summary>
	/// 选择玩家
	/// </summary>
	Player,
	/// <summary>
	/// 选择NPC
	/// </summary>
	Npc,
}
/// <summary>
/// None is 0, and the send modes take 1 to 5.
/// </summary>
public enum ESendServer : byte {
	None = 0,
	/// <summary>
	/// 客户端动作触发,不用发送服务器,服务器会通过roleAction调用播放
	/// </summary>
	ServerEffect,
	//动作完成后发给服务器，服务器会记录通讯
	ClientEnd,
	//客户端动作触发：触发特效，发送服务器
	ClientTrig,
	//服务器调用客户端的接口，动作完成后不用发送服务器
	ServerCall,
	//已发送通讯协议
	HasSent,
	/// <summary>
	/// Error is 6, the last value.
	/// </summary>
	Error,
}
/// <summary>
/// The backing type is ushort. TreasureReward starts at 1 and TreasureCard is 2.
/// </summary>
public enum EServerDyn : ushort {
	TreasureReward = 1,
	TreasureCard,
}
/// <summary>
/// 设置按钮子类
/// </summary>
public enum ESettingBtn : int {
	/// <summary>
	/// 按钮总分类:界面类型使用
	/// </summary>
	None = 0,
	/// <summary>
	/// Logout starts at 1, and the members after it count on implicitly: Announce = 2, NewHandBook
	/// = 3, Mail = 4, ChangePrize = 5, ChangeBranch = 6, BindingFB = 7 and UserCentre = 8. Quality
	/// is set apart at 99.
	/// </summary>
	Logout = 1,
	Announce,
	NewHandBook,
	Mail,
	/// <summary>
	/// 客户端更改领取渠道
	/// </summary>
	ChangePrize,
	/// <summary>
	/// 客户端更改分支渠道
	/// </summary>
	ChangeBranch,
	/// <summary>
	/// BindingFB is 7. Inserting a member before UserCentre shifts UserCentre from 8, but leaves
	/// Quality at 99.
	/// </summary>
	BindingFB,
	/// <summary>
	/// 用户中心
	/// </summary>
	UserCentre,
	/// <summary>
	/// 画质切换button
	/// </summary>
	Quality = 99,
}
public enum ESettingSwitch : int {
	None = 0,
	/// <summary>
	/// The switches use explicit values from 1 to 10, and None = 0 means no switch.
	/// </summary>
	Music = 1,
	Sound = 2,
	Shadows = 3,
	Effect = 4,
	PlayerTitle = 5,
	/// <summary>
	///  军团入驻开关
	/// </summary>
	PlayerGuild = 6,
	/// <summary>
	/// 推送
	/// </summary>
	Notify = 7,
	/// <summary>
	///  友情约战
	/// </summary>
	PlayerAsk = 8,
	/// <summary>
	///  查看武将信息开关
	/// </summary>
	PlayerShowWarrior = 9,
	/// <summary>
	///  复活读条
	/// </summary>
	VIPText = 10,
}
/// <summary>
/// 粒子特效显示
/// </summary>
public enum EShowParticle : byte {
	/// <summary>
	/// UI显示
	/// </summary>
	UI = 0,
	/// <summary>
	/// 场景显示
	/// </summary>
	Scene,
	/// <summary>
	/// 模型显示
	/// </summary>
	Model,
	/// <summary>
	/// UI显示
	/// </summary>
	HUD,
	AddEquip,
	Backdrop,
	Battle,
	BattleAddEffect,
	BattleEffect,
	DefaultRoot,
	Depth,
	EsBind,
	GUI,
	NoneEvent,
	Role,
	Session,
	ShowPartical,
	ShowSystem,
	Special,
	UI_2D,
	WindowUI,
	_2D,
	bg,
	spUI,
}
/// <summary>
/// Dungeon = 0 is the only member, so default(EShowPosKind) is Dungeon.
/// </summary>
public enum EShowPosKind : int {
	/// <summary>
	/// 副本中其他类型
	/// </summary>
	Dungeon = 0,
}
/// <summary>
/// The values start at 1, so 0 has no name.
/// </summary>
public enum ESimpleBattleNotify : int {
	//从Npc点击进入
	Npc = 1, //C_EnterSimpleBattle
	//从地雷中进入
	LandMine = 2, //LandMineBattle
	//客户端使用
	ClientBattle = 3,
}
/// <summary>
/// 技能特效触发时机
/// </summary>
public enum ESkillEffectTiming : byte {
	/// <summary>
	/// None is 0, and the timings take 1 to 6.
	/// </summary>
	None = 0,
	/// <summary>
	/// 施法
	/// </summary>
	Spell,
	/// <summary>
	/// 行动开始
	/// </summary>
	ActionStart,
	/// <summary>
	/// 行动命中
	/// </summary>
	ActionHit,
	/// <summary>
	/// 受伤
	/// </summary>
	Hurt,
	/// <summary>
	/// 特效对象
	/// </summary>
	Object,
	/// <summary>
	/// 特效对象结束
	/// </summary>
	ObjectEnd,
}
public enum ESpeaker : byte {
	/// <summary>
	/// 空，无任何显示
	/// </summary>
	Null = 0,
	/// <summary>
	/// 玩家角色
	/// </summary>
	Player,
	/// <summary>
	/// 未知角色
	/// </summary>
	Options,
	/// <summary>
	/// NPC一
	/// </summary>
	NPC_1,
	/// <summary>
	/// NPC二
	/// </summary>
	NPC_2,
	/// <summary>
	/// NPC三
	/// </summary>
	NPC_3,
	/// <summary>
	/// NPC四
	/// </summary>
	NPC_4,
	/// <summary>
	/// NPC五
	/// </summary>
	NPC_5,
	/// <summary>
	/// 不显示，空白显示
	/// </summary>
	None
}
/// <summary>
/// 特殊的条件种类
/// </summary>
public enum ESpecialStintKind : byte {
	/// <summary>
	/// None is 0, and MilitaryKind is pinned to 1. Job ends the run at 5.
	/// </summary>
	None = 0,
	/// <summary>
	/// 方士
	/// </summary>
	MilitaryKind = 1,
	/// <summary>
	/// 性别
	/// </summary>
	Sex,
	/// <summary>
	/// 国家
	/// </summary>
	Country,
	/// <summary>
	/// 武将类型
	/// </summary>
	JobKind,
	/// <summary>
	/// 武将职业
	/// </summary>
	Job,
}
/// <summary>
/// bk is 0, so a default prefix is bk. Ach is 5.
/// </summary>
public enum ESpritePrefix : int {
	bk = 0,
	Item,
	H,
	Skill,
	Array,
	Ach,
}
/// <summary>
/// 功能状态
/// </summary>
public enum EStateValue : byte {
	/// <summary>
	/// None is 0, and the named states start at 31. The members after NoEnemy count on implicitly,
	/// from SceneSpeed = 32 up to LessValue = 37.
	/// </summary>
	None = 0,
	/// <summary>
	/// 不出战
	/// </summary>
	NoEnemy = 31,
	/// <summary>
	/// 场景速度
	/// </summary>
	SceneSpeed,
	/// <summary>
	/// 藏宝阁
	/// </summary>
	PlusTreature,
	/// <summary>
	/// 免战
	/// </summary>
	NoPK,
	/// <summary>
	/// 游戏内货币获取加成
	/// </summary>
	PlusEXP,
	/// <summary>
	/// 属性加成
	/// </summary>
	PlusValue,
	/// <summary>
	/// 属性减少
	/// </summary>
	LessValue,
	RaceMapSpeed,
}
/// <summary>
/// The values 0 to 7 are explicit.
/// </summary>
public enum ETalkingDataNotify : int {
	None = 0,
	/// <summary>
	/// 看动画
	/// </summary>
	LookMovie = 1,
	/// <summary>
	/// 创建角色
	/// </summary>
	CreatRole = 2,
	/// <summary>
	/// 战斗开始通知
	/// </summary>
	BattleShow = 3,
	/// <summary>
	/// 选服登陆通知
	/// </summary>
	LoginSetAccount = 4,
	//升级通知
	LvUp = 5,
	/// <summary>
	/// 主线任务开始
	/// </summary>
	MainMissionBegin = 6,
	/// <summary>
	/// 主线任务结束
	/// </summary>
	MainMissionCompleted = 7
}
/// <summary>
/// MoveTo is 0 and is the default.
/// </summary>
public enum ETargetKind : byte {
	/// <summary>
	/// 移动到
	/// </summary>
	MoveTo = 0,
	/// <summary>
	/// 旋转到
	/// </summary>
	RotateTo,
	/// <summary>
	/// 平移到
	/// </summary>
	TranslateTo,
}
/// <summary>
/// 教学条件
/// </summary>
public enum ETeachCondition : int {
	/// <summary>
	/// None is 0, and the conditions are explicit from 1.
	/// </summary>
	None = 0,
	/// <summary>
	/// 每次点击
	/// </summary>
	EveryClick = 1,
	/// <summary>
	/// 指定触发按钮
	/// </summary>
	Button = 2,
	/// <summary>
	/// 打开界面
	/// </summary>
	OpenUI = 3,
	/// <summary>
	/// 关闭界面
	/// </summary>
	CloseUI = 4,
	/// <summary>
	/// 有某功能数显
	/// </summary>
	GetDynamic = 5,
	/// <summary>
	/// 收到服务器扩展动态值
	/// </summary>
	SendGetFlag = 6,
	/// <summary>
	/// 收到客户端端延伸数值
	/// </summary>
	ClientGetFlag = 7,
	/// <summary>
	/// 等待战斗选项
	/// </summary>
	WaitBattleSelectBtn = 8,
	/// <summary>
	/// 战斗锁住9
	/// </summary>
	BattleCountdownLock = 9,
	/// <summary>
	/// 战斗锁定对象
	/// </summary>
	BattleSelectTarget = 10,
	/// <summary>
	/// Close = 11 and BattleAutoBtn = 12 continue the explicit numbering after BattleSelectTarget =
	/// 10.
	/// </summary>
	Close = 11,
	BattleAutoBtn = 12,
}
/// <summary>
/// 教学种类
/// </summary>
public enum ETeachKind : int {
	/// <summary>
	/// None is 0. UITag to GetAchievementFlag take 3 to 5.
	/// </summary>
	None = 0,
	/// <summary>
	/// 新手教程
	/// </summary>
	NewHand = 1,
	/// <summary>
	/// 玩法教程
	/// </summary>
	Funtion = 2,
	/// <summary>
	/// UITag = 3, OutskirtBattle = 4 and GetAchievementFlag = 5 are explicit.
	/// </summary>
	UITag = 3,
	OutskirtBattle = 4,
	GetAchievementFlag = 5,
	/// <summary>
	/// 任务已完成
	/// </summary>
	OverMission = 6,
	/// <summary>
	/// 任务进度
	/// </summary>
	TakeMission = 7,
}
/// <summary>
/// 队伍类型
/// </summary>
public enum ETeamKind : byte {
	/// <summary>
	/// 正常队伍
	/// </summary>
	Normal = 0,
	/// <summary>
	/// 历练队伍
	/// </summary>
	BeTrain = 1,
}
/// <summary>
/// Easy starts at 1, so 0 is not a named difficulty. The values run 1 to 5 and can stand for a tier
/// level directly.
/// </summary>
public enum ETreasureDifficult : byte {
	/// <summary>
	/// 简易宝箱
	/// </summary>
	Easy = 1,
	/// <summary>
	/// 普通宝箱
	/// </summary>
	Normal = 2,
	/// <summary>
	/// 高难宝箱
	/// </summary>
	Hard = 3,
	/// <summary>
	/// 地狱宝箱
	/// </summary>
	Hell = 4,
	/// <summary>
	/// 大师宝箱
	/// </summary>
	Master = 5,
}
/// <summary>
/// 行动种类
/// </summary>
/// <remarks>行动计数时加1 如：DOPath = 3是行动计数</remarks>
public enum ETweenActionCustomKind : byte {
	/// <summary>
	/// None is 0, and the implicit values run to Bat_ChangeLayer = 18.
	/// </summary>
	None = 0,
	/// <summary>
	/// 出气泡
	/// </summary>
	BubbleTalk,
	/// <summary>
	/// 播特效
	/// </summary>
	Effect,
	/// <summary>
	/// 播动画
	/// </summary>
	Animator,
	/// <summary>
	///  相机跟随玩家
	/// </summary>
	CameraLockPlayer,
	/// <summary>
	/// 相机不跟随
	/// </summary>
	CameraUnLock,
	/// <summary>
	/// 相机跟随
	/// </summary>
	CameraFollowTarget,
	/// <summary>
	/// 摄影机遮罩
	/// </summary>
	CamearLayerMask,
	/// <summary>
	/// 玩家跟随
	/// </summary>
	RoleFollowTarget,
	/// <summary>
	/// 玩家不可见
	/// </summary>
	Invisible,
	/// <summary>
	/// 停止特效
	/// </summary>
	StopEffect,
	/// <summary>
	/// 动作行为:添加友军 
	/// </summary>
	Bat_CallReinforce,
	/// <summary>
	/// 动作行为: 清除友军
	/// </summary>
	Bat_ClearReinforce,
	/// <summary>
	/// 动作行为:弹出对话框
	/// </summary>
	Bat_Dialog,
	/// <summary>
	/// DOPath gets the implicit value 14, because it counts on from None = 0 through Bat_Dialog =
	/// 13. Inserting or removing any member above it changes this value and every later one in the
	/// enum.
	/// </summary>
	DOPath,
	/// <summary>
	/// 动作行为:渐变动作
	/// </summary>
	DOFade,
	/// <summary>
	/// 动作行为:改变模型
	/// </summary>
	Bat_ChangeModel,
	/// <summary>
	/// 动作行为:震动
	/// </summary>
	Bat_CameraShake,
	/// <summary>
	/// anm 切换图层
	/// </summary>
	Bat_PosEffect,
	/// <summary>
	/// 切换图层
	/// </summary>
	Bat_ChangeLayer,
}
/// <summary>
/// 动作类型
/// </summary>
/// <remarks>每增加或减少3倍数个动作，需要把<see cref="ETweenActionCustomKind"/>增或减的对应倍数个</remarks>
public enum ETweenActionKind : byte {
	/// <summary>
	/// Implicit values run from None = 0 to DOEmpty = 7. The remark above ties how many members
	/// this enum has to ETweenActionCustomKind, so a member added or removed here has to be matched
	/// there.
	/// </summary>
	None = 0,
	DOMove,
	DORotate,
	DOAddInterval,
	/// <summary>
	/// 注视点
	/// </summary>
	DOLookAt,
	/// <summary>
	/// 抖动
	/// </summary>
	DOShake,
	/// <summary>
	/// DOLookAtMove is 6 and DOEmpty is 7. Appending after DOEmpty keeps the existing numbers;
	/// inserting earlier renumbers them.
	/// </summary>
	DOLookAtMove,
	/// <summary>
	/// 空动作
	/// </summary>
	DOEmpty,
}
/// <summary>
/// 动作链接方式
/// </summary>
public enum ETweenAddKind : byte {
	/// <summary>
	/// 动作加在链接最后
	/// </summary>
	Append = 1,
	/// <summary>
	/// 动作和一个动作同时执行
	/// </summary>
	Join,
	/// <summary>
	/// 动作放在链接最开始
	/// </summary>
	Prepend,
}
/// <summary>
/// DO动作的目标
/// </summary>
/// <remarks>因为客户端的多套动作，指向性问题，依赖对象集，必须建在这里，才能动态切换，
/// 所以需要目标类型，开始不知道指向什么，是动态指向的</remarks>
public enum ETweenTargetKind : byte {
	// 无
	None = 0,
	/// <summary>
	/// 自己
	/// </summary>
	SelfPlayer,
	/// <summary>
	/// NPC
	/// </summary>
	Npc,
	/// <summary>
	/// Camera
	/// </summary>
	Camera,
	/// <summary>
	/// 地板
	/// </summary>
	Floor,
	/// <summary>
	/// 战斗自己
	/// </summary>
	BattleSelf,
	/// <summary>
	/// 战斗队员
	/// </summary>
	BattleTeam,
	/// <summary>
	/// 战斗敌人
	/// </summary>
	BattleEnemy,
	//设备(副本主线任务中打开的灯塔等)
	Device
}
/// <summary>
/// ui动作类型
/// </summary>
public enum EUIAct : byte {
	/// <summary>
	/// None is 0. OpenUI is 1 and CloseUI is 2.
	/// </summary>
	None = 0,
	OpenUI,
	CloseUI
}
/// <summary>
/// UI层次
/// </summary>
public enum EUILayer : byte {
	/// <summary>
	/// 第1层界面
	/// </summary>
	Layer_1 = 0,
	/// <summary>
	/// Layer_2 to Layer_10 take 1 to 9 implicitly, following Layer_1 = 0.
	/// </summary>
	Layer_2,
	Layer_3,
	Layer_4,
	Layer_5,
	Layer_6,
	Layer_7,
	Layer_8,
	Layer_9,
	Layer_10,
	/// <summary>
	/// Layer_HUD is 10, one past Layer_10 = 9. The layers are zero-based, so Layer_n has the value
	/// n - 1.
	/// </summary>
	Layer_HUD,
	High = Layer_8,
	Higher = Layer_9,
	Top = Layer_9,
	MaxOnTop = Layer_10,
}
/// <summary>
/// 界面序号
/// </summary>
public enum EUINum : int {
	/// <summary>
	/// 主场看
	/// </summary>
	Main = 2,
	/// <summary>
	/// 抽奖
	/// </summary>
	Spinner = 3,
	/// <summary>
	/// Screen numbers are explicit and sparse, so gaps between them are expected. A new screen
	/// needs an explicit unused number.
	/// </summary>
	Reward = 6,
	RoleInfo = 15,
	RoleList = 16,
	WarriorMulti = 18,
	MagicBox = 19,
	Train = 21,
	WarriorLvUp = 22,
	WarriorPartice = 25,
	WarriorSkill = 27,
	FormationLvUp = 28,
	GrowItem = 32,
	/// <summary>
	/// 天命
	/// </summary>
	OfficeTalent = 33,
	WordMap = 41,
	Collection = 59,
	Bag = 71,
	DetailInfo = 72,
	Auction = 74,
	/// <summary>
	/// 首冲
	/// </summary>
	FirstPurchase = 77,
	Purchase = 78,
	/// <summary>
	/// 限购
	/// </summary>
	LimitedProudct = 79,
	Store = 80,
	/// <summary>
	/// VIP
	/// </summary>
	VipUI = 83,
	ItemHint = 84,
	MidasTouch = 85,
	/// <summary>
	/// 签到
	/// </summary>
	DailySignIn = 87,
	RewardBox = 89,
	/// <summary>
	/// 合成
	/// </summary>
	CompoundItem = 91,
	/// <summary>
	/// 现金流选择
	/// </summary>
	CashFlowSelect = 92,
	/// <summary>
	/// 序列码引导
	/// </summary>
	SerialNumberInput = 93,
	/// <summary>
	/// 对酒当歌
	/// </summary>
	Bingo = 94,
	/// <summary>
	/// 对酒当歌用详情
	/// </summary>
	BingoRates = 98,
	/// <summary>
	/// 概率
	/// </summary>
	Rates = 99,
	/// <summary>
	/// 每日活动
	/// </summary>
	DailyEvent = 109,
	/// <summary>
	/// 七日登陆
	/// </summary>
	OnLinePrizze = 112,
	/// <summary>
	/// 基业界面
	/// </summary>
	PlacardUI = 117,
	/// <summary>
	/// 攻城八门
	/// </summary>
	AttackCityUI = 118,
	/// <summary>
	/// 设置界面
	/// </summary>
	Options = 126,
	/// <summary>
	/// 换技能界面
	/// </summary>
	ChangeSkill = 131,
	/// <summary>
	/// PetInfo, PetIncubator and PetReinforce are consecutive, 148 to 150. Flagship then jumps to
	/// 154.
	/// </summary>
	PetInfo = 148,
	PetIncubator = 149,
	PetReinforce = 150,
	Flagship = 154,
	/// <summary>
	/// 世界Boss
	/// </summary>
	WorldBossList = 155,
	/// <summary>
	/// 地区Boss
	/// </summary>
	AreaBossList = 156,
	MainUI = 2,
	Loading = 4,
	UI007 = 7,
	UI011_Battle = 11,
	UI011_HUD = 11,
	FormationMenu = 13,
	UI013 = 13,
	UI013_DrawStore = 13,
	UI014 = 14,
	UI016 = 16,
	UI021 = 21,
	UI022_Warp_Point = 22,
	UI034_BattleResult = 34,
	UI035 = 35,
	UI036 = 36,
	ChapterSelect = 42,
	UI042 = 42,
	MissionDiary = 44,
	UI044 = 44,
	ChapterLevel = 45,
	UI048_Dungeon = 48,
	MissionNavigation = 51,
	UI051_MissionNavigation = 51,
	UI053 = 53,
	UI057 = 57,
	UI060_Treasure = 60,
	UI065 = 65,
	SeekWarrior = 73,
	UI073 = 73,
	UI083 = 83,
	UI087 = 87,
	UI087_DailySignIn = 87,
	UI094 = 94,
	UI094_Bingo = 94,
	HeroAssembly = 96,
	WarriorInfo = 97,
	UI101 = 101,
	UI104 = 104,
	Friend = 105,
	UI105 = 105,
	Leaderboard = 106,
	UI109 = 109,
	UI109_DailyEvent = 109,
	UI112 = 112,
	UI113 = 113,
	UI114 = 114,
	UI127 = 127,
	WarriorCard = 127,
	UI134 = 134,
	Faction = 137,
	UI140 = 140,
	ImagineSpace = 25,
	ItemJumpWord = 158,
	ManyPeopleBattle = 159,
	ModifyCounter = 160,
	MountAwaken = 161,
	ProduceMenu = 162,
	RuinsUI = 163,
	SelectItemKind = 116,
	UILock = 3,
}
