using System;
using System.Collections.Generic;

// Token: 0x0200059C RID: 1436
public class GameTrackMessageBase
{
	// Token: 0x0600285D RID: 10333 RVA: 0x001170C9 File Offset: 0x001166C9
	public GameTrackMessageBase()
	{
		this.dataBaseDic = new Dictionary<string, object>();
		this.dataDynamicDic = new Dictionary<string, object>();
		// "unknow" is the channel reported when no ChannelID is set; readers compare against this
		// exact spelling.
		this.GameChannelID = "unknow";
	}

	// Token: 0x17000636 RID: 1590
	// (get) Token: 0x0600285E RID: 10334 RVA: 0x001170E7 File Offset: 0x001166E7
	// (set) Token: 0x0600285F RID: 10335 RVA: 0x001170EF File Offset: 0x001166EF
	public string ChannelID
	{
		get
		{
			return this.GameChannelID;
		}
		set
		{
			this.GameChannelID = value;
		}
	}

	// Token: 0x06002860 RID: 10336 RVA: 0x001170F8 File Offset: 0x001166F8
	public object GetDataBase(string key)
	{
		// A missing key yields null, the same as a key whose stored value is null, so presence
		// cannot be told from this result alone.
		return (!this.dataBaseDic.ContainsKey(key)) ? null : ((GameTrackJson)this.dataBaseDic[key]).GetData;
	}

	// Token: 0x06002861 RID: 10337 RVA: 0x0011711B File Offset: 0x0011671B
	public void PushDataBase(string key, object value, GameTrackJson.JsonType valType)
	{
		// Pushing an existing key replaces its value and tag, so the latest push wins.
		GUtil.AddOrSetValue<string, object>(this.dataBaseDic, key, new GameTrackJson(valType, value));
	}

	// Token: 0x06002862 RID: 10338 RVA: 0x0011712A File Offset: 0x0011672A
	public void ClearDataDynamic()
	{
		// Only per-event fields are cleared; base fields set through PushDataBase stay for every
		// later event.
		this.dataDynamicDic.Clear();
	}

	// Token: 0x06002863 RID: 10339 RVA: 0x00117137 File Offset: 0x00116737
	public object GetDataDynamic(string key)
	{
		return (!this.dataDynamicDic.ContainsKey(key)) ? null : ((GameTrackJson)this.dataDynamicDic[key]).GetData;
	}

	// Token: 0x06002864 RID: 10340 RVA: 0x0011715A File Offset: 0x0011675A
	public void PushDataDynamic(string key, object value, GameTrackJson.JsonType valType)
	{
		GUtil.AddOrSetValue<string, object>(this.dataDynamicDic, key, new GameTrackJson(valType, value));
	}

	// Token: 0x06002865 RID: 10341 RVA: 0x00117169 File Offset: 0x00116769
	public GameTrackJson.JsonType GetDataTypeBase(string key)
	{
		// A missing key reports JsonType.None, which is also the tag of a default GameTrackJson.
		return (!this.dataBaseDic.ContainsKey(key)) ? GameTrackJson.JsonType.None : ((GameTrackJson)this.dataBaseDic[key]).GetType;
	}

	// Token: 0x06002866 RID: 10342 RVA: 0x00117189 File Offset: 0x00116789
	public GameTrackJson.JsonType GetDataTypeDynamic(string key)
	{
		return (!this.dataDynamicDic.ContainsKey(key)) ? GameTrackJson.JsonType.None : ((GameTrackJson)this.dataDynamicDic[key]).GetType;
	}

	// Token: 0x04001B84 RID: 7044
	public string Action;

	// Token: 0x04001B85 RID: 7045
	private string GameChannelID;

	// Token: 0x04001B86 RID: 7046
	protected Dictionary<string, object> dataBaseDic;

	// Token: 0x04001B87 RID: 7047
	protected Dictionary<string, object> dataDynamicDic;
}
