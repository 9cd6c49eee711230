/*
 * Maps each eCashFlowDataKind value to one channel object that describes a store or payment
 * channel for a region, such as its game-type code, store product IDs, public key, item-ID formats
 * or purchase URL. GetData switches on the kind and passes that kind's private field to
 * GFunction.GetUnit. It stores the result in mDataKind and hands it back through the ref
 * parameter. The nested classes are private to the manager and only override members of bases such
 * as CashFlowDataGoogle, CashFlowDataIOS and CashFlowDataMyCard, so callers reach them only as
 * CashFlowDataBase.
 */
using DG.Tweening;

/// <summary>
/// The Singleton base supplies the shared instance. The seventeen fields below hold one channel
/// object each, so every GetData call for a given kind goes through the same field.
/// </summary>
public class CashFlowDataManager : Singleton<CashFlowDataManager>
{
    /// <summary>
    /// Holds the result of the most recent GetData call, including null after an unknown kind. It
    /// is written only inside GetData and copied to the caller at the end of each call.
    /// </summary>
    private CashFlowDataBase mDataKind;

	/// <summary>
	/// One field per supported kind, grouped by region prefix. Each is passed by ref, so GetUnit is
	/// able to assign it. A new kind needs both a field here and a matching case in GetData, or it
	/// falls into the default branch.
	/// </summary>
	TW_Google		mTW_Google;
	TW_IOS			mTW_IOS;
	TW_MyCard		mTW_MyCard;
	TW_Friday		mTW_Friday;

	GLOBAL_Google	mGLOBAL_Google;
	GLOBAL_quarizo		mGLOBAL_quarizo;
	GLOBAL_IOS		mGLOBAL_IOS;
	
	HK_Google		mHK_Google;
	HK_IOS			mHK_IOS;
	HK_MyCard		mHK_MyCard;
	HK_Alipay		mHK_Alipay;

	CN_Google		mCN_Google;
	CN_IOS			mCN_IOS;
	CN_MyCard		mCN_MyCard;
	CN_Alipay		mCN_Alipay;

	TH_Google		mTH_Google;
	TH_IOS			mTH_IOS;

	/// <summary>
	/// Returns true when kind has a case, and false with dataKind set to null otherwise. For
	/// example, TW_IOS selects mTW_IOS, whose GameType is "66". An enum value with no case logs its
	/// name and yields false and null.
	/// </summary>
	public bool GetData(eCashFlowDataKind kind, ref CashFlowDataBase dataKind)
	{
		// Starts true and only the default branch clears it, so true means the kind is known, not
		// that GetUnit returned a non-null object.
		bool isExist = true;

		switch (kind)
		{
			// Each case passes its own field by reference, so whatever GetUnit leaves in that
			// field is still there the next time the same kind is requested.
			case eCashFlowDataKind.TW_Google:		mDataKind = GFunction.GetUnit(ref mTW_Google);			break;
			case eCashFlowDataKind.TW_IOS:			mDataKind = GFunction.GetUnit(ref mTW_IOS);				break;
			case eCashFlowDataKind.TW_MyCard:		mDataKind = GFunction.GetUnit(ref mTW_MyCard);			break;
			case eCashFlowDataKind.TW_Friday:		mDataKind = GFunction.GetUnit(ref mTW_Friday);			break;

			case eCashFlowDataKind.GLOBAL_Google:	mDataKind = GFunction.GetUnit(ref mGLOBAL_Google);		break;
			case eCashFlowDataKind.GLOBAL_quarizo:		mDataKind = GFunction.GetUnit(ref mGLOBAL_quarizo);		break;
			case eCashFlowDataKind.GLOBAL_IOS:		mDataKind = GFunction.GetUnit(ref mGLOBAL_IOS);			break;
				
			case eCashFlowDataKind.HK_Google:		mDataKind = GFunction.GetUnit(ref mHK_Google);			break;
			case eCashFlowDataKind.HK_IOS:			mDataKind = GFunction.GetUnit(ref mHK_IOS);				break;
			case eCashFlowDataKind.HK_MyCard:		mDataKind = GFunction.GetUnit(ref mHK_MyCard);			break;
			case eCashFlowDataKind.HK_Alipay:		mDataKind = GFunction.GetUnit(ref mHK_Alipay);			break;
				
			case eCashFlowDataKind.CN_Google:		mDataKind = GFunction.GetUnit(ref mCN_Google);			break;
			case eCashFlowDataKind.CN_IOS:			mDataKind = GFunction.GetUnit(ref mCN_IOS);				break;
			case eCashFlowDataKind.CN_MyCard:		mDataKind = GFunction.GetUnit(ref mCN_MyCard);			break;
			case eCashFlowDataKind.CN_Alipay:		mDataKind = GFunction.GetUnit(ref mCN_Alipay);			break;
				
			case eCashFlowDataKind.TH_Google:		mDataKind = GFunction.GetUnit(ref mTH_Google);			break;
			case eCashFlowDataKind.TH_IOS:			mDataKind = GFunction.GetUnit(ref mTH_IOS);				break;
				
			// Reached by any eCashFlowDataKind member without a case. Logging the name through
			// EnumUtil.GetName shows which mapping is absent.
			default:
				mDataKind = null;
				isExist = false;
				D.error("CashFlowDataManager GetData Error : " + EnumUtil.GetName(kind));
				break;
		}
		
		// Overwrites whatever the caller passed in, on the failure path as well, so the caller's
		// variable never keeps its old value.
		dataKind = mDataKind;
		return isExist;
	}

	// TW
	class TW_Google : CashFlowDataGoogle
	{
        /// <summary>
        /// All four TW classes report "66", so the game type alone cannot tell those channels
        /// apart. The channel is fixed by which class GetData picked.
        /// </summary>
        readonly string Game_Type		= "66";
		/// <summary>
		/// Exposed through PublicKey. Among the classes here, only the Google ones override that
		/// member.
		/// </summary>
		readonly string AndroidPublcKey = "TW_GOOGLE_PLAY_PUBLIC_KEY";
		/// <summary>
		/// Thirteen IDs: three month items followed by ten gold items. TW_IOS keeps the same
		/// amounts in the same order under its own prefix.
		/// </summary>
		readonly string[] ProductIDAY	= {	"net.quabevia.tsmtw.month300",
											"net.quabevia.tsmtw.month150",
											"net.quabevia.tsmtw.month120",
											"net.quabevia.tsmtw.gold2990",
											"net.quabevia.tsmtw.gold1590",
											"net.quabevia.tsmtw.gold630",
											"net.quabevia.tsmtw.gold360",
											"net.quabevia.tsmtw.gold240",
											"net.quabevia.tsmtw.gold60",
											"net.quabevia.tsmtw.gold420",
											"net.quabevia.tsmtw.gold490",
											"net.quabevia.tsmtw.gold1090",
											"net.quabevia.tsmtw.gold1190"
	                                   };

        public override string GameType { get { return Game_Type; } }
		/// <summary>
		/// Returns the field's array itself rather than a copy. readonly stops the field from being
		/// reassigned, but not its elements from being changed through the returned reference.
		/// </summary>
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
        public override string PublicKey { get { return AndroidPublcKey; } }
    }

	/// <summary>
	/// Overrides only GameType, so every other detail of this channel comes from
	/// CashFlowDataMyCard.
	/// </summary>
	class TW_MyCard : CashFlowDataMyCard
	{
		readonly string Game_Type	= "66";

		public override string GameType	{ get { return Game_Type; } }
    }

	/// <summary>
	/// Like TW_MyCard, this class supplies only the shared TW game type and inherits the rest from
	/// CashFlowDataFriday.
	/// </summary>
	class TW_Friday : CashFlowDataFriday
	{
		readonly string Game_Type	= "66";

		public override string GameType	{ get { return Game_Type; } }
    }

	/// <summary>
	/// No PublicKey or CashUrl override, so those come from CashFlowDataIOS.
	/// </summary>
	class TW_IOS : CashFlowDataIOS
	{
		readonly string Game_Type	= "66";
		readonly string[] ProductIDAY	= {	"com.quabevia.tsmtw.month300",
											"com.quabevia.tsmtw.month150t",
											"com.quabevia.tsmtw.month120",
											"com.quabevia.tsmtw.gold2990",
											"com.quabevia.tsmtw.gold1590",
											"com.quabevia.tsmtw.gold630",
											"com.quabevia.tsmtw.gold360",
											"com.quabevia.tsmtw.gold240",
											"com.quabevia.tsmtw.gold60",
											"com.quabevia.tsmtw.gold420",
											"com.quabevia.tsmtw.gold490",
											"com.quabevia.tsmtw.gold1090",
											"com.quabevia.tsmtw.gold1190"
	                                   };
        
        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
    }

	// GLOBAL
	class GLOBAL_Google : CashFlowDataGoogle
	{
        /// <summary>
        /// GLOBAL_Google, GLOBAL_quarizo and GLOBAL_IOS all use the code "40111".
        /// </summary>
        readonly string Game_Type		= "40111";
        readonly string AndroidPublcKey = "GLOBAL_GOOGLE_PLAY_PUBLIC_KEY";
		/// <summary>
		/// Sixteen gold-only IDs with no month items. GLOBAL_IOS lists the same sixteen amounts in
		/// the same order, and differs only in the android or ios segment.
		/// </summary>
		readonly string[] ProductIDAY	= {	"com.lorletix.ts5m.android.gold120",
											"com.lorletix.ts5m.android.gold480",
											"com.lorletix.ts5m.android.gold200",
											"com.lorletix.ts5m.android.gold370",
											"com.lorletix.ts5m.android.gold888",
											"com.lorletix.ts5m.android.gold2990",
											"com.lorletix.ts5m.android.gold1490",
											"com.lorletix.ts5m.android.gold450",
											"com.lorletix.ts5m.android.gold300",
											"com.lorletix.ts5m.android.gold180",
											"com.lorletix.ts5m.android.gold90",
											"com.lorletix.ts5m.android.gold30",
											"com.lorletix.ts5m.android.gold275",
											"com.lorletix.ts5m.android.gold725",
											"com.lorletix.ts5m.android.gold2550",
											"com.lorletix.ts5m.android.gold5380"
		                               };

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
        public override string PublicKey { get { return AndroidPublcKey; } }
    }

	/// <summary>
	/// Derives from CashFlowData980x instead of a single-store base. It overrides both a MyCard and
	/// an Alipay item-ID format, so this one kind carries the formats for two channels.
	/// </summary>
	class GLOBAL_quarizo : CashFlowData980x
	{
        readonly string Game_Type		= "40111";

		public override string GameType { get { return Game_Type; } }

		/// <summary>
		/// The {0} placeholder takes the pack amount through string formatting. For example, 120
		/// gives "com.lorletix.ts5m.mycard.gold120".
		/// </summary>
		public override string MyCardItmeIdFormat { get { return "com.lorletix.ts5m.mycard.gold{0}"; } }
		/// <summary>
		/// Unlike the MyCard format, this one has no prefix. An amount of 480 formats to "gold480".
		/// </summary>
		public override string AlipayItmeIdFormat { get { return "gold{0}"; } }
	}
	

	/// <summary>
	/// Shares "40111" with the other GLOBAL classes. Its list matches GLOBAL_Google index for
	/// index.
	/// </summary>
	class GLOBAL_IOS : CashFlowDataIOS
	{
        readonly string Game_Type = "40111";
		readonly string[] ProductIDAY	= {	"com.lorletix.ts5m.ios.gold120",
											"com.lorletix.ts5m.ios.gold480",
											"com.lorletix.ts5m.ios.gold200",
											"com.lorletix.ts5m.ios.gold370",
											"com.lorletix.ts5m.ios.gold888",
											"com.lorletix.ts5m.ios.gold2990",
											"com.lorletix.ts5m.ios.gold1490",
											"com.lorletix.ts5m.ios.gold450",
											"com.lorletix.ts5m.ios.gold300",
											"com.lorletix.ts5m.ios.gold180",
											"com.lorletix.ts5m.ios.gold90",
											"com.lorletix.ts5m.ios.gold30",
											"com.lorletix.ts5m.ios.gold275",
											"com.lorletix.ts5m.ios.gold725",
											"com.lorletix.ts5m.ios.gold2550",
											"com.lorletix.ts5m.ios.gold5380"
		                            	};

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
    }
	

	// HK
	class HK_Google : CashFlowDataGoogle
	{
        /// <summary>
        /// The HK and CN classes all use "80", so GameType cannot separate those two regions.
        /// </summary>
        readonly string Game_Type = "80";
		readonly string AndroidPublcKey = "HK_GOOGLE_PLAY_PUBLIC_KEY";
		/// <summary>
		/// The HK Android ids start with "com.x980" while the HK iOS ids start with "com.quarizo". The
		/// prefixes are not interchangeable between the two stores.
		/// </summary>
		readonly string[] ProductIDAY	= {	"com.x980.newsango.month78",
											"com.x980.newsango.month38",
											"com.x980.newsango.month28",
											"com.x980.newsango.gold2990",
											"com.x980.newsango.gold1590",
											"com.x980.newsango.gold630",
											"com.x980.newsango.gold366",
											"com.x980.newsango.gold240",
											"com.x980.newsango.gold60",
											"com.x980.newsango.gold2390",
											"com.x980.newsango.gold990",
											"com.x980.newsango.gold660",
											"com.x980.newsango.gold390"
		                               };

        public override string GameType { get { return Game_Type; } }
		/// <summary>
		/// Same month-then-gold order as HK_IOS, thirteen entries, so the same index picks the same
		/// amount on both stores.
		/// </summary>
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
        public override string PublicKey { get { return AndroidPublcKey; } }
    }

	class HK_IOS : CashFlowDataIOS
	{
        readonly string Game_Type = "80";
		readonly string[] ProductIDAY	= {	"com.quarizo.newsango.month78",
											"com.quarizo.newsango.month38",
											"com.quarizo.newsango.month28",
											"com.quarizo.newsango.gold2990",
											"com.quarizo.newsango.gold1590",
											"com.quarizo.newsango.gold630",
											"com.quarizo.newsango.gold366",
											"com.quarizo.newsango.gold240",
											"com.quarizo.newsango.gold60",
											"com.quarizo.newsango.gold2390",
											"com.quarizo.newsango.gold990",
											"com.quarizo.newsango.gold660",
											"com.quarizo.newsango.gold390"
		                            	};

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
    }

	/// <summary>
	/// Overrides only GameType. Everything else comes from CashFlowDataMyCard.
	/// </summary>
	class HK_MyCard : CashFlowDataMyCard
	{
		readonly string Game_Type	= "80";

		public override string GameType	{ get { return Game_Type; } }
    }

	class HK_Alipay : CashFlowDataAlipay
	{
		readonly string Game_Type	= "80";

		public override string GameType		{ get { return Game_Type; } }
		/// <summary>
		/// Each credential member returns a fixed literal. CN_Alipay returns the same values, and
		/// ProjectName reads GConst.Project_Name, so both Alipay kinds report one shared project
		/// name.
		/// </summary>
		public override string APPID		{ get { return "ALIPAY_PARTNER_ID"; } }
		public override string Key			{ get { return "ALIPAY_PRIVATE_KEY"; } }
		public override string Seller		{ get { return "billing@publisher.example"; } }
		public override string ProjectName	{ get { return GConst.Project_Name; } }
    }
	
	// CN
	class CN_Google : CashFlowDataGoogle
	{
        /// <summary>
        /// Same "80" code as the HK classes.
        /// </summary>
        readonly string Game_Type = "80";
		readonly string AndroidPublcKey = "CN_GOOGLE_PLAY_PUBLIC_KEY";
		/// <summary>
		/// CN_Google and CN_IOS hold identical lists, unlike HK where the Android and iOS prefixes
		/// differ. Either store returns the same string for the same index.
		/// </summary>
		readonly string[] ProductIDAY	= {	"com.quarizo.ts5hk.month78",
											"com.quarizo.ts5hk.month38",
											"com.quarizo.ts5hk.month28",
											"com.quarizo.ts5hk.gold2990",
											"com.quarizo.ts5hk.gold1590",
											"com.quarizo.ts5hk.gold630",
											"com.quarizo.ts5hk.gold366",
											"com.quarizo.ts5hk.gold240",
											"com.quarizo.ts5hk.gold60",
											"com.quarizo.ts5hk.gold2390",
											"com.quarizo.ts5hk.gold990",
											"com.quarizo.ts5hk.gold660",
											"com.quarizo.ts5hk.gold390"
		                               };

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
        public override string PublicKey { get { return AndroidPublcKey; } }
    }

	class CN_IOS : CashFlowDataIOS
	{
        readonly string Game_Type = "80";
		/// <summary>
		/// Must stay identical to the CN_Google list if the two stores are to keep matching IDs
		/// index for index.
		/// </summary>
		readonly string[] ProductIDAY	= {	"com.quarizo.ts5hk.month78",
											"com.quarizo.ts5hk.month38",
											"com.quarizo.ts5hk.month28",
											"com.quarizo.ts5hk.gold2990",
											"com.quarizo.ts5hk.gold1590",
											"com.quarizo.ts5hk.gold630",
											"com.quarizo.ts5hk.gold366",
											"com.quarizo.ts5hk.gold240",
											"com.quarizo.ts5hk.gold60",
											"com.quarizo.ts5hk.gold2390",
											"com.quarizo.ts5hk.gold990",
											"com.quarizo.ts5hk.gold660",
											"com.quarizo.ts5hk.gold390"
                                   	};

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
    }

	/// <summary>
	/// Overrides only GameType, the same as HK_MyCard.
	/// </summary>
	class CN_MyCard : CashFlowDataMyCard
	{
		readonly string Game_Type	= "80";

		public override string GameType	{ get { return Game_Type; } }
    }

	/// <summary>
	/// Identical overrides to HK_Alipay. Changing the credentials in one class does not change the
	/// other.
	/// </summary>
	class CN_Alipay : CashFlowDataAlipay
	{
		readonly string Game_Type	= "80";

		public override string GameType		{ get { return Game_Type; } }
		public override string APPID		{ get { return "ALIPAY_PARTNER_ID"; } }
		public override string Key			{ get { return "ALIPAY_PRIVATE_KEY"; } }
		public override string Seller		{ get { return "billing@publisher.example"; } }
		public override string ProjectName	{ get { return GConst.Project_Name; } }
    }
	
	// TH
	class TH_Google : CashFlowDataGoogle
	{
        readonly string Game_Type = string.Empty;
		readonly string AndroidPublcKey = "TH_GOOGLE_PLAY_PUBLIC_KEY";
		/// <summary>
		/// Nineteen IDs: three month items followed by sixteen gold items. TH_IOS returns an
		/// identical list, so both stores give the same string for the same index.
		/// </summary>
		readonly string[] ProductIDAY	= {	"th.in.mivotix.swm.ts5legend.month899",
											"th.in.mivotix.swm.ts5legend.month499",
											"th.in.mivotix.swm.ts5legend.month399",
											"th.in.mivotix.swm.ts5legend.gold8970",
											"th.in.mivotix.swm.ts5legend.gold4820",
											"th.in.mivotix.swm.ts5legend.gold2800",
											"th.in.mivotix.swm.ts5legend.gold1358",
											"th.in.mivotix.swm.ts5legend.gold880",
											"th.in.mivotix.swm.ts5legend.gold428",
											"th.in.mivotix.swm.ts5legend.gold250",
											"th.in.mivotix.swm.ts5legend.gold80",
											"th.in.mivotix.swm.ts5legend.gold1080",
											"th.in.mivotix.swm.ts5legend.gold720",
											"th.in.mivotix.swm.ts5legend.gold360",
											"th.in.mivotix.swm.ts5legend.gold140",
											"th.in.mivotix.swm.ts5legend.gold4200",
											"th.in.mivotix.swm.ts5legend.gold1600",
											"th.in.mivotix.swm.ts5legend.gold1050",
											"th.in.mivotix.swm.ts5legend.gold610"
											};

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }
        public override string PublicKey { get { return AndroidPublcKey; } }

        /// <summary>
        /// Only the TH classes override CashUrl, each with its own endpoint per store. Every other
        /// kind uses whatever CashUrl its base class provides.
        /// </summary>
        public override string CashUrl { get { return "https://api.payments.example/Google_AddPoint.aspx"; } }
    }

	/// <summary>
	/// The only iOS class here that overrides CashUrl.
	/// </summary>
	class TH_IOS : CashFlowDataIOS
	{
        readonly string Game_Type = string.Empty;
		readonly string[] ProductIDAY	= {	"th.in.mivotix.swm.ts5legend.month899",
											"th.in.mivotix.swm.ts5legend.month499",
											"th.in.mivotix.swm.ts5legend.month399",
											"th.in.mivotix.swm.ts5legend.gold8970",
											"th.in.mivotix.swm.ts5legend.gold4820",
											"th.in.mivotix.swm.ts5legend.gold2800",
											"th.in.mivotix.swm.ts5legend.gold1358",
											"th.in.mivotix.swm.ts5legend.gold880",
											"th.in.mivotix.swm.ts5legend.gold428",
											"th.in.mivotix.swm.ts5legend.gold250",
											"th.in.mivotix.swm.ts5legend.gold80",
											"th.in.mivotix.swm.ts5legend.gold1080",
											"th.in.mivotix.swm.ts5legend.gold720",
											"th.in.mivotix.swm.ts5legend.gold360",
											"th.in.mivotix.swm.ts5legend.gold140",
											"th.in.mivotix.swm.ts5legend.gold4200",
											"th.in.mivotix.swm.ts5legend.gold1600",
											"th.in.mivotix.swm.ts5legend.gold1050",
											"th.in.mivotix.swm.ts5legend.gold610"
		                            };

        public override string GameType { get { return Game_Type; } }
		public override string[] ProductIDAy { get{ return ProductIDAY; } }

        /// <summary>
        /// Paired with the TH_Google override; the two TH kinds differ in this endpoint but share
        /// their product IDs.
        /// </summary>
        public override string CashUrl { get { return "https://api.payments.example/Apple_AddPoint.aspx"; } }
    }
} // class CashFlowDataManager
