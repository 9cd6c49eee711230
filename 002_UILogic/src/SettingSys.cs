/*
 * Keeps the client's local settings in one SettingData object, stored as JSON under a single
 * PlayerPrefs key, and exposes it through properties and account helpers. Init calls Load, which
 * reads the key or builds defaults, so every other member assumes settingData is already set. Each
 * setter writes its value into settingData and then calls Save, which serializes the whole object
 * and flushes PlayerPrefs at once. Boolean options share one byte array, addressed by EClientSave
 * positions through GUtil. Accounts are kept in a short list with the most recent last, and
 * reading the latest account also updates GPlayerData's last server.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class SettingSys : Singleton<SettingSys>
{
	/// <summary>
	/// Positions in flagAy for each stored switch. The numbers are persisted, so changing an
	/// existing value would make saved data be read as a different option.
	/// </summary>
	enum EClientSave : int
	{
		Contract		= 0,
		StartMovie		= 1,
		Teach			= 2,
		Music			= 3,
		Sound			= 4,
		Shadows			= 5,
		Effect			= 6,
		AutoBattle		= 7,
		BattleSpeed1	= 8,
		BattleSpeed2	= 9,
		ShowTitle       = 10,
		ShowGuild       = 11,
		ShowAsk         = 12,
        Notify          = 13,
        ShowWarrior     = 14,  //修改为战士
        UseFakeMoney    = 15,  //使用影子货币
        HideVIP         = 16,
	};

    /// <summary>
    /// 开启快速登入
    /// </summary>
    public bool ShowQuickLogin = true;  

	private string LastSettingKey = "SettingData";

	class SettingData
	{
        public List<AccountData>	accounts;
		public List<byte>			hotKey;
		public EQuality				quality;

		public byte[]				flagAy;

        /// <summary>
        /// Switches turned on for a brand-new install; every other flag starts false. Newtonsoft's
        /// default rules only write public members, so this private array is not part of the saved
        /// JSON.
        /// </summary>
        int[] PresetTrue = new int[] { 
            (int)EClientSave.Music,
            (int)EClientSave.Sound,
            (int)EClientSave.Shadows,
            (int)EClientSave.Effect,
            (int)EClientSave.ShowTitle,
            (int)EClientSave.ShowGuild,
            (int)EClientSave.ShowAsk,
            (int)EClientSave.Notify, 
            (int)EClientSave.ShowWarrior
        };
        
        public SettingData()
		{
            accounts = new List<AccountData>( );
			hotKey = new List<byte>( 10 );
			quality = EQuality.High;
			flagAy = new byte[10];
		}

        public void SetPresetValue()
        {
            for (int i = 0; i < PresetTrue.Length; i++)
            {
                GUtil.SetFlag(flagAy, PresetTrue[i], true);
            }
        }
	}
	SettingData settingData;

	private Dictionary<string, AccountData> accountDic;

    public void Load()
	{
        // When the key holds nothing to deserialize, the result is null and the defaults below are
        // built instead.
        settingData = JsonConvert.DeserializeObject<SettingData>(PlayerPrefs.GetString(LastSettingKey, string.Empty));

		if ( null == settingData )
		{
	        settingData = new SettingData( );
            settingData.SetPresetValue();
        }

		// Saving right after loading writes the defaults on first run, so the key exists from then
		// on.
		Save();
	}

	public void Save()
	{
		// The whole object is rewritten on every call, so each setter below costs a full serialize
		// and a PlayerPrefs flush.
		PlayerPrefs.SetString( LastSettingKey, JsonConvert.SerializeObject(settingData) );
		PlayerPrefs.Save( );
	}



	public AccountData LastAccount( )
	{
		AccountData data = new AccountData( );

		// The server id is reset to 1 first, so it stays 1 when there is no saved account or that
		// account has no servers.
		Singleton<GPlayerData>.Inst.LastServerID = 1;

		if ( settingData.accounts.Count > 0 )
		{
			// SaveAccount appends on every login, so the last entry is the most recent one.
			data =  settingData.accounts[ settingData.accounts.Count - 1 ];
		}

		if ( data.serverList.Count > 0 )
		{
			Singleton<GPlayerData>.Inst.LastServerID = data.serverList[ 0 ];
		}

		return data;
	}
	
	public Dictionary<string, AccountData> AccountsDic()
	{
		// The dictionary is rebuilt from scratch on each call. Dictionary.Add throws on a repeated
		// account name, and SaveAccount avoids this by removing an existing entry before re-adding
		// it.
		accountDic = new Dictionary<string, AccountData>();
		for (int i = 0; i < settingData.accounts.Count; i++)
		{
			accountDic.Add(settingData.accounts[i].account, settingData.accounts[i]);
		}
		return accountDic;
	}

	public List<AccountData>	AccountsList( ) { return settingData.accounts; }
	public void SaveAccount( string account, string password )
	{
		D.log(string.Format( "Login Success ACC: {0}", account) );

		int pos = -1;
		// The loop does not stop at a match, so pos ends on the last entry with this name.
		for ( int i = 0; i < settingData.accounts.Count; i++ )
		{
			if ( settingData.accounts[i].account == account )
			{	pos = i;	}
		}

		AccountData data =  pos >= 0 ? settingData.accounts[pos] : new AccountData( );

		if ( pos >= 0 )
		{	settingData.accounts.RemoveAt( pos );	}

		// The kind comes from the first marker found, checked in this order, so a name containing
		// both "@ud" and "@fb" is Guest. Names with none of the markers are Custom.
		if (account.Contains("@ud"))
		{
			data.kind = EAccount.Guest;
		}
		else if (account.Contains("@fb"))
		{
			data.kind = EAccount.Facebook;
		}
		else if (account.Contains("@tw"))
		{
			data.kind = EAccount.Twitter;
		}
		else if(account.Contains("@168") )
		{
			data.kind = EAccount.App01;
		}
		else
		{
			data.kind = EAccount.Custom;
		}

		data.account	= account;
		data.password	= password;

   		// Moves the current server to the front and keeps at most two. Example: [5,3] with server
   		// 7 becomes [7,5,3] and then [7,5]; with server 3 it becomes [3,5].
   		data.serverList.Remove( Singleton<GPlayerData>.Inst.LastServerID );
		data.serverList.Insert( 0, Singleton<GPlayerData>.Inst.LastServerID );

		if (data.serverList.Count > 2)
		{
			data.serverList.RemoveAt(data.serverList.Count - 1);
		}
			
		// Re-adding at the end keeps the list oldest-first, and it is capped at three by dropping
		// index 0. Example: [A,B,C] saving B gives [A,C,B]; then saving D gives [A,C,B,D] and
		// finally [C,B,D].
		settingData.accounts.Add( data );

		if ( settingData.accounts.Count > 3 )
		{
			settingData.accounts.RemoveAt( 0 );
		}

		Save( );
       
        // The settings are saved before GPlayerData.SetAccount is called.
        Singleton<GPlayerData>.Inst.SetAccount();
    }

    public void RemoveAccount(string account)
    {
        // Only the last matching entry is removed, and Save runs only when a match was found.
        for (int i = settingData.accounts.Count - 1; i >= 0; i--)
        {
            if (settingData.accounts[i].account == account)
            {
                settingData.accounts.RemoveAt(i);
                Save();
                break;
            }
        }
    }

    public EQuality		quality		{ get { return settingData.quality; } set { settingData.quality = value; Save( ); } }
	public List<byte>	hotKeys		{ get { return settingData.hotKey; } }

	public void CheckHotKey( )
	{

	}

	public bool acceptedContract
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Contract ); }
		// Unlike the other flag setters, this one skips the write when the value is unchanged.
		set{ if ( GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Contract ) == value ) { return; } GUtil.SetFlag( settingData.flagAy, (int)EClientSave.Contract, value ); Save( ); }
	}

	public bool startmovieFlag
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.StartMovie ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.StartMovie, value ); Save( ); }
	}

	public bool takeTeachFlag
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Teach ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.Teach, value ); Save( ); }
	}

	public bool musicEnable
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Music ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.Music, value ); Save( ); }
	}

	public bool soundEnable
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Sound ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.Sound, value ); Save( ); }
	}

	public bool shadowsEnable
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Shadows ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.Shadows, value ); Save( ); }
	}

	public bool effectEnable
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.Effect ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.Effect, value ); Save( ); }
	}

	public bool autoBattle
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.AutoBattle ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.AutoBattle, value ); Save( ); }
	}
    public bool showPlayerTitle
    {
        get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.ShowTitle); }
        set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.ShowTitle, value); Save(); }
    }
	public bool showPlayerGuild
	{
		get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.ShowGuild); }
		set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.ShowGuild, value); Save(); }
	}
	public bool showPlayerAsk
	{
		get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.ShowAsk); }
		set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.ShowAsk, value); Save(); }
	}
    public bool Notify
    {
        get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.Notify); }
        set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.Notify, value); Save(); }
    }
    public bool showPlayerWarrior
    {
        get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.ShowWarrior); }
        set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.ShowWarrior, value); Save(); }
    }

    public bool UseFakeMoney
    {
        get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.UseFakeMoney); }
        set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.UseFakeMoney, value); Save(); }
    }

	//获取保存的设置时使用GetSaveHidePlayerVIP，获取已通过BIT掩码应用后的值使用HidePlayerVIP
	public bool HidePlayerVIP 
	{ 
		// The getter and setter use different stores. The getter asks GPlayerData about flag
		// FLAG_HIDE_VIPLV, while the setter writes the local HideVIP slot that
		// GetSaveHidePlayerVIP reads.
		get { return Singleton<GPlayerData>.Inst.CheckFlagAy(FLAG_HIDE_VIPLV); }
        set { GUtil.SetFlag(settingData.flagAy, (int)EClientSave.HideVIP, value); Save(); } 
	} 
	public bool  BattleSpeed1
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.BattleSpeed1 ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.BattleSpeed1, value ); Save( ); }
	}
	
	public bool  BattleSpeed2
	{
		get{ return GUtil.GetFlag( settingData.flagAy, (int)EClientSave.BattleSpeed2 ); }
		set{ GUtil.SetFlag( settingData.flagAy, (int)EClientSave.BattleSpeed2, value ); Save( ); }
	}

    public bool GetSaveHidePlayerVIP
    {
        get { return GUtil.GetFlag(settingData.flagAy, (int)EClientSave.HideVIP); }
    }

    /// <summary>
    /// 用户中心按钮
    /// </summary>
    /// <returns></returns>
    public bool ShowFbBindBtn()
    {
        // Returns true only while bindSuccess is false and the role's FBBindId resolves to an
        // empty string through GText.GetRealString.
        if (bindSuccess)//绑定成功
            return false;
        if (string.IsNullOrEmpty(GText.GetRealString(Singleton<GPlayerData>.Inst.Role.FBBindId)))
        {
            return true;
        }
        return false;
    }

    public bool ShowUserCentreBtn()
    {
        return false;
    }
    
    /// <summary>
    /// 登出担保，重新刷新UI
    /// </summary>
    public bool isSend001_080;

    public bool bindSuccess;

    public const ushort FLAG_HIDE_VIPLV = 6023;

	public void Logout(GameObject obj, int t)
	{
        // Ignores both arguments and forwards to the parameterless overload.
        Logout();
	}

    public void Logout()
    {
        // The offline sequence runs as a coroutine, so this returns before logout completes.
        CoroutineMgr.StartCoroutineEx(Singleton<LoginManager>.Inst.DoOffLine());
    }

    /// <summary>
    /// 绑定fb success：正常走绑定流程
    /// </summary>
    public void BindingFB()
    {
        Singleton<FBManager>.Inst.Binding();
    }

    protected override void Init()
	{
		// Populates settingData; the accessors in this class dereference it without a null check.
		Load( );
	}



}
