using System;

// Token: 0x02000593 RID: 1427
public class GameTrackJson
{
	// Token: 0x06002834 RID: 10292 RVA: 0x00116308 File Offset: 0x00115F08
	public GameTrackJson()
	{
		this.Type = GameTrackJson.JsonType.None;
		// Data is never null for an untagged value, so reading GetData on a default instance never
		// yields null.
		this.Data = new object();
	}

	// Token: 0x06002835 RID: 10293 RVA: 0x00116320 File Offset: 0x00115F20
	public GameTrackJson(GameTrackJson.JsonType jsType, object obj)
	{
		this.Type = jsType;
		this.Data = obj;
	}

	// Token: 0x17000632 RID: 1586
	// (get) Token: 0x06002836 RID: 10294 RVA: 0x00116338 File Offset: 0x00115F38
	public GameTrackJson.JsonType GetType
	{
		// This property hides object.GetType() for callers using a GameTrackJson reference,
		// returning the tag rather than the runtime type.
		get
		{
			return this.Type;
		}
	}

	// Token: 0x17000633 RID: 1587
	// (get) Token: 0x06002837 RID: 10295 RVA: 0x00116340 File Offset: 0x00115F40
	public object GetData
	{
		get
		{
			return this.Data;
		}
	}

	// Token: 0x04001B68 RID: 7016
	private GameTrackJson.JsonType Type;

	// Token: 0x04001B69 RID: 7017
	private object Data;

	// Token: 0x02000594 RID: 1428
	public enum JsonType
	{
		// Token: 0x04001B6B RID: 7019
		None,
		// Token: 0x04001B6C RID: 7020
		Object,
		// Token: 0x04001B6D RID: 7021
		String,
		// Token: 0x04001B6E RID: 7022
		Byte,
		// Token: 0x04001B6F RID: 7023
		Int,
		// Token: 0x04001B70 RID: 7024
		Long,
		// Token: 0x04001B71 RID: 7025
		Ushort,
		// Token: 0x04001B72 RID: 7026
		Double,
		// Token: 0x04001B73 RID: 7027
		Boolean,
		// Token: 0x04001B74 RID: 7028
		Float,
		// Token: 0x04001B75 RID: 7029
		ObjArray,
		// Token: 0x04001B76 RID: 7030
		StrArray,
		// Token: 0x04001B77 RID: 7031
		ByteArray,
		// Token: 0x04001B78 RID: 7032
		IntArray,
		// Token: 0x04001B79 RID: 7033
		LongArray,
		// Token: 0x04001B7A RID: 7034
		UshortArray,
		/// <summary>
		/// DobArray holds double arrays; the tag is stored as given and is not checked against the
		/// actual value.
		/// </summary>
		DobArray,
		BoolArray,
		FloatArray
	}
}
