/*
 * Static helper class for the UI layer. It converts times, bit flags, sizes and byte buffers, and
 * it maps game enums and table values to text IDs, sprite names and colors. It also wires Unity
 * buttons and animators, and it runs gate checks for function locks, scene entry, main-menu
 * buttons and currency spending. Most methods are stateless lookups that read the singletons GData
 * (game data tables), GPlayerData (the local player), GText (text by ID) and UGUIManager (sprites
 * and pages), so those must be ready before the helpers are called. Many text lookups come in
 * pairs: one returns the resolved string, and its ...ID twin returns the same text ID without
 * resolving it. The only mutable statics are a lazily built appearance cache and the action parked
 * while the fake-money prompt is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using System.Text;
using Framework;
using System.Security.Cryptography;
using static ItemSys;
using UiEffect;

#region 系統相關功能
/// <summary>
/// Function相關功能呼叫
/// </summary>
public static class GFunction
{

#region 元件類型
    /// <summary>
    /// 使用假鑽石事件
    /// </summary>
    private static OnClickEvent3 UseFakeMoney;
#endregion

#region 時間相關事件
    /// <summary>
    /// Delphi時間轉C#標準時間
    /// </summary>
    /// <param name="dateTime"></param>
    /// <returns></returns>
	public static DateTime DelphiTimeToDateTime(this double dateTime)
	{
		// Converts an OLE Automation date, the double date format Delphi also uses, to DateTime.
		// The gap to DateTime.Now is added back to a second read of Now, so the result equals
		// DateTime.FromOADate(dateTime) apart from the ticks that pass between the two reads.
		TimeSpan timeGap = DateTime.FromOADate(dateTime) - DateTime.Now;
		return DateTime.Now.Add(timeGap);
	}

	//轉換成當時Server時間
	public static DateTime DelphiTimeToServerDateTime(double dateTime)
	{
		// Uses the same gap-and-add pattern as DelphiTimeToDateTime, but anchored on the server
		// clock held by GData, so the result is again FromOADate(dateTime). ServerDateTime is read
		// twice, and any change between the two reads shifts the result by that amount.
		TimeSpan Tempts = DateTime.FromOADate(dateTime) - Singleton<GData>.Inst.ServerDateTime;
		DateTime runtime = Singleton<GData>.Inst.ServerDateTime.Add(Tempts);
		return runtime;
	}

    /// <summary>
    /// 秒轉換字串
    /// </summary>
    /// <param name="TotalSecond"></param>
    /// <returns></returns>
	public static string SecondToTimeString(int TotalSecond)
	{
		// Negative input is shown as zero seconds instead of a negative count.
		if (TotalSecond < 0)
		{
			return string.Format(GConst.SYSTEM_TIMEGAP_S, 0);
		}
		int _TS = TotalSecond;
		// Days are split off first only so they can be folded back into hours. For 90061 seconds:
		// day 1, leaving 3661; hour 1, which becomes 25; then minute 1 and second 1.
		int day = _TS / 86400;
		_TS -= day * 86400;
		int hour = _TS / 3600;
		_TS -= hour * 3600;
		hour += day * 24;
		int minute = _TS / 60;
		_TS -= minute * 60;
		int second = _TS;
		// The format is chosen by the largest non-zero unit. Any hours show all three fields,
		// otherwise minutes and seconds are shown, otherwise seconds alone, so 59 seconds uses the
		// seconds-only format.
		if (hour > 0)
		{
			return string.Format(GConst.SYSTEM_TIMEGAP_HMS_WITHSPACE, hour, minute, second);
		}
		if (minute > 0)
		{
			return string.Format(GConst.SYSTEM_TIMEGAP_MS, minute, second);
		}
		return string.Format(GConst.SYSTEM_TIMEGAP_S, second);
	} 

    /// <summary>
    /// 日期時間轉換字串
    /// </summary>
    /// <param name="FromTime"></param>
    /// <param name="ToTime"></param>
    /// <returns></returns>
    public static string DateTimeToString(DateTime FromTime, DateTime ToTime)
    {
        // An end earlier than the start returns the fixed no-gap text instead of a negative span.
        if (ToTime.CompareTo(FromTime) < 0)
        {
            return GConst.SYSTEM_NOTIME_GAP;
        }
        // Both instants become TimeSpans of their raw ticks so that subtracting them gives the
        // span between them; Duration then makes it non-negative.
        TimeSpan startTime = new TimeSpan(FromTime.Ticks);
        TimeSpan difference = new TimeSpan(ToTime.Ticks);
        difference = difference.Subtract(startTime).Duration();

        // Days are folded into the hour field, so a gap of 2 days and 3 hours is shown as 51
        // hours.
        int hour = difference.Days * 24 + difference.Hours;

        return string.Format(GConst.SYSTEM_TIMEGAP_HMS, hour, difference.Minutes, difference.Seconds);
    }

    /// <summary>
    /// 活動開始時間轉換字串
    /// </summary>
    /// <param name="FromTime"></param>
    /// <param name="ToTime"></param>
    /// <returns></returns>
    public static string ActDateTimeToString(DateTime FromTime, DateTime ToTime)
    {
        //包含天數
        TimeSpan startTime = new TimeSpan(FromTime.Ticks);
        TimeSpan difference = new TimeSpan(ToTime.Ticks);
        difference = difference.Subtract(startTime).Duration();

        // When ToTime is earlier, the time part is forced to 0:0:0 instead of showing the absolute
        // gap that Duration produced. Otherwise only Hours, Minutes and Seconds are used, because
        // whole days go into the prefix below.
        string result = ToTime.CompareTo(FromTime) < 0 ? string.Format(GConst.SYSTEM_TIMEGAP_HMS, 0, 0, 0) : 
                                                            string.Format(GConst.SYSTEM_TIMEGAP_HMS, difference.Hours, difference.Minutes, difference.Seconds);

        // The day count is shown separately from the time-of-day part. It is zero when ToTime is
        // earlier than FromTime.
        return string.Format(GText.Get(38057), ToTime.CompareTo(FromTime) < 0 ? 0 : Math.Max(difference.Days, 0)) + " " + result;
    }

    /// <summary>
    /// Formats a single instant as month, day, hour and minute; year and seconds are dropped.
    /// </summary>
    public static string DateTimeToString(DateTime dateTime)
    {
        return string.Format(GConst.SYSTEM_TIMEGAP_MDHM, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
    }
    
    /// <summary>
    /// 日期時間轉換TimeSpan
    /// </summary>
    /// <param name="FromTime"></param>
    /// <param name="ToTime"></param>
    /// <returns></returns>
    public static TimeSpan DateTimeToTimeSpan(DateTime FromTime, DateTime ToTime)
	{
		// Absolute span between the two instants. Argument order does not matter here, unlike
		// DateTimeToString(FromTime, ToTime), which rejects an end before the start.
		TimeSpan startTime = new TimeSpan(FromTime.Ticks);
		TimeSpan difference = new TimeSpan(ToTime.Ticks);
		difference = difference.Subtract(startTime).Duration();
		return difference;
	}

    /// <summary>
    /// 取得UT時間撮
    /// </summary>
    /// <returns></returns>
	public static double GetUnixTimestamp(DateTime FromTime)
	{
		// 621355968000000000 is the tick count of the Unix epoch, and 10000000 ticks make one
		// second. The division is done on longs, so fractions of a second are truncated before the
		// value becomes a double. Converting to UTC first keeps the result independent of the
		// local time zone.
		double interval = (FromTime.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;
		return interval;
	}

    /// <summary>
    /// Current Unix time in whole seconds, recomputed on every read.
    /// </summary>
    public static double UnixTimestamp
    {
        get
        {
            return GetUnixTimestamp(DateTime.Now);
        }
    }

#endregion

#region 關於標記類的事
    /// <summary>
    /// 加入記號
    /// </summary>
    /// <param name="flagAy"></param>
    /// <param name="no"></param>
    public static void Add_Flag(ref byte[] flagAy, ushort no)
    {
        //如果超出範圍就跳出
        if (no <= 0 || no > flagAy.Length * 8)
        {
            // Flag numbers are 1-based and must fit in the array: a 4-byte array holds flags 1 to
            // 32, and 0 or 33 is ignored.
            return;
        }
        //計算bit位置
        int idx = (no - 1) / 8; //取整數
        // Flag 10 lands in byte (10-1)/8 = 1 at slot (10-1)%8 = 1. The slot is turned into a byte
        // mask through GConst.C_FlagAy rather than a shift, so the bit order inside a byte follows
        // that table.
        int flagIdx = (no - 1) % 8; //取餘數

        //取得標記位置
        byte flag_Byte = GConst.C_FlagAy[flagIdx];

        // OR sets the flag's bit and leaves every other flag in the byte untouched; setting a flag
        // that is already set changes nothing.
        flagAy[idx] = (byte)(flagAy[idx] | flag_Byte);
    }

    /// <summary>
    /// Single-byte variant: no is a 0-based slot index into C_FlagAy, not a 1-based flag number as
    /// in Add_Flag. Indexes past the end of the table are ignored.
    /// </summary>
    public static void Add_ByteFlag(ref byte flag, byte no)
    {
        //如果超出範圍就跳出
        if (no >= GConst.C_FlagAy.Length)
        {
            return;
        }

        byte flag_Byte = 0;
        //取得標記位置
        flag_Byte = GConst.C_FlagAy[no];

        flag = (byte)(flag | flag_Byte);
    }

    /// <summary>
    /// Clears the bit that Add_Flag sets for the same 1-based number, using the same range check.
    /// </summary>
    public static void Del_Flag(ref byte[] flagAy, ushort no)
    {
        //如果超出範圍就跳出
        if (no <= 0 || no > flagAy.Length * 8)
        {
            return;
        }
        //計算bit位置
        int idx = (no - 1) / 8; //取整數
        int flagIdx = (no - 1) % 8; //取餘數

        //取得標記位置
        byte flag_Byte = GConst.C_FlagAy[flagIdx];

        // AND with the inverted mask clears only that bit; clearing a flag that is not set is
        // harmless.
        flagAy[idx] = (byte)(flagAy[idx] & ~flag_Byte);
    }

    /// <summary>
    /// Clears the slot that Add_ByteFlag sets for the same 0-based index.
    /// </summary>
    public static void Del_ByteFlag(ref byte flag, byte no)
    {
        //如果超出範圍就跳出
        if (no >= GConst.C_FlagAy.Length)
        {
            return;
        }

        byte flag_Byte = 0;
        //取得標記位置
        flag_Byte = GConst.C_FlagAy[no];

        flag = (byte)(flag & ~flag_Byte);
    }

    /// <summary>
    /// 檢查功能是否上鎖 TRUE = 開啟
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public static bool CheckFunctionLock(int idx, bool showmsg = true)
    {
        // The result is the inverse of the player's FunctionLock bit at idx, read through
        // GUtil.GetFlag. When that inverted value is true and showmsg is set, system text 21751 is
        // shown before returning.
        bool result = !GUtil.GetFlag(Singleton<GPlayerData>.Inst.FunctionLock, idx);
        if (result && showmsg)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21751));
        }
        return result;
    }

    public static bool CheckFunctionLock(EFunctionNum num, bool showmsg = true)
    {
        // Enum overload: converts the function number with GUtil.ToInt and defers to the int
        // version, so both behave the same way with messages.
        int idx = GUtil.ToInt(num);
        return CheckFunctionLock(idx, showmsg);
    }



#endregion

#region 計算相關
    /// <summary>
    /// 取得整合點數 (高位 * 65536 + 低位)
    /// </summary>
    /// <param name="Flag1"></param>
    /// <param name="Flag2"></param>
    public static int GetPoints(ushort Flag1, ushort Flag2)
    {
        //高位
        sDynamicFlag data1 = Singleton<GPlayerData>.Inst.GetDynamicFlag(Flag1);
        //低位
        sDynamicFlag data2 = Singleton<GPlayerData>.Inst.GetDynamicFlag(Flag2);
        //計算高位點數: Falg值 * 65536(ushort Max值)
        int tHigh = data1.Status * 65536;
        //計算低位點數
        int tLow = data2.Status;
        

        // Treats the two dynamic flags as the upper and lower 16-bit halves of one number.
        // Example: a high Status of 2 and a low Status of 100 give 2 * 65536 + 100 = 131172.
        return tHigh + tLow;
    }

    /// <summary>
    /// 取得真實花費
    /// </summary>
    /// <param name="cost">不能為零</param>
    /// <param name="under">包含依下的數量 100 or 150</param>
    /// <param name="min">最低價</param>
    /// <returns></returns>
    public static int GetRealCost(float cost, int under, int max, int min)
    {
        // The cap is tested before the floor, so it wins whenever cost reaches max. With under
        // 100, max 500 and min 100: cost 120.3 rounds up to 121, cost 90 returns 100, and cost 600
        // returns 500.
        if (cost >= max)
        {
            return max;
        }

        if (cost <= under)
        {
            return min;
        }

        // Between the two bounds, the float cost is rounded up to the next whole number.
        return Convert.ToInt32(Math.Ceiling(cost));    
    }
#endregion

#region Byte/String轉型
	/// <summary>
	/// 字串轉為Byte
	/// </summary>
	/// <param name="bitString"></param>
	/// <returns></returns>
	public static Byte[] GetStringToBytes(String bitString)
	{
		// Pairs with GetBytesToString, which decodes the same UTF-8 bytes back to text.
		return System.Text.Encoding.UTF8.GetBytes(bitString);
	}

	/// <summary>
	/// Byte轉回字串
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public static String GetBytesToString(Byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// 加密
	/// </summary>
	/// <param name="input"></param>
	/// <returns></returns>
	public static string SetHash(string input)
	{
		// Returns the MD5 digest of the ASCII bytes of input as 32 uppercase hex characters.
		// Encoding.ASCII replaces characters outside ASCII with '?' before hashing.
		MD5 md5Hash = MD5.Create();
		byte[] bHash = md5Hash.ComputeHash(Encoding.ASCII.GetBytes(input));
		StringBuilder sbHash = new StringBuilder();
		for (int i = 0; i < bHash.Length; ++i)
		{
			// "X2" writes each byte as two uppercase hex digits and keeps leading zeros, so 0x0A
			// becomes "0A".
			sbHash.Append(bHash[i].ToString("X2"));
		}
		return sbHash.ToString();
	}

#endregion

#region UnionObject相關設定

    /// <summary>
    /// 設置該父物件下的子物件為某圖層
    /// </summary>
    /// <param name="ParentObj"></param>
    /// <param name="LayerName"></param>
    public static void SetChildObjLayer(GameObject ParentObj, string LayerName)
    {
        // Walks only the direct children and hands each one to ViewRoleLayer, which recurses; the
        // parent keeps its own layer. The layer applied here is the one named "ViewRole".
        for (int i = 0; i < ParentObj.transform.childCount; i++)
        {
            Transform child = ParentObj.transform.GetChild(i);
            ViewRoleLayer(child.gameObject, LayerMask.NameToLayer("ViewRole"));
        }
    }

    /// <summary>
    /// 設置該父物件下的子物件為某圖層
    /// </summary>
    /// <param name="ParentObj"></param>
    /// <param name="LayerName"></param>
    public static void SetChildObjLayer(GameObject ParentObj, int newLayer)
    {
        // Same walk with an explicit layer number. The parent object itself is not changed, unlike
        // calling ViewRoleLayer on it directly.
        for (int i = 0; i < ParentObj.transform.childCount; i++)
        {
            Transform child = ParentObj.transform.GetChild(i);
            ViewRoleLayer(child.gameObject, newLayer);
        }
    }
    /// <summary>
    /// 查詢GameObject下所有的child並刷新Layer的值
    /// </summary>
    /// <param name="obj"></param>
    public static void ViewRoleLayer(GameObject obj, int newLayer)
    {
        // Depth-first recursion: each object is relabelled before its children, so the whole
        // subtree ends up on newLayer. Recursion depth equals the depth of the hierarchy.
        obj.layer = newLayer;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform child = obj.transform.GetChild(i);
            ViewRoleLayer(child.gameObject, newLayer);
        }
    }
    /// <summary>
    /// 複製物件產生新物件可自訂名稱
    /// </summary>
    /// <param name="sample">樣本物件</param>
    /// <param name="objName">複製出來的新物件名稱是什麼</param>
    /// <returns>回傳複製出來的物件</returns>
    public static GameObject CloneObject(GameObject sample, string objName = "")
    {
        // Instantiate copies the object, which is then placed under the sample's parent with
        // worldPositionStays false. Local position, scale and layer are copied so the clone sits
        // where the sample does in local space; rotation is left as Instantiate produced it.
        GameObject cloneObj = GameObject.Instantiate(sample) as GameObject;
        cloneObj.transform.SetParent(sample.transform.parent, false);
        cloneObj.transform.localPosition = sample.transform.localPosition;
        cloneObj.transform.localScale = sample.transform.localScale;
        cloneObj.layer = sample.layer;
        // An empty or null name keeps the name Instantiate gave the clone.
        if (!String.IsNullOrEmpty(objName))
        {
            cloneObj.name = objName;
        }

        return cloneObj;
    }
    /// <summary>
    /// 轉換Unit大小
    /// </summary>
    /// <param name="size">Bree Size</param>
    /// <returns>Conver Unit</returns>
    public static string ConvertSize(long size)
    {
        double convSize = size;
        string specifier = "Byte";
        // Each step divides by 1024 only when the value is strictly above 1024. Exactly 1024 stays
        // "1024.00 Byte", 1536 becomes "1.50 Kb", and anything beyond the Gb step stays in Gb.
        if (convSize / 1024 > 1)
        {
            convSize /= 1024;
            specifier = "Kb";
        }
        if (convSize / 1024 > 1)
        {
            convSize /= 1024;
            specifier = "Mb";
        }
        if (convSize / 1024 > 1)
        {
            convSize /= 1024;
            specifier = "Gb";
        }
        return String.Format("{0} {1}", convSize.ToString("0.00"), specifier);
    }
#endregion


#region Array檢查
    /// <summary>
    /// 檢查陣列是否有效
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="checkAy">需要檢查的陣列</param>
    /// <param name="idx">檢查的idx</param>
    /// <returns></returns>
    public static bool CheckAyIdx<T>(T[] checkAy, int idx)
    {
        // A null array, or any index outside 0..Length-1, gives false, so a true result means
        // checkAy[idx] is in range.
        if (checkAy != null && idx >= 0 && idx < checkAy.Length)
        {
            return true;
        }
        return false;
    }
#endregion

#region 取得3Dlayermask
	public static Int32 GetLayerMask(bool exclude, params Int32[] layers)
	{
		// Builds a 32-bit layer mask: layer 30 gives 1 << 30, and numbers outside 0..31 are
		// skipped. With exclude true the mask is inverted, so every layer except the listed ones
		// is included.
		Int32 mask = 0;
		foreach (Int32 shift in layers)
		{
			if (shift >= 0 && shift < 32)
			{
				mask |= 1 << shift;
			}
		}
		return exclude ? ~mask : mask;
	} 
#endregion

#region 為了新代碼為了美觀設置的工具
	/// <summary>
	/// Lazy initialisation through a ref: a null Unit is replaced by new T(), written back to the
	/// caller's variable and returned; a non-null Unit is returned as it is. For value types the
	/// null test is never true.
	/// </summary>
	public static T GetUnit<T>(ref T Unit) where T : new()
	{
		if (Unit == null) Unit = new T();
		return Unit;
	} 
#endregion

#region 轉換人民幣縮寫
    public static string GetShortenerNumber(uint value, bool showfloat = true)
    {
        // Values under 10000 are returned as plain digits. From 10000 up, the count of
        // ten-thousands is followed by at most one digit from the thousands place and the literal
        // suffix. 123456 gives tenths 12 and thousand 3, so "12.3W"; 120000 has thousand 0 and
        // prints "12W". Lower digits are truncated, not rounded.
        string shortener = string.Empty;
        shortener = "W";
        if (value >= 10000)
        {
            uint thousand = (value % 10000) / 1000;
            uint tenths = (value / 10000);
            if (showfloat)
            {
                if (thousand == 0)
                    return string.Format("{0}{1}", tenths, shortener);
                return string.Format("{0}.{1}{2}", tenths, thousand, shortener);
            }
            return string.Format("{0}{1}", tenths, shortener);
        }
        return value.ToString();
    }
#endregion

#region 計算式取得相關數值
    /// <summary>
    /// 透過計算式取得相關數值
    /// </summary>
    /// <param name="valueKind"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetFormulaNumber(eItemValueKind valueKind, uint value)
    {
        // The value is a percentage of a per-level base taken from the prestige table at the
        // player's current level. valueKind picks which base column is used, and any other kind
        // returns "0".
        string result = "0";
        uint LevelBase = uint.MaxValue;
        switch (valueKind)
        {
            case eItemValueKind.MoneyFormula_11:
                LevelBase = Singleton<GData>.Inst.GetPrestigeExpData(Singleton<GPlayerData>.Inst.Lv).CoinBase;
                break;
            case eItemValueKind.EXPFormula_12:
                LevelBase = Singleton<GData>.Inst.GetPrestigeExpData(Singleton<GPlayerData>.Inst.Lv).PrestigeBase;
                break;
            case eItemValueKind.SaveMilitaryMedalsFormula_17:
                LevelBase = Singleton<GData>.Inst.GetPrestigeExpData(Singleton<GPlayerData>.Inst.Lv).ExpBase;
                break;
            default:
                return result;
        }
        // Example: value 150 with a base of 1000 gives ceil(1.5 * 1000) = "1500". The math runs in
        // float, so very large products lose precision before they are rounded up.
        result = Mathf.CeilToInt((value * 0.01f) * LevelBase).ToString();
        return result;
    } 
#endregion

#region 通用UI跳轉運算
    /// <summary>
    /// 通用跳轉運算包
    /// </summary>
    /// <param name="value"></param>
    /// <param name="endCallBack">跳轉完成後的Callback</param>
    public static void ClickUINavigateForActive(uint value, Action<byte> endCallBack = null)
    {
        // Unpacks a packed uint with BitConverter, whose byte order follows the platform (low byte
        // first on little-endian). Byte 3 is the InstructionType, bytes 2 and 1 are the high and
        // low parts of the ID, and byte 0 is the page parameter. On little-endian, 0x01002A05
        // gives type 1, ID 42 and parameter 5.
        byte[] result = BitConverter.GetBytes(value);
        //IUnK UIParameter MoveKind ID
        ClickUINavigate((InstructionType)result[3], (ushort)(result[2] * 256 + result[1]), result[0], endCallBack);
    }


    /// <summary>
    /// 跳轉UI統一用的
    /// </summary>
    /// <param name="moveMent">參考InstructionType</param>
    /// <param name="moveMentID">參考活動表 </param>
    /// <param name="parameter"></param>
    /// <param name="endCallBack"></param>
    public static void ClickUINavigate(InstructionType moveMent, ushort moveMentID, byte parameter = byte.MaxValue, Action<byte> endCallBack = null)
    {
        switch (moveMent)
        {
            case InstructionType.UI:
                //開戰線
                if (moveMentID == 42)
                {
                    // Page 42 is gated on stage 101011 having been passed. If it has not, a
                    // message naming that stage is shown and the method returns before the
                    // callback runs.
                    if (!CheckOpenChapter())
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, string.Format(GText.Get(20543), GText.Get(Singleton<GData>.Inst.GetsChapterStage(101011).StageName)));
                        return;
                    }
                }
                // 255, the default, means no extra argument; any other value is passed to the page
                // as a one-element int array.
                if (parameter == 255)
                {
                    MonoSingleton<UGUIManager>.Inst.NextPage(moveMentID);
                }
                else
                {
                    MonoSingleton<UGUIManager>.Inst.NextPage(moveMentID, new int[] { parameter });
                }
                break;
            case InstructionType.Move:
                // Move passes the ID straight to GPlayerData.MoveToPortal.
                Singleton<GPlayerData>.Inst.MoveToPortal(moveMentID);
                break;
        }
        // The callback receives the instruction type as a byte. It also runs for types that match
        // no case.
        if (endCallBack != null)
        {
            endCallBack((byte)moveMent);
        }
    } 
#endregion

#region 關於滾軸的部分
    /// <summary>
    /// 由總長度得到最大頁面
    /// </summary>
    /// <param name="totalCount"></param>
    /// <param name="shownum"></param>
    /// <param name="interval"></param>
    /// <returns></returns>
    public static int GetMaxPage(int totalCount, int shownum, int interval)
    {
        // Pages are counted in steps of interval: ceil(totalCount / interval), minus the steps
        // already visible (shownum / interval, integer division), plus one. With 10 items, 4 shown
        // and interval 2: 5 - 2 + 1 = 4. A negative result is clamped to 0.
        int result = Mathf.CeilToInt((totalCount / (float)interval)) - shownum / interval + 1;
        return Mathf.Max(result, 0);
    }

    /// <summary>
    /// 取得目前頁數
    /// </summary>
    /// <param name="scrVal"></param>
    /// <param name="scrSize"></param>
    /// <param name="maxpage"></param>
    /// <returns></returns>
    public static int GetCurrentPage(float scrVal, float scrSize, int maxpage)
    {
        // The page index is how many whole scrSize units scrVal has moved, clamped into
        // 0..maxpage-1.
        int result = Mathf.FloorToInt(scrVal / scrSize);
        return Mathf.Clamp(result, 0, maxpage - 1);
    }
    /// <summary>
    /// 取得物件命名後面編號 往右位移
    /// </summary>
    /// <param name="name">目前的物件</param>
    /// <param name="offset">0-based</param>
    /// <returns></returns>
    public static int GetIndexByUIObject(string name, int offset)
    {
        // Drops the first character and parses the rest, so "B05" with offset 2 gives 7. A name
        // whose remainder is not a number returns -1, and name needs at least one character for
        // Remove to succeed.
        int result = -1;
        if (!Int32.TryParse(name.Remove(0, 1), out result))
        {
            return -1;
        }
        return result + offset;
    } 
#endregion

#region 通用Button功能設置
    /// <summary>
    /// 確認flag是否可以對上
    /// </summary>
    /// <param name="category"></param>
    /// <param name="checkKind"></param>
    /// <returns></returns>
    private static bool CheckCategory(byte category, int checkKind)
    {
        // True only when every bit of checkKind is set in category; a checkKind of 0 always
        // matches.
        if ((category & checkKind) == checkKind)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 設置按鈕事件
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    public static void SetButtonListen(ref Button btn, Action CallBtnFun)
    {
        // Clearing first keeps one runtime listener per button however often this is called.
        // RemoveAllListeners leaves listeners assigned in the Inspector in place.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CallBtnFun();
        });
    }
    /// <summary>
    /// 設置按鈕事件(UInt16)
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    public static void SetButtonListen(ref Button btn, Action<UInt16> CallBtnFun, UInt16 index)
    {
        // index is captured by the lambda when the listener is added, so each button keeps
        // reporting the value it was set up with.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CallBtnFun(index);
        });
    }
    /// <summary>
    /// 設置按鈕事件(INT)
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    public static void SetButtonListen(ref Button btn, Action<int> CallBtnFun, int index)
    {
        // Same as the UInt16 overload, with an int index.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CallBtnFun(index);
        });
    }

    /// <summary>
    /// 設置長按按鈕事件 & Click
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    /// <param name="index"></param>
    public static void SetLongPressClickButtonListen(ref LongPressButton btn, Action<int> CallBtnFun, int index)
    {
        // Same replace-then-add pattern on the long-press button's OnClick event, with index
        // captured at setup.
        btn.OnClick.RemoveAllListeners();
        btn.OnClick.AddListener(() =>
        {
            CallBtnFun(index);
        });
    }

    /// <summary>
    /// 設置長按按鈕事件 長壓中每秒callback一次
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    public static void SetLongPressButtonListen(ref LongPressButton btn, Action CallBtnFun)
    {
        // Replaces the OnLongpress listener; how often it fires while the button is held is
        // decided inside LongPressButton.
        btn.OnLongpress.RemoveAllListeners();
        btn.OnLongpress.AddListener(() =>
        {
            CallBtnFun();
        });
    }

    /// <summary>
    /// 設置長按按鈕事件 長壓中每秒callback一次
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    public static void SetLongPressButtonListen(ref LongPressButton btn, Action<int> CallBtnFun, int index)
    {
        // Indexed variant of the long-press listener, with index captured at setup.
        btn.OnLongpress.RemoveAllListeners();
        btn.OnLongpress.AddListener(() =>
        {
            CallBtnFun(index);
        });
    }

    /// <summary>
    /// 設置長按放開事件 
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="CallBtnFun"></param>
    public static void SetLongUpButtonListen(ref LongPressButton btn, Action CallBtnFun)
    {
        // Replaces the single runtime listener on the OnLongUp event.
        btn.OnLongUp.RemoveAllListeners();
        btn.OnLongUp.AddListener(() =>
        {
            CallBtnFun();
        });
    }
#endregion

#region 數值轉換作業
    #region 數值轉換
    /// <summary>
    /// 數字文字轉換
    /// </summary>
    /// <param name="aNum"></param>
    /// <returns></returns>
    public static string GetNumberText(int aNum)
    {
        // Zero returns the zero word directly, because the digit loop below skips a zero in the
        // units place and would otherwise leave an empty string.
        if (aNum == 0)
        {
            return GText.Get(980120);
        }
        // Entries 0..9 are used as digit words. Entries 10..13 are the place words that Num[8 + i]
        // picks for digit positions 2 to 5.
        string[] Num = { GText.Get(980120), GText.Get(980121), GText.Get(980122), GText.Get(980123), GText.Get(980124), GText.Get(980125), GText.Get(980126), 
                           GText.Get(980127), GText.Get(980128), GText.Get(980129), GText.Get(980130), GText.Get(980131), GText.Get(980132), GText.Get(980133) };
        string result = string.Empty;
        int count = 1;
        // Counts digits from 5 down to 2. A number with six or more digits is still treated as
        // five digits, so its higher digits are dropped.
        for (int i = 5; i >= 2; i--)
        {
            if ((aNum / Math.Pow(10, i - 1)) >= 1)
            {
                count = i;
                break;
            }
        }

        byte[] Dx = new byte[count];
        int BNum = aNum;
        // Dx[0] is the units digit and Dx[count-1] the highest, so 105 fills Dx = {5, 0, 1}.
        for (int i = count; i >= 1; i--)
        {
            Dx[i - 1] = (byte)((BNum / Math.Pow(10, i - 1)) % 10);
        }

        for (int i = 1; i <= count; i++)
        {
            byte useage = Dx[i - 1];
            // A run of zeros collapses: a zero whose lower neighbour is also zero is skipped. Only
            // one zero word appears per inner run, and none for trailing zeros.
            if (i >= 2 && useage == 0 && Dx[i - 2] == 0)
            {
                continue;
            }

            string numberText = Num[useage];
            string bitText = string.Empty;
            if (i >= 2)
            {
                bitText = Num[8 + i];
            }

            // For two-digit numbers starting with 1, only the tens place word is written, without
            // the digit word for one.
            if (count == 2 && i == 2 && useage == 1)
            {
                numberText = bitText;
            }
            else if (useage == 0)
            {
                // A units zero adds nothing. A zero in a higher place keeps the bare zero word
                // with no place word.
                if (i == 1)
                {
                    continue;
                }
            }
            else if (i >= 2)
            {
                numberText += bitText;
            }

            // Words are prepended because digits are walked from the units upward. Tracing 105:
            // Num[5], then Num[0] Num[5], then Num[1] Num[11] Num[0] Num[5].
            result = numberText + result;
        }

        return result;
    }
    #endregion
#region 國籍勢力後陣營
    /// <summary>
    /// 並列陣營
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string GetCampStr(int Kind)
    {
        // Text IDs here are a fixed base plus Kind, with no range check on Kind.
        uint NameNo = (uint)(20947 + Kind);
        string StrName = GText.Get(NameNo);
        return StrName;
    }
    /// <summary>
    /// Returns the ID that GetCampStr resolves.
    /// </summary>
    public static uint GetCampStrID(int Kind)
    {
        return (uint)(20947 + Kind);
    }
    /// <summary>
    /// 取得該國的字串
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string GetCountryStr(int Kind)
    {
        // Kind 255 is special-cased to text 20702; every other Kind maps to 20350 + Kind.
        uint NameNo = (uint)(20350 + Kind);
        string StrName = string.Empty;
        if (Kind == 255)
        {
            StrName = GText.Get(20702);
        }
        else
        {
            StrName = GText.Get(NameNo);
        }
        return StrName;
    }
    /// <summary>
    /// Same mapping as GetCountryStr, returning the ID.
    /// </summary>
    public static uint GetCountryStrID(int Kind)
    {
        uint NameNo = (uint)(20350 + Kind);
        if (Kind == 255)
        {
            NameNo = 20702;
        }
        return NameNo;
    }
    /// <summary>
    /// 取得該陣營階級
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string GetGuildRankStr(int Kind)
    {
        // Same base-plus-Kind scheme, with base 20961.
        uint NameNo = (uint)(20961 + Kind);
        string StrName = GText.Get(NameNo);
        return StrName;
    }
    /// <summary>
    /// ID twin of GetGuildRankStr.
    /// </summary>
    public static uint GetGuildRankStrID(int Kind)
    {
        return (uint)(20961 + Kind);
    }

    /// <summary>
    /// 取得該陣營系
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string GetFriendlinessRelationStr(int Kind)
    {
        // Same scheme, with base 20703.
        uint NameNo = (uint)(20703 + Kind);
        string StrName = GText.Get(NameNo);
        return StrName;
    }
    /// <summary>
    /// ID twin of GetFriendlinessRelationStr.
    /// </summary>
    public static uint GetFriendlinessRelationStrID(int Kind)
    {
        return (uint)(20703 + Kind);
    }
#endregion

#region 取得周
    public static string GetWeekDateStr(byte Date)
    {
        // Days 1 to 7 map to consecutive text IDs 21416..21422; any other value returns an empty
        // string.
        switch (Date)
        {
            case 1:
                return GText.Get(21416); 
            case 2:
                return GText.Get(21417); 
            case 3:
                return GText.Get(21418); 
            case 4:
                return GText.Get(21419); 
            case 5:
                return GText.Get(21420); 
            case 6:
                return GText.Get(21421); 
            case 7:
                return GText.Get(21422); 
        }
        return string.Empty;
    }
#endregion

#region 是否開啟第一章
    public static bool CheckOpenChapter()
    {
        // This is the same stage check that ClickUINavigate uses to gate page 42.
        return Singleton<ChapterLevelSys>.Inst.CheckStagePass(101011);
    }
#endregion
#endregion

#region MarshalObject
    /// <summary>
    /// Object轉byte[]
    /// </summary>
    /// <param name="o"></param>
    /// <returns></returns>
    public static Byte[] getBytes(object o)
    {
        // Copies a marshalable struct into a byte array through unmanaged memory: allocate SizeOf
        // bytes, marshal the object in, copy the bytes out, then free the block. false tells
        // StructureToPtr not to destroy old contents first, which fits a fresh allocation.
        int size = Marshal.SizeOf(o);
        Byte[] arr = new Byte[size];
        IntPtr ip = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(o, ip, false);
        Marshal.Copy(ip, arr, 0, size);
        Marshal.FreeHGlobal(ip);
        return arr;
    }

    /// <summary>
    /// byte[]轉Object
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="o"></param>
    /// <returns></returns>
    public static object getStruct(Byte[] arr, object o)
    {
        // Reverse of getBytes. o supplies only its size and runtime type and is replaced by the
        // newly unmarshalled boxed value. arr must hold at least SizeOf(o) bytes, or Marshal.Copy
        // throws.
        int size = Marshal.SizeOf(o);
        IntPtr ip = Marshal.AllocHGlobal(size);
        Marshal.Copy(arr, 0, ip, size);
        o = Marshal.PtrToStructure(ip, o.GetType());
        Marshal.FreeHGlobal(ip);
        return o;
    } 
#endregion

#region 特定系統Function
#region 模型名稱
    /// <summary>
    /// 取得模型名稱
    /// </summary>
    /// <param name="modid"></param>
    /// <returns></returns>
    public static string GetModelPrefabName(UInt32 modid)
    {
        // The model name is built by StringUtil from the prefix "C" and the ID.
        return StringUtil.GetModelName("C", (int)modid);
    } 
#endregion

#region 秘境Function
    /// <summary>
    /// Cache for GetBaDoYaoAppearance; built on the first request and handed to every later caller.
    /// </summary>
    static Appearance mBaDoYao = null;
    /// <summary>
    /// 取得秘境的外觀
    /// </summary>
    /// <returns></returns>
    public static Appearance GetBaDoYaoAppearance()
    {
        // Created lazily from NPC table entry 11002. Later calls return the same instance, so
        // changes one caller makes to it are seen by all.
        if(mBaDoYao == null)
        {
            mBaDoYao = new Appearance(0u, Singleton<GData>.Inst.GetNpcBasicData(11002));
        }
        return mBaDoYao;
    }
#endregion

#region 取得撿到地
    public static Vector3 GetFloorPosition(Vector3 oriPosition)
    {
        // Casts from y = 30 straight down for 40 units, so only ground between y = 30 and y = -10
        // is found, whatever the input height.
        float upoffset = 30;
        float downOffset = 40;

        Vector3 upOriPosition = new Vector3(oriPosition.x, upoffset, oriPosition.z);
        RaycastHit[] Hits = Physics.RaycastAll(upOriPosition, Vector3.down, downOffset);
        // RaycastAll results are not sorted by distance, so with several terrain colliders the
        // chosen one is whichever comes first in the array. Triggers and colliders not tagged
        // Terrain are ignored; with no hit, the input position is returned unchanged.
        foreach (RaycastHit Hit in Hits)
        {
            if (!Hit.collider.isTrigger && Hit.collider.CompareTag("Terrain"))
            {
                oriPosition = Hit.point;
                break;
            }
        }
        return oriPosition;
    }

    /// <summary>
    /// 由於怪物使用射線清單比對,所以沒有辦法精準的命中正確高度,故發射多條射線並取得最大值
    /// </summary>
    /// <param name="oriPosition"></param>
    /// <param name="radius"></param>
    /// <returns></returns>
    public static Vector3 GetFloorPosition(Vector3 oriPosition, float radius)
    {
        // float.MinValue marks "no hit" from each probe, and the highest hit among the four probes
        // wins.
        float result = float.MinValue;        
        //發射四條射線取得最大值當作FLOOR的下限值
        float tmp = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.forward);
        if (tmp > result) result = tmp;
        tmp = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.back);
        if (tmp > result) result = tmp;
        tmp = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.left);
        if (tmp > result) result = tmp;
        tmp = GetHeightByRaycastFromUp(oriPosition, radius, Vector3.right);
        if (tmp > result) result = tmp;

        // The 0.1 lift keeps the position just above the highest ground found. With no hit at all,
        // the height falls back to 0.
        if (result != float.MinValue) return new Vector3(oriPosition.x, result + 0.1f, oriPosition.z);

        return new Vector3(oriPosition.x, 0, oriPosition.z);

    }
    private static float GetHeightByRaycastFromUp(Vector3 oriPosition, float radius, Vector3 dir)
    {
        RaycastHit Hit = new RaycastHit();
        // Each probe starts radius units to one side and 1000 units above, then casts downward
        // without a length limit against layer 30 only (mask from GetLayerMask).
        Vector3 raycastOffset = dir * radius + Vector3.up * 1000.0f;
        if (Physics.Raycast(oriPosition + raycastOffset, Vector3.down, out Hit, float.PositiveInfinity, GFunction.GetLayerMask(false, 30)))
        {
            return Hit.point.y;
        }
        return float.MinValue;
    }

#endregion

#region 亂數產生

    public static string GetRandomName(byte sex)
    {

        System.Random random = new System.Random();
        UInt16 Value;
        int low = 1;
        int high = Singleton<GData>.Inst.GetRandomNameCount();

        string randomName = string.Empty;
        string FirstName = string.Empty;
        string NextName = string.Empty;
        string NextName2 = string.Empty;

        // Table rows are numbered from 1 to high. This first draw has an exclusive upper bound of
        // high + 1 and can pick the last row; the later draws use high and stop at high - 1.
        Value = (ushort)random.Next(low, high + 1);
        // sex 0 takes both name parts from the BoyName column, and any other value from GirlName;
        // the FirstName part is drawn the same way for both.
        if (sex == 0)
        {
            FirstName = Singleton<GData>.Inst.GetRandomName(Value).FirstName;
            Value = (ushort)random.Next(low, high);
            NextName = Singleton<GData>.Inst.GetRandomName(Value).BoyName;
            Value = (ushort)random.Next(low, high);
            NextName2 = Singleton<GData>.Inst.GetRandomName(Value).BoyName;
        }
        else
        {
            FirstName = Singleton<GData>.Inst.GetRandomName(Value).FirstName;
            Value = (ushort)random.Next(low, high);
            NextName = Singleton<GData>.Inst.GetRandomName(Value).GirlName;
            Value = (ushort)random.Next(low, high);
            NextName2 = Singleton<GData>.Inst.GetRandomName(Value).GirlName;
        }

        // One candidate joins FirstName and two name parts; the other joins SPNameA and SPNameB,
        // taken from two more random rows.
        randomName = FirstName + NextName + NextName2;

        string randomSPName = string.Empty;
        string SPNameA = string.Empty;
        string SPNameB = string.Empty;

        Value = (ushort)random.Next(low, high);
        SPNameA = Singleton<GData>.Inst.GetRandomName(Value).SPNameA;
        Value = (ushort)random.Next(low, high);
        SPNameB = Singleton<GData>.Inst.GetRandomName(Value).SPNameB;
        randomSPName = SPNameA + SPNameB;

        // A final draw of 0 or 1 decides which candidate is returned.
        Value = (ushort)random.Next(0, 2);
        return Value == 0 ? randomName : randomSPName;
    } 
    #endregion

#region 鎖定卻不是鎖敵
    /// <summary>
    /// 是否為敵人 
    /// </summary>
    /// <param name="kind"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool CheckIsEnemy(ESelectRoleKind kind, RoleController target)
    {
        // A null target is never an enemy.
        if (target == null)
        {
            return false;
        }

        switch (kind)
        {
            case ESelectRoleKind.Npc:
                {
                    // NPCs count as enemies only in the four listed modes. Any other mode, or an
                    // index NpcManager cannot resolve, is not an enemy.
                    NpcDataEx npc = MonoSingleton<NpcManager>.Inst.GetNpc((ushort)target.Index);
                    if (npc == null)
                    {
                        return false;
                    }
                    switch (npc.GrowData.NpcMode)
                    {
                        case ENpcMode.Practice_Npc:
                        case ENpcMode.AreaBoss_Npc:
                        case ENpcMode.WorldBoss_Npc:
                        case ENpcMode.PhantomBoss_Npc:
                            return true;
                    }
                    return false;
                }
            case ESelectRoleKind.Player:
                {
                    //PK場景
                    if (MonoSingleton<SceneSys>.Inst.isPKscene)
                    {
                        // Players are enemies only in a PK scene; outside one, the switch breaks
                        // and returns false. Self and teammates are excluded before any guild or
                        // camp rule.
                        if (Singleton<GPlayerData>.Inst.ManID == target.roleId)
                        {
                            return false;
                        }
                        //同組隊友就跳出
                        if (Singleton<TeamMemberSys>.Inst.CheckIsSameTeam(target.roleId))
                        {
                            return false;
                        }
                        // When isSameGuildPK is set, every remaining player is hostile.
                        if (MonoSingleton<SceneSys>.Inst.isSameGuildPK)
                        {
                            return true;
                        }
                        // When isSameCampPK is set, guild IDs are compared; otherwise camps are. A
                        // local player with guild 0 or camp 0 treats everyone as hostile. Any
                        // exception while reading target.appearance yields false.
                        try
                        {
                            if (MonoSingleton<SceneSys>.Inst.isSameCampPK)
                            {
                                return (Singleton<GPlayerData>.Inst.FactionID != target.appearance.guildID) || Singleton<GPlayerData>.Inst.FactionID == 0;
                            }
                            else
                            {
                                return (Singleton<GPlayerData>.Inst.Camp != target.appearance.guildKind) || Singleton<GPlayerData>.Inst.Camp == 0;
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    }                   
                }
                break;
        }
        return false;
    } 
#endregion

#region 場景地圖有關的
    /// <summary>
    /// 取得地圖名稱
    /// </summary>
    /// <param name="style"></param>
    /// <param name="blockno"></param>
    /// <returns></returns>
    public static string GetBlockSlotName(byte style, byte blockno)
    {
        // Style is padded to three digits and block to two: style 3, block 7 gives "S003_07_slot".
        return string.Format("S{0:000}_{1:00}_slot", style, blockno);
    }

    /// <summary>
    /// 取得場景Overlaly
    /// </summary>
    /// <param name="style"></param>
    /// <param name="overlayno"></param>
    /// <returns></returns>
    public static string GetBlockOverlayName(byte style, byte overlayno = 1)
    {
        // Same pattern with the overlay suffix; overlayno defaults to 1.
        return string.Format("S{0:000}_{1:00}_overlay", style, overlayno);
    }

    /// <summary>
    /// 取得地圖名稱
    /// </summary>
    /// <param name="style"></param>
    /// <param name="overlayno"></param>
    /// <returns>S{標籤}_{第幾個Overlay}</returns>
    public static string GetBlockName(byte style, byte overlayno)
    {
        // Base name without a suffix, e.g. "S003_07".
        return string.Format("S{0:000}_{1:00}", style, overlayno);
    }

    /// <summary>
    /// 取得blockxy by blockno
    /// </summary>
    /// <param name="posx"></param>
    /// <param name="posz"></param>
    /// <param name="blockx"></param>
    /// <param name="blocky"></param>
    public static void GetBlockXY(float posx, float posz, out byte blockx, out byte blocky)
    {
        // Blocks are 45 units wide and numbered from 1: x = 100 gives 100 / 45 + 1 ≈ 3.2, cast
        // down to block 3.
        blockx = (byte)(posx / 45f + 1);
        blocky = (byte)(posz / 45f + 1);
    } 
#endregion

#region 地圖格子編號相關代碼
    public static void GetBlockXY(ushort blockno, out byte blockx, out byte blocky)
    {
        // Inverse of GetBlockNo: 307 splits into x 3 and y 7. Round trips hold only while blocky
        // stays below 100.
        blockx = (byte)(blockno / 100);
        blocky = (byte)(blockno % 100);
    }

    /// <summary>
    /// blockno轉換
    /// </summary>
    /// <param name="posx"></param>
    /// <param name="posz"></param>
    /// <returns></returns>
    public static ushort GetBlockNo(float posx, float posz)
    {
        // Same 45-unit, 1-based block math as GetBlockXY(float, float), then packed into one
        // number.
        byte blockx = (byte)(posx / 45f + 1);
        byte blocky = (byte)(posz / 45f + 1);

        return GetBlockNo(blockx, blocky);
    }

    public static ushort GetBlockNo(byte blockx, byte blocky)
    {
        // Packs as blockx * 100 + blocky, so 3 and 7 give 307.
        return (ushort)(blockx * 100 + blocky);
    } 
#endregion

#region 場景相關代碼
    public static string GetSceneName(ushort SceneID)
    {
        // Looks up the scene's name text ID in the scene table and resolves it.
        return GText.Get(Singleton<GData>.Inst.GetSceneData(SceneID).NameNo);
    }
    public static string GetSceneNameAndBranch(ushort SceneID, byte BranchNo)
    {
        // Appends the branch number in parentheses after the scene name.
        return string.Format("{0}({1})", GetSceneName(SceneID), BranchNo.ToString());
    }
    public static string GetSceneNameAndSpecificParam(ushort SceneID, string param)
    {
        return string.Format("{0}({1})", GetSceneName(SceneID), param);
    }

    public static Color GetSceneBranchColor(ushort SceneID)
    {
        // The branch label color depends on whether the scene's limit record has the CanPVP flag.
        return CheckSceneLimitBySceneID(SceneID, ESceneLimit.CanPVP) ? GColor.Game_Color_36 : GColor.Game_Color_21;
    }

    /// <summary>
    /// 檢查場景限制
    /// </summary>
    /// <param name="limit"></param>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static bool CheckSceneLimitBySceneID(ushort SceneID, ESceneLimit kind)
    {
        // Scene data points to a limit record through CheckNo; the flag test runs on that record,
        // not on the scene row itself.
        sSceneType sceneData = Singleton<GData>.Inst.GetSceneData(SceneID);
        return CheckSceneLimitByLimit(Singleton<GData>.Inst.GetSceneLimit(sceneData.CheckNo), kind);
    }

    /// <summary>
    /// 是否具有Limit Flag
    /// </summary>
    /// <param name="limit"></param>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static bool CheckSceneLimitByLimit(sSceneLimit limit, ESceneLimit kind)
    {
        // The enum value is used as the bit index into LimitValue.
        return GUtil.GetFlag(limit.LimitValue, GUtil.ToInt(kind));
    }

    /// <summary>
    /// 檢查是否可以進入該場景
    /// </summary>
    /// <param name="sceneID"></param>
    /// <returns></returns>
    public static bool CheckSceneLimitCanEnterBySceneID(ushort sceneID)
    {
        // Checks run in a fixed order and stop at the first failure, which shows one message
        // through ShowSceneLimitResult and returns false. The order is: level, required flag, open
        // flag, guild requirement, party requirement, then party makeup.
        sSceneType sceneData = Singleton<GData>.Inst.GetSceneData(sceneID);
        sSceneLimit limit = Singleton<GData>.Inst.GetSceneLimit(sceneData.CheckNo);

        //都沒有設定
        if (limit.ID == 0)
        {
            // A limit record with ID 0 means the scene has no restriction at all.
            return true;
        }

        //境界不夠
        if (Singleton<GPlayerData>.Inst.Level.Lv < limit.LimitLv)
        {
            ShowSceneLimitResult(2);
            return false;
        }

        //Flag 不夠
        if (limit.LimitFlag != 0 && !Singleton<GPlayerData>.Inst.CheckFlagAy(limit.LimitFlag))
        {
            // Reached when LimitFlag is non-zero and the player lacks that flag; a LimitFlag of 0
            // skips this check.
            ShowSceneLimitResult(3);
            return false;
        }

        //還沒開放
        if (!CheckSceneLimitByLimit(limit, ESceneLimit.Open))
        {
            // The Open flag must be set on the limit record; without it no player can enter.
            ShowSceneLimitResult(4);
            return false;
        }

        //沒有公會
        if (CheckSceneLimitByLimit(limit, ESceneLimit.NoGuildTeleOut) && Singleton<GPlayerData>.Inst.FactionID == 0)
        {
            // Only scenes flagged NoGuildTeleOut require a guild; FactionID 0 means the player has
            // none.
            ShowSceneLimitResult(7); 
            return false;
        }

        //離開隊伍
        if (CheckSceneLimitByLimit(limit, ESceneLimit.LeavePartyOut) && !Singleton<ScenesSimplePartySys>.Inst.CheckAllHaveSelf())
        {
            // For LeavePartyOut scenes, the player must pass
            // ScenesSimplePartySys.CheckAllHaveSelf.
            ShowSceneLimitResult(11);
            return false;
        }

        sSimplePartyType checkParty;
        // LimitParty 1 requires every resolvable member of a BeTrain team to share the player's
        // camp; LimitParty 2 requires them to share the guild ID. Other team kinds pass, and
        // members PlayerManager cannot find are skipped.
        if (limit.LimitParty > 0 && Singleton<ScenesSimplePartySys>.Inst.CheckAllHaveSelf(out checkParty))
        {
            switch (limit.LimitParty)
            {
                case 1://陣營
                    if (checkParty.TeamKind == ETeamKind.BeTrain)
                    {
                        for (int i = 0; i < checkParty.PartyAy.Length; i++)
                        {
                            PlayerData data = MonoSingleton<PlayerManager>.Inst.GetPlayer(checkParty.PartyAy[i]);
                            if (data != null && data.RoleController.GuildKind != Singleton<GPlayerData>.Inst.Camp)
                            {
                                ShowSceneLimitResult(13);
                                return false;
                            }
                        }
                    }
                    break;
                case 2://公會
                    if (checkParty.TeamKind == ETeamKind.BeTrain)
                    {
                        for (int i = 0; i < checkParty.PartyAy.Length; i++)
                        {
                            PlayerData data = MonoSingleton<PlayerManager>.Inst.GetPlayer(checkParty.PartyAy[i]);
                            if (data != null && data.RoleController.appearance.guildID != Singleton<GPlayerData>.Inst.FactionID)
                            {
                                ShowSceneLimitResult(14);
                                return false;
                            }
                        }
                    }
                    break;
            }
        }

        return true;
    }


    /// <summary>
    /// 顯示錯誤
    /// </summary>
    /// <param name="res"></param>
    public static void ShowSceneLimitResult(byte res)
    {
        // Codes 2 and 3 share one message, as do 7 and 9. Codes with no case, including 0 and 1,
        // show nothing.
        switch (res)
        {
            case 2:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(396021));
                break;
            case 3:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(396021));
                break;
            case 4:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21667));
                break;
            case 5:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21668));
                break;
            case 6:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21748));
                break;
            case 7:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21669));
                break;
            case 8:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21670));
                break;
            case 9:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21669));
                break;
            case 10:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21671));
                break;
            case 11:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21672));
                break;
            case 12:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21747));
                break;
            case 13:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(210553));
                break;
            case 14:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(210556));
                break;
            default:
                break;
        }
    }
#endregion

#region UID替換
    /// <summary>
    ///判別是否為UID
    /// 如果是 20000
    /// 如果否 1000000
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool SefeStrID(uint id)
    {
        // The lower bound is exclusive and the upper inclusive: 20000 is rejected, while 20001 and
        // 1000000 are accepted.
        if (id > 20000 && id <= 1000000)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 翻譯文字陣列
    /// </summary>
    /// <param name="Textes"></param>
    public static void TranslateText(Text[] Textes)
    {
        // Null or empty arrays are ignored. Each element must be non-null, and its text is
        // replaced in place.
        if (Textes == null || Textes.Length == 0)
        {
            return;
        }
        for (int i = 0; i < Textes.Length; i++)
        {
            Textes[i].text = Translate(Textes[i].text);
        }
    }
    /// <summary>
    /// 翻譯文字
    /// </summary>
    /// <param name="textName"></param>
    public static string Translate(string needTranslate)
    {
        // Only strings of the form @number@ are translated, so "@123@" becomes GText.Get(123).
        // Strings shorter than 3 characters, strings without both markers and strings with a
        // non-numeric middle come back unchanged. The input must not be null.
        if (needTranslate == string.Empty)
        {
            return needTranslate;
        }
        if (needTranslate.Length < 3)
        {
            return needTranslate;
        }
        if (needTranslate[0] != '@' || needTranslate[needTranslate.Length - 1] != '@')
        {
            return needTranslate;
        }
        // Strips the two markers. UInt32.TryParse also accepts surrounding whitespace and a
        // leading plus sign, so "@+12@" still parses.
        string id = needTranslate.Substring(1, needTranslate.Length - 2);
        uint NameID = 0;
        if (!UInt32.TryParse(id, out NameID))
        {
            return needTranslate;
        }
        return GText.Get(NameID);
    } 
#endregion

#region 特定武將機制
    /// <summary>
    /// 武將ID是否為PlayerID
    /// </summary>
    /// <param name="warID"></param>
    /// <returns></returns>
    public static bool CheckIsPlayer(ushort warID)
    {
        // Warrior IDs 1..MAX_PLAYER_WARRIOR_ID stand for the player; 0 does not.
        if(warID > 0 && warID <= GConst.MAX_PLAYER_WARRIOR_ID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取得武將某種類型的值
    /// </summary>
    /// <param name="kind"></param>
    /// <param name="man"></param>
    /// <returns></returns>
    public static int GetManKindValue(int kind, sManTemp man)
    {
        //0 等級
        //1 力量
        //2 智謀
        //3 政治
        //4 魅力
        //5 統率
        //6 物攻
        //7 技攻
        //8 治療
        //9 生命
        //10 防禦
        //11 速度
        //12 命中
        //13 躲避
        //14 反擊
        //15 格擋
        //16 格檔防禦
        //17 增益傷害
        //18 減益傷害
        //19 增益命中
        //20 增益閃避
        //21 破防
        //22 破防增加
        //23 破魔
        //24 破魔降低
        //25 屬性最低值
        //26 額外怒氣
        //28 先攻值

        switch (kind)
        {
            // Kinds 1 to 5 read base stats, and kinds 6 to 24, 26 and 28 read battle attributes,
            // with the wider ones cast to int. Kinds 0, 25, 27 and any unlisted kind return 0.
            case 1:
                return man.BaseValue.STR;
            case 2:
                return man.BaseValue.INT;
            case 3:
                return man.BaseValue.POL;
            case 4:
                return man.BaseValue.LED;
            case 5:
                return man.BaseValue.SEP;
            case 6:
                return (int)man.BatAttr.Attack;
            case 7:
                return (int)man.BatAttr.MagicAtk;
            case 8:
                return man.BatAttr.Heal;
            case 9:
                return (int)man.BatAttr.Hp;
            case 10:
                return (int)man.BatAttr.Defense;
            case 11:
                return man.BatAttr.Speed;
            case 12:
                return man.BatAttr.Hit;
            case 13:
                return man.BatAttr.Dodge;
            case 14:
                return man.BatAttr.AtkBack;
            case 15:
                return man.BatAttr.Guard;
            case 16:
                return man.BatAttr.GuardValue;
            case 17:
                return man.BatAttr.IncDamage;
            case 18:
                return man.BatAttr.DecDamage;
            case 19:
                return man.BatAttr.BuffHit;
            case 20:
                return man.BatAttr.BuffDodge;
            case 21:
                return man.BatAttr.BreakValue;
            case 22:
                return man.BatAttr.BreakAdd;
            case 23:
                return man.BatAttr.ArmorValue;
            case 24:
                return man.BatAttr.ArmorDec;
            case 25:
                return 0;
            case 26:
                return man.BatAttr.SpAdd;
            case 28:
                return man.BatAttr.InitAction;
        }
        return 0;
    }


    /// <summary>
    /// 取得武將各種Prop的成長初始值
    /// </summary>
    /// <param name="Lv">等級</param>
    /// <param name="sWar"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static float GetWarriorPorpGrow(ushort Lv, sWarriorType sWar, EWarriorPropType type)
    {

        // Only the five base stats have a grow value; any other type leaves baseValue at 0, so the
        // method returns 0.
        float baseValue = 0;
        switch (type)
        {
            case EWarriorPropType.STR:
                baseValue = sWar.GrowProp.STR;
                break;
            case EWarriorPropType.LED:
                baseValue = sWar.GrowProp.LED;
                break;
            case EWarriorPropType.INT:
                baseValue = sWar.GrowProp.INT;
                break;
            case EWarriorPropType.POL:
                baseValue = sWar.GrowProp.POL;
                break;
            case EWarriorPropType.SEP:
                baseValue = sWar.GrowProp.SEP;
                break;
        }

        // The display ratio starts at 50% and gains 5% per full 10 levels, capped at 100%: level
        // 35 gives 65%, and level 100 or more gives 100%. A grow value of 200 at level 35 returns
        // 200 / 10 * 0.65 = 13.
        decimal displayratio = new decimal(50) + ((Math.Floor(new decimal(Lv / 10f))) * new decimal(5f));
        if (displayratio > new decimal(100))
        {
            displayratio = new decimal(100);
        }
        return (baseValue / 10f) * (float)(displayratio / new decimal(100));
    }
    /// <summary>
    /// 道具/裝備特殊能力
    /// </summary>
    /// <param name="Kind">裝備類型</param>
    /// <returns></returns>
    public static string ItemEffect(byte Kind)
    {
        // Kinds below 29 map to 20040 + Kind. Kinds 29 to 54 reuse that range shifted by 28, so
        // Kind 30 shares text 20042 with Kind 2. Kinds 55, 56 and 57 have fixed IDs, and anything
        // else resolves text ID 0.
        uint NameNo = 0;
        if (Kind < 29)
        {
            NameNo = (uint)(20040 + Kind);
        }
        else if (Kind < 55)
        {
            NameNo = (uint)(20040 + Kind - 28);
        }
        else
        {
            switch (Kind)
            {
                case 55:
                    NameNo = 20069;
                    break;
                case 56:
                case 57:
                    NameNo = 21110;
                    break;
            }
        }
        return GText.Get(NameNo);
    }

    /// <summary>
    /// Same mapping as ItemEffect, returning the ID instead of the text.
    /// </summary>
    public static uint ItemEffectID(byte Kind)
    {
        uint NameNo = 0;
        if (Kind < 29)
        {
            NameNo = (uint)(20040 + Kind);
        }
        else if (Kind < 55)
        {
            NameNo = (uint)(20040 + Kind - 28);
        }
        else
        {
            switch (Kind)
            {
                case 55:
                    NameNo = 20069;
                    break;
                case 56:
                case 57:
                    NameNo = 21110;
                    break;
            }
        }
        return NameNo;
    }

    /// <summary>
    /// 取得物裝特殊能力百分比(比較特殊
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string ItemEffectPercent(byte Kind)
    {
        // Percentage-style kinds map one by one to their own text IDs; kinds without a case
        // resolve text ID 0.
        uint NameNo = 0;
        switch (Kind)
        {
            case 37:
                NameNo = 69999;
                break;
            case 34:
                NameNo = 100601;
                break;
            case 35:
                NameNo = 100602;
                break;
            case 38:
                NameNo = 100603;
                break;
            case 29:
                NameNo = 100604;
                break;
            case 30:
                NameNo = 100605;
                break;
            case 31:
                NameNo = 100606;
                break;
            case 32:
                NameNo = 100607;
                break;
            case 33:
                NameNo = 100608;
                break;
            case 49:
                NameNo = 100609;
                break;
            case 51:
                NameNo = 100610;
                break;
        }
        return GText.Get(NameNo);
    }

    /// <summary>
    /// ID twin of ItemEffectPercent, using the same table.
    /// </summary>
    public static uint ItemEffectPercentID(byte Kind)
    {
        uint NameNo = 0;
        switch (Kind)
        {
            case 37:
                //暴擊增傷
                NameNo = 69999;
                break;
            case 34:
                //暴擊率
                NameNo = 100601;
                break;
            case 35:
                //暴擊傷害
                NameNo = 100602;
                break;
            case 38:
                //精準率
                NameNo = 100603;
                break;
            case 29:
                //攻擊0.1% 物攻
                NameNo = 100604;
                break;
            case 30:
                //技攻0.1% 技攻
                NameNo = 100605;
                break;
            case 31:
                //防禦0.1% 防禦
                NameNo = 100606;
                break;
            case 32:
                //速度0.1% 速度
                NameNo = 100607;
                break;
            case 33:
                //生命0.1% 生命/怒氣
                NameNo = 100608;
                break;
            case 49:
                //伏擊
                NameNo = 100609;
                break;
            case 51:
                //抵擋遠程
                NameNo = 100610;
                break;
        }
        return NameNo;
    }
    /// <summary>
    /// 計算效果值
    /// </summary>
    /// <param name="Kind"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    public static string GetItemEffectValueStr(byte Kind, int Value, bool decimalPoint = false, byte decimalPlaces = 1)
    {
        string result = string.Empty;
        // Kinds below 29 and kind 56 print the raw value. Every other kind is shown as a
        // percentage equal to Value * 0.1, so 125 becomes "12%" (floored), or "12.5%" with
        // decimalPoint.
        if (Kind < 29 || Kind == 56)//沒有%
        {
            result = Value.ToString();
        }
        else if (Kind >= 29 || Kind == 57)//% (特殊狀態 數值扣兩位 0.1 = 1%)
        {
            if (decimalPoint)
            {
                result = string.Format("{0}%", Math.Round(Value * 0.1f, decimalPlaces));
            }
            else
            {
                result = string.Format("{0}%", Mathf.FloorToInt(Value * 0.1f));
            }
        }
        return result;
    }

    public static float GetItemEffectValue(byte Kind, int Value, bool decimalPoint = false, byte decimalPlaces = 1)
    {
        float result = 0;
        // Numeric twin of GetItemEffectValueStr, with the same kind split and scaling.
        if (Kind < 29 || Kind == 56)//沒有%
        {
            result = Value;
        }
        else if (Kind >= 29 || Kind == 57)//% (特殊狀態 數值扣兩位 0.1 = 1%)
        {
            if (decimalPoint)
            {
                result = Convert.ToSingle(Math.Round(Value * 0.1f, decimalPlaces));
            }
            else
            {
                result = Mathf.FloorToInt(Value * 0.1f);
            }
        }
        return result;
    }

    public static string GetRankLvStr(byte idx)
    {
        uint NameNo = 0;
        // idx 0 resolves text ID 0; 1 and up map to 69500 + idx.
        if (idx > 0)
        {
            NameNo = 69500u + (uint)idx;
        }
        return GText.Get(NameNo);
    }
    public static uint GetRankLvStrID(byte idx)
    {
        uint NameNo = 0;
        if (idx > 0)
        {
            NameNo = 69500u + (uint)idx;
        }
        return NameNo;
    }
    /// <summary>
    /// 取得官等字串
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string GetRankStr(byte offID)
    {
        string result = string.Empty;
        // The rank's OfficeLevel text is used as a prefix, followed by the rank's own name text.
        sRankType offData = Singleton<GData>.Inst.GetRankData(offID);
        result = GetRankLvStr(offData.OfficeLevel) + GText.Get(offData.StringNum);
        return result;
    }

    /// <summary>
    /// 取得職業字串
    /// </summary>
    /// <param name="?"></param>
    /// <returns></returns>
    public static string GetJobStr(byte kind)
    {
        //警告，將該字串放入IL2CPP_Setting中
        if (kind >= 9)
        {
            return GText.Get(59001);
        }
        // Jobs 1 to 8 map to 20464..20471, while 9 and above share text 59001.
        return GText.Get((uint)(20464 + kind - 1));
    }
    public static uint GetJobStrID(byte kind)
    {
        if (kind >= 9)
        {
            return 59001;
        }
        return (uint)(20464 + kind - 1);
    }


    /// <summary>
    /// 取得職業字頭圖
    /// </summary>
    /// <param name="kind">1 2 3 4 5 6 7 8</param>
    /// <returns></returns>
    public static Sprite GetJobIcon(byte kind)
    {
        string result = string.Empty;
        // Jobs 9 and above share one sprite. Kind 0 matches no case, so GetSprite is called with
        // an empty name.
        if (kind >= 9)
        {
            result = "bk260";
        }
        else
        {
            switch (kind)
            {
                case 1:
                    result = "bk211";
                    break;
                case 2:
                    result = "bk212";
                    break;
                case 3:
                    result = "bk207";
                    break;
                case 4:
                    result = "bk206";
                    break;
                case 5:
                    result = "bk208";
                    break;
                case 6:
                    result = "bk209";
                    break;
                case 7:
                    result = "bk210";
                    break;
                case 8:
                    result = "bk205";
                    break;
            }
        }
        return MonoSingleton<UGUIManager>.Inst.GetSprite(result);
    }
    /// <summary>
    /// 取得人物字串
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static string GetCharacterStr(byte kind)
    {
        // Character text IDs start at 20523.
        return GText.Get((uint)(20523 + kind));
    }
    public static uint GetCharacterStrID(byte kind)
    {
        return (uint)(20523 + kind);
    }

    /// <summary>
    /// 取得武器流字串
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static string GetCharacterWeapon(ushort kind)
    {
        int result = 0;
        // Picks the first i from 1 to 16 for which GUtil.GetFlag reports the flag set, and names
        // only that one. A kind with no flag set returns an empty string.
        for (int i = 1; i <= 16; i++)
        {
            if (GUtil.GetFlag(kind, i))
            {
                result = i;
                break;
            }
        }

        if (result == 0)
        {
            return string.Empty;
        }

        // The weapon name text 21053 + i is inserted into format text 21395.
        return string.Format(GText.Get(21395), GText.Get((uint)(21053 + result)));
    }

    /// <summary>
    /// 配合IDx強制塞值到Arms
    /// </summary>
    /// <param name="?"></param>
    /// <returns></returns>
    public static string GetArmsStr(ushort warID)
    {
        // IDs up to MAX_PLAYER_WARRIOR_ID, including 0, read the player's own Arms; other IDs read
        // Arms from the warrior table. Both then go through the byte overload.
        if (warID <= GConst.MAX_PLAYER_WARRIOR_ID)
        {
            return GetArmsStr(Singleton<GPlayerData>.Inst.Arms);
        }
        return GetArmsStr(Singleton<GData>.Inst.GetWarriorData(warID).Arms);
    }
    /// <summary>
    /// 取得該國的字串
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static string GetNationStr(byte kind)
    {
        // Same 20350 + kind IDs as GetCountryStr, but without the special case for 255.
        uint NameNo = (uint)(20350 + kind);
        return GText.Get(NameNo);
    }
    public static uint GetNationStrID(byte kind)
    {
        uint NameNo = (uint)(20350 + kind);
        return NameNo;
    }

    /// <summary>
    /// 取得兩個方位的字串
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static string GetTwoNationStr(byte kind)
    {
        // Base 69961 plus kind.
        uint NameNo = (uint)(69961 + kind);
        return GText.Get(NameNo);
    }
    public static uint GetTwoNationStrID(byte kind)
    {
        uint NameNo = (uint)(69961 + kind);
        return NameNo;
    }

    /// <summary>
    /// 取得類型字串
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static string GetArmsStr(byte kind)
    {
        // Arms text IDs start at 20189.
        return GText.Get((uint)(20189 + kind));
    }

    public static uint GetArmsStrID(byte kind)
    {
        return (uint)(20189 + kind);
    }
    /// <summary>
    /// 取達
    /// </summary>
    /// <param name="?"></param>
    /// <returns></returns>
    public static string GetPubNameStr(byte state)
    {
        // Only states 101 to 104 have text; anything else returns an empty string.
        switch (state)
        {
            case 101:
                return GText.Get(39113);
            case 102:
                return GText.Get(39114);
            case 103:
                return GText.Get(39115);
            case 104:
                return GText.Get(39116);
        }
        return string.Empty;
    }

    /// <summary>
    /// 取得狀態字串
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static string GetStateStr(byte state)
    {
        // States 2 and 6 share a text, as do 4 and 8. States 3 and 5, and any unlisted state, fall
        // back to the same text as 0.
        switch (state)
        {
            case 0:
                //可出戰
                return GText.Get(20080);
            case 1:
                //修養
                return GText.Get(20360);
            case 2:
                //出征中
                return GText.Get(20361);
            case 4:
                //臨時
                return GText.Get(980085);
            case 6:
                //征戰
                return GText.Get(20361);
            case 7:
                //見習
                return GText.Get(21654);
            case 8:
                //祕寶
                return GText.Get(980085);
        }
        return GText.Get(20080);
    }
    /// <summary>
    /// 取得武將名字
    /// </summary>
    /// <param name="?"></param>
    /// <returns></returns>
    public static string GetWarName(ushort ID)
    {
        // IDs 0 to 10 return the player's own name; other IDs read the name from the warrior
        // table.
        if (ID <= 10)
        {
            return Singleton<GPlayerData>.Inst.Name;
        }

        return GText.Get(Singleton<GData>.Inst.GetWarriorData(ID).Name);
    }

    /// <summary>
    /// 取得顏色根據道具稀有度
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    /// 
    public static Color GetWarColorLv(byte kind)
    {
        // Shifts kind up by one before the color lookup, so kind 0 uses color level 1.
        return GColor.GetColorLv((byte)(kind + 1));
    }
#endregion

#region 取得技能Icon
    /// <summary>
    /// 取得技能Icon
    /// </summary>
    /// <param name="iconID"></param>
    /// <returns></returns>
    public static Sprite GetSkillIcon(UInt16 iconID)
    {
        Sprite result = null;
        // The sprite name is "Skill_" plus the ID padded to three digits, so 7 gives "Skill_007".
        // There is no unknown-icon fallback here, unlike GetBuffIcon.
        string AsName = string.Format("Skill_{0:000}", iconID);
        result = MonoSingleton<UGUIManager>.Inst.GetSprite(AsName);
        return result;
    }

#endregion

#region 取得技能類型Icon
    /// <summary>
    /// 取得技能類型Icon
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static Sprite GetSkillKind(byte kind)
    {
        // Kind 2 has its own sprite and kinds 3 and 4 share one; everything else uses the default.
        switch (kind)
        {
            case 2:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk045");
            case 3:
            case 4:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk046");
            default:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk030");
        }
    }
#endregion

#region 取得BUFFIcon
    /// <summary>
    /// 取得BUFFIcon
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static Sprite GetBuffIcon(UInt16 stateID)
    {
        Sprite result = null;
        // State 0 returns null. Otherwise the buff table's icon number is formatted like a skill
        // icon, and a missing sprite falls back to the unknown icon.
        if (stateID == 0)
        {
            return result;
        }

        ushort iconIdx = Singleton<GData>.Inst.GetBuffData(stateID).Icon;
        string AsName = string.Format("Skill_{0:000}", iconIdx);
        result = MonoSingleton<UGUIManager>.Inst.GetSprite(AsName);
        if(result == null)
        {
            return MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }
        return result;
    }
#endregion
#region 取得武將Icon
    /// <summary>
    /// 取得武將Icon
    /// </summary>
    /// <param name="manID"></param>
    /// <returns></returns>
    public static Sprite GetWarriorIcon(ushort manID)
    {
        Sprite result = null;
        // ID 0 returns null. An ID missing from the table logs a warning and returns the unknown
        // icon. Otherwise the head icon of the first evolution module is used.
        if (manID == 0)
        {
            return result;
        }

        sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(manID);
        if (warriorData.ID == 0)
        {
            D.warn("取武將頭圖失敗，無此資料");
            return MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }

        sSimpleAppearanceData appData = Singleton<GData>.Inst.GetSimpleAppearanceData(warriorData.EvoModule[0]);

        // The head icon number is padded to four digits: 12 becomes "H_0012".
        result = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("H_{0:0000}", appData.HeadIcon));
        if(result == null)
        {
            return MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }
        return result;
    }
    /// <summary>
    /// 取得武將Icon
    /// </summary>
    /// <param name="manID"></param>
    /// <returns></returns>
    public static Sprite GetWarriorIcon(ushort manID, int EvoLv)
    {
        //傳入的lv與module位置相差-1
        EvoLv--;
        Sprite result = null;
        if (manID == 0)
        {
            // Here ID 0 gives the unknown icon, not null as in the one-argument overload.
            return MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }

        sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(manID);

        sSimpleAppearanceData appData;
        // After the shift, evolution levels 1 to 3 use modules 0 to 2; any other level falls back
        // to module 0.
        if (EvoLv < 3 && EvoLv >= 0)
        {
            appData = Singleton<GData>.Inst.GetSimpleAppearanceData(warriorData.EvoModule[EvoLv]);
        }
        else
        {
            appData = Singleton<GData>.Inst.GetSimpleAppearanceData(warriorData.EvoModule[0]);
        }

        result = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("H_{0:0000}", appData.HeadIcon));
        if (result == null)
        {
            return MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }
        return result;
    }
#endregion
#region 取得陣法Icon
    /// <summary>
    /// 取得陣法Icon
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static Sprite GetFormationIcon(UInt16 num)
    {
        // Formation numbers are padded to three digits: 5 gives "Array_005".
        string sName = string.Format("Array_{0:000}", num);
        return MonoSingleton<UGUIManager>.Inst.GetSprite(sName);
    }
#endregion
#region 武將適性類型
    /// <summary>
    /// 取得武將適性類型
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static string GetFormationAptStr2(byte apt)
    {
        // Base 21140 plus apt.
        uint NameNo = (uint)(21140 + apt);
        return GText.Get(NameNo);
    }
    public static uint GetFormationAptStr2ID(byte apt)
    {
        uint NameNo = (uint)(21140 + apt);
        return NameNo;
    }

    /// <summary>
    /// 取得武將適性類型
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static string GetFormationAptStr(byte apt)
    {
        // Base 69986 plus apt.
        uint NameNo = (uint)(69986 + apt);
        return GText.Get(NameNo);
    }
    public static uint GetFormationAptStrID(byte apt)
    {
        uint NameNo = (uint)(69986 + apt);
        return NameNo;
    }
#endregion

#region 武將技能概述字串
    /// <summary>
    /// 取得武將技能概述我方敵方
    /// </summary>
    /// <param name="kind"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetSkillKindWord(byte kind, byte type)
    {
        uint NameNo = 0;
        // Kinds 3 and 4, the same pair CheckIsUltSkill tests, use one fixed text; other kinds pick
        // a text by type, counting from 69900.
        if (kind == 3 || kind == 4)
        {
            NameNo = 69899;
        }
        else
        {
            NameNo = (uint)(69900 + type);
        }
        return GText.Get(NameNo);
    }
    public static uint GetSkillKindWordID(byte kind, byte type)
    {
        uint NameNo = 0;
        if (kind == 3 || kind == 4)
        {
            NameNo = 69899;
        }
        else
        {
            NameNo = (uint)(69900 + type);
        }
        return NameNo;
    }
#endregion

#region 技能目標類型字串
    /// <summary>
    /// 技能目標類型字串
    /// </summary>
    /// <param name="Kind"></param>
    /// <param name="UseType"></param>
    /// <returns></returns>
    public static string GetSkillKindText(byte Kind, byte UseType)
    {
        uint NameNo = 0;
        // Kind 2 always uses 69950, the same ID that UseType 0 gives for other kinds.
        if (Kind == 2)
        {
            NameNo = 69950;
        }
        else
        {
            NameNo = (uint)(69950 + UseType);
        }
        return GText.Get(NameNo);
    }
    public static uint GetSkillKindTextID(byte Kind, byte UseType)
    {
        uint NameNo = 0;
        if (Kind == 2)
        {
            NameNo = 69950;
        }
        else
        {
            NameNo = (uint)(69950 + UseType);
        }
        return NameNo;
    }
#endregion

#region 取得精英星星Icon
    /// <summary>
    /// 取得精英星星Icon
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static Sprite GetRankStarIcon(byte rank)
    {
        // The sprite name is "bk" + (250 + rank), so rank 3 loads "bk253".
        int NameNo = 250 + rank;
        return MonoSingleton<UGUIManager>.Inst.GetSprite("bk" + NameNo.ToString());
    }
#endregion

#region 取得境界Icon
    /// <summary>
    /// 取得境界Icon
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static Sprite GetLvRankIcon(byte rank)
    {
        // Same scheme counting from 232: rank 3 loads "bk235".
        int NameNo = 232 + rank;
        return MonoSingleton<UGUIManager>.Inst.GetSprite("bk" + NameNo.ToString());
    }
#endregion

#region 取得顏色
    /// <summary>
    /// 取得顏色根據道具稀有度
    /// </summary>
    /// <param name="colorLv"></param>
    /// <returns></returns>
    public static Sprite GetColorLvIcon(byte colorLv)
    {
        // Levels 1 to 5 have their own sprites; 0 and anything above 5 share the default.
        switch (colorLv)
        {
            case 1:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk038");
            case 2:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk039");
            case 3:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk040");
            case 4:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk041");
            case 5:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk042");
            default:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
        }
    }
#endregion

#region 取得裝備類型

    /// <summary>
    /// 取得裝備Idx2非原本三國封神需求
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public static byte TransEquipIdx(byte idx)
    {
        // Kinds 101..109 all collapse to slot 0. Kinds 110 to 115 map to 1..6, with 114 and 115
        // swapped, and anything else gives 0.
        if (idx >= 101 && idx < 110)
        {
            return 0;
        }

        switch (idx)
        {
            case 110:
                return 1;
            case 111:
                return 2;
            case 112:
                return 3;
            case 113:
                return 4;
            case 114:
                return 6;
            case 115:
                return 5;
        }

        return 0;
    }

    /// <summary>
    /// //0,10,11,12,13,14:GetKind Idx設計變更
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public static byte GetEquipKind(int idx)
    {
        // Not a pure inverse of TransEquipIdx: 1 maps to 101, 6 to 115, and both 7 and 8 to 114,
        // so TransEquipIdx(GetEquipKind(6)) is 5.
        switch (idx)
        {
            case 1:
                return 101;
            case 2:
                return 110;
            case 3:
                return 111;
            case 4:
                return 112;
            case 5:
                return 113;
            case 6:
                return 115;
            case 7:
                return 114;
            case 8:
                return 114;
        }
        return 0;
    }

    /// <summary>
    /// 取得裝備空Icon
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public static Sprite GetEquipNullIcon(int idx)
    {
        // Placeholder sprite per slot kind, using the same kind ranges as TransEquipIdx; unknown
        // kinds get a default sprite.
        if (idx >= 101 && idx < 110)
        {
            return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00104");
        }
        
        switch (idx)
        {
            case 110:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00101");
            case 111:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00102");
            case 112:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00103");
            case 113:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00105");
            case 114:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00106");
            case 115:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00107");
        }
        return MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
    }
#endregion

    /// <summary>
    /// 取得PK等級
    /// </summary>
    /// <param name="exp"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static ushort GetPkLv(uint exp, ushort lv = 1)
    {
        // Walks the prestige table upward, subtracting each level's PkExp until the remainder is
        // smaller than the current level's requirement. With PkExp 100 at level 1 and 200 at level
        // 2, exp 250 leaves 150 at level 2, which is below 200, so that level is returned.
        // Recursion depth equals the number of levels passed.
        sPrestigeExpType data = Singleton<GData>.Inst.GetPrestigeExpData(lv);
        if (exp < data.PkExp)
        {
            return data.Level;
        }
        return GetPkLv(exp - data.PkExp, (ushort)(data.Level + 1));
    }

#region 一般武將用UI
    /// <summary>
    /// 開啟一般武將UI
    /// </summary>
    /// <param name="showInfo"></param>
    public static void OpenSimpleWarriorUI(sWarShowInfo showInfo)
    {
        // Forwards to WarriorSys, which opens the role UI.
        Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(showInfo);
    }
#endregion

#region 共用特殊方法類

    /// <summary>
    ///檢查技能Type
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool CheckIsUltSkill(UInt16 id)
    {
        // Looks up the skill's kind and applies the same 3-or-4 test as the byte overload.
        sSkillType skillData = Singleton<GData>.Inst.GetSkillData(id);
        if (skillData.Kind == 3 || skillData.Kind == 4)return true;
        return false;
    }

    public static bool CheckIsUltSkill(byte kind)
    {
        if (kind == 3 || kind == 4)return true;
        return false;
    }

    /// <summary>
    /// 檢查各種選擇條件
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="Kind"></param>
    /// <param name="SpecialValue"></param>
    /// <returns></returns>
    static public bool CheckSpecialKind(sWarriorType Type, ESpecialStintKind Kind, byte SpecialValue)
    {
        // Each kind compares one warrior table field with SpecialValue; kinds without a case
        // impose no restriction and return true.
        switch (Kind)
        {
            case ESpecialStintKind.MilitaryKind:
                return Type.Arms == SpecialValue;
            case ESpecialStintKind.Sex:
                return Type.Sex == SpecialValue;
            case ESpecialStintKind.Country:
                return Type.Nation == SpecialValue;
            case ESpecialStintKind.JobKind:
                return Type.JobKind == SpecialValue;
            case ESpecialStintKind.Job:
                return Type.Job == SpecialValue;
        }

        return true;
    }

    /// <summary>
    /// 取得武將起始排名
    /// </summary>
    /// <param name="warJob"></param>
    /// <param name="isPlayer"></param>
    /// <returns></returns>
    public static ushort GetWarRankStart(byte warJob, bool isPlayer)
    {
        // Job 0 starts at rank 1. Each job spans 27 ranks, and player ranks sit 243 above warrior
        // ranks, so job 2 starts at 28, or 271 for a player.
        if (warJob == 0)
        {
            return 1;
        }
        //每階段9個境界,每個分3個星級
        ushort result = (ushort)((9 * 3) * (warJob - 1) + 1);
        if (isPlayer)
        {
            result += 81 * 3;
        }
        return result;
    }

    /// <summary>
    /// 取得武將各級基於職業對應的
    /// </summary>
    /// <param name="warJob"></param>
    /// <param name="rankLv"></param>
    /// <param name="isPlayer"></param>
    /// <returns></returns>
    public static ushort GetWarRank(byte warJob, byte rankLv, bool isPlayer)
    {
        if (warJob == 0)
        {
            return 1;
        }

        // rankLv 1 always returns 1, even for a player or a later job. Other levels are added to
        // the job's 27-rank block, so job 2 at level 5 gives 32, or 275 for a player.
        if (rankLv == 1)
        {
            return 1;
        }

        //每階段9個境界,每個分3個星級
        ushort result = (ushort)((9 * 3) * (warJob - 1) + rankLv);

        if (isPlayer)
        {
            result += 81 * 3;
        }
        return result;
    }

    /// <summary>
    /// 取得武將官職俸祿
    /// </summary>
    /// <param name="Officer"></param>
    /// <returns></returns>
    public static int GetWarriorOfficePayCoin(byte Officer)
    {
        // Pay grows linearly: officer level 3 pays 30000.
        return 10000 * Officer;
    }

#endregion

#region 取得稀有度
    /// <summary>
    /// 取得稀有度
    /// </summary>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static string GetRarityText(byte rarity)
    {
        // Rarities 0 to 3 map to descending text IDs and 4 to its own text; others return an empty
        // string.
        switch (rarity)
        {
            case 0:
                return GText.Get(20188);
            case 1:
                return GText.Get(20187);
            case 2:
                return GText.Get(20186);
            case 3:
                return GText.Get(20185);
            case 4:
                return GText.Get(31197);
        }
        return string.Empty;
    } 
#endregion
#region 距離 遠近
    /// <summary>
    /// 判斷2點 是否在某距離內 (甩掉Y軸)
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="Distance"></param>
    /// <returns></returns>
    public static bool isInDistance(Vector3 a, Vector3 b, float Distance)
    {
        // Height is ignored by projecting both points onto the XZ plane; exactly Distance counts
        // as inside.
        return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z)) <= Distance;
    }
    /// <summary>
    /// 判斷2點 是否超過多少距離 (甩掉Y軸)
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="Distance"></param>
    /// <returns></returns>
    public static bool isNotInDistance(Vector3 a, Vector3 b, float Distance)
    {
        // Exactly Distance also counts here, so at that boundary both this method and isInDistance
        // return true.
        return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z)) >= Distance;
    } 
    #endregion

#region 播放特效相關
    /// <summary>
    /// 根據不同類型組合特效
    /// </summary>
    /// <param name="kind"></param>
    /// <param name="kind"></param>
    public static string GetEffectName(EShowParticle kind, ushort particleId)
    {
        // Kinds without a case keep an empty format and yield an empty string. UI and HUD share a
        // prefix; particleId 12 for Scene gives "es_0012".
        string tmp = string.Empty;
        switch (kind)
        {
            case EShowParticle.UI:
            case EShowParticle.HUD:
                tmp = "eu_{0:0000}";
                break;
            case EShowParticle.Scene:
                tmp = "es_{0:0000}";
                break;
            case EShowParticle.Model:
                tmp = "e_{0:0000}";
                break;
        }

        return string.Format(tmp, particleId);
    }
#endregion

#region 播放動畫
    /// <summary>
    /// 根據動作，播放動畫 Behaviour
    /// </summary>
    /// <param name="animator"></param>
    /// <param name="type"></param>
    public static void PlayAnimator(Animator animator, EPlayAniType type)
    {
        // A missing, destroyed or inactive animator is skipped; Unity's bool conversion treats
        // destroyed objects as false.
        if (!animator || !animator.isActiveAndEnabled)
        {
            return;
        }
        // The down flag is cleared on every call, so only LieDown leaves it set.
        animator.SetBool(GConst.Animator_Boolean_Down, false);
        switch (type)
        {
            // Idle, Ready and Weak pick an idle status and stop movement. Walk and Run change only
            // the speed and leave the idle status as it was.
            case EPlayAniType.Idle:
                animator.SetFloat(GConst.Animator_Float_IdleStatus, 0);
                animator.SetFloat(GConst.Animator_Float_Speed, 0);
                break;
            case EPlayAniType.Ready:
                animator.SetFloat(GConst.Animator_Float_IdleStatus, 1);
                animator.SetFloat(GConst.Animator_Float_Speed, 0);
                break;
            case EPlayAniType.Weak:
                animator.SetFloat(GConst.Animator_Float_IdleStatus, 2);
                animator.SetFloat(GConst.Animator_Float_Speed, 0);
                break;
            case EPlayAniType.Walk:
                animator.SetFloat(GConst.Animator_Float_Speed, 1);
                break;
            case EPlayAniType.Run:
                animator.SetFloat(GConst.Animator_Float_Speed, 7);
                break;
            case EPlayAniType.Jump:
                animator.SetTrigger(GConst.Animator_Trigger_Jump);
                break;
            case EPlayAniType.Hit:
                animator.SetTrigger(GConst.Animator_Trigger_Hit);
                break;
            case EPlayAniType.Die:
                animator.SetTrigger(GConst.Animator_Trigger_Dead);
                break;
            case EPlayAniType.Victory:
                animator.SetTrigger(GConst.Animator_Trigger_Win);
                break;
            // Attacks, chant, cast and skill share one integer parameter with values 1 to 6; the
            // animator controller decides what each value plays.
            case EPlayAniType.Attack1:
                animator.SetInteger(GConst.Animator_Int_Attack, 1);
                break;
            case EPlayAniType.Attack2:
                animator.SetInteger(GConst.Animator_Int_Attack, 2);
                break;
            case EPlayAniType.Attack3:
                animator.SetInteger(GConst.Animator_Int_Attack, 3);
                break;
            case EPlayAniType.Chant:
                animator.SetInteger(GConst.Animator_Int_Attack, 4);
                break;
            case EPlayAniType.Cast:
                animator.SetInteger(GConst.Animator_Int_Attack, 5);
                break;
            case EPlayAniType.Skill:
                animator.SetInteger(GConst.Animator_Int_Attack, 6);
                break;
            case EPlayAniType.Fall: //other
                // Fall plays the state named "fall" directly instead of driving parameters.
                animator.Play("fall");
                break;
            case EPlayAniType.LieDown:
                // LieDown sets the down flag together with the dead trigger.
                animator.SetBool(GConst.Animator_Boolean_Down, true);
                animator.SetTrigger(GConst.Animator_Trigger_Dead);
                break;
        }
    }

    /// <summary>
    /// 播放觸控點位動畫
    /// </summary>
    /// <param name="animator"></param>
    /// <param name="type"></param>
    public static void DevicePlayAnimator(Animator animator, EDeviceState type)
    {
        // Same guard as PlayAnimator; the device state is written to one integer parameter.
        if (!animator || !animator.isActiveAndEnabled)
        {
            return;
        }
        switch (type)
        {
            case EDeviceState.DV_Idle:
                animator.SetInteger(GConst.Animator_Device_Act, 0);//待機時為0
                break;
            case EDeviceState.DV_Act:
                animator.SetInteger(GConst.Animator_Device_Act, 1);//動作時為1
                break;
        }
    }
#endregion

#region 正規運算式與,類型轉換
    static public bool CheckClamp(int value, int min, int max)
    {
        // Inclusive at both ends: 5 with min 5 and max 10 is true.
        return value >= min && value <= max ? true : false;
    }

    /// <summary>
    /// Float value compared against int bounds, also inclusive.
    /// </summary>
    static public bool CheckClamp(float value, int min, int max)
    {
        return value >= min && value <= max ? true : false;
    }


    static public EPlayAniType TransActToPlayAni(EActNumber act)
    {
        // MoveAttack reuses Attack1 and Ultimate maps to Skill; acts without a case fall back to
        // Idle.
        switch (act)
        {
            case EActNumber.Idle:
                return EPlayAniType.Idle;
            case EActNumber.Ready:
                return EPlayAniType.Ready;
            case EActNumber.Run:
                return EPlayAniType.Run;
            case EActNumber.Jump:
                return EPlayAniType.Jump;
            case EActNumber.Chant:
                return EPlayAniType.Chant;
            case EActNumber.Cast:
                return EPlayAniType.Cast;
            case EActNumber.Hit:
                return EPlayAniType.Hit;
            case EActNumber.Dead:
                return EPlayAniType.Die;
            case EActNumber.Attack1:
                return EPlayAniType.Attack1;
            case EActNumber.Vitory:
                return EPlayAniType.Victory;
            case EActNumber.Weak:
                return EPlayAniType.Weak;
            case EActNumber.Walk:
                return EPlayAniType.Walk;
            case EActNumber.Attack2:
                return EPlayAniType.Attack2;
            case EActNumber.Attack3:
                return EPlayAniType.Attack3;
            case EActNumber.MoveAttack:
                return EPlayAniType.Attack1;
            case EActNumber.Ultimate:
                return EPlayAniType.Skill;
            case EActNumber.LieDown:
                return EPlayAniType.LieDown;
        }
        return EPlayAniType.Idle;
    }
#endregion

#region Vip資料
    /// <summary>
    /// 取得某個Vip等級的稱呼
    /// </summary>
    /// <param name="viplv"></param>
    /// <returns></returns>
    public static string GetVipName(byte viplv)
    {
        // Level 0 has its own name. Levels 1 to 15 use 20378 + level, and levels 16 and up
        // continue from 36210 (36209 + level - 15).
        if(viplv == 0)
        {
            return GText.Get(20394); 
        }

        int no;

        if(viplv <= 15)
        {
            no = 20378 + viplv;
        }
        else
        {
            no = 36209 + viplv - 15;
        }

        return GText.Get((uint)no);
    }
    public static uint GetVipNameID(byte viplv)
    {
        // Same mapping as GetVipName, returning the ID.
        if(viplv == 0)
        {
            return 20394;
        }

        int no;

        if(viplv <= 15)
        {
            no = 20378 + viplv;
        }
        else
        {
            no = 36209 + viplv - 15;
        }

        return (uint)no;
    }
    /// <summary>
    /// 取得某個Vip等級特權標語
    /// </summary>
    /// <param name="viplv"></param>
    /// <returns></returns>
    public static string GetVipInfo(byte viplv)
    {
        // Level 0 has no slogan and returns an empty string. Levels 1 to 15 use 26000 + level, and
        // levels 16 and up use 36229 + level - 15.
        if (viplv == 0)
        {
            return string.Empty;
        }
        int no = 0;
        if(viplv <= 15)
        {
            no = 26000 + viplv;
        }
        else
        {
            no = 36229 + viplv - 15;
        }

        return GText.Get((uint)no);
    }
    public static uint GetVipInfoID(byte viplv)
    {
        // ID twin of GetVipInfo; level 0 returns 20000, where the text version returns an empty
        // string.
        if(viplv == 0)
        {
            return 20000;
        }
        int no = 20000;
        if(viplv <= 15)
        {
            no = 26000 + viplv;
        }
        else
        {
            no = 36229 + viplv - 15;
        }

        return (uint)no;
    }

    /// <summary>
    /// 取得某個Vip等級特權訊息
    /// </summary>
    /// <param name="viplv"></param>
    /// <returns></returns>
    public static string GetVipMessage(byte viplv)
    {
        // Levels 1 to 15 step by two from 26014, so level 3 gives 26020. From level 16 on, the IDs
        // are consecutive, starting at 36225.
        if (viplv == 0)
        {
            return string.Empty;
        }
        int no = 0;
        if(viplv <= 15)
        {
            no = 26014 + viplv * 2;
        }
        else
        {
            no = 36224 + viplv - 15;
        }

        return GText.Get((uint)no);
    }
    public static uint GetVipMessageID(byte viplv)
    {
        // ID twin of GetVipMessage; level 0 returns 20000.
        if(viplv == 0)
        {
            return 20000;
        }

        int no = 20000;
        if(viplv <= 15)
        {
            no = 26014 + viplv * 2;
        }
        else
        {
            no = 36224 + viplv - 15;
        }

        return (uint)no;
    }

    /// <summary>
    /// 設置VIP漸層字體
    /// 因應陳審會要求色彩使用在程式碼，因此使用顏色權值空間代號
    /// </summary>
    /// <param name="vipLv"></param>
    /// <param name="text"></param>
    public static void SetVipNameColor(byte vipLv, Text text)
    {
        // The text color is set to a base color first. The gradient colors are applied only when a
        // GradientColor component is on the same object.
        text.color = GColor.Game_Color_1;
        GradientColor component = text.gameObject.GetComponent<GradientColor>();
        if (component)
        {
            component.colorTop = GColor.VipNameTopColor(vipLv);
            component.colorBottom = GColor.VipNameBottomColor(vipLv);
        }
    }
#endregion

#region 取得獎勵字串
    /// <summary>
    /// 取得獎勵字串
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string GetPrizeRewardString(sPrizeReward data)
    {
        // Item IDs 15 and 50 carry a warrior ID in Num, so the warrior's name is shown with a
        // count of 1. Any other reward shows the item name and Num.
        switch (data.ItemID)
        {
            case 15:
            case 50:
                string res = GText.Get(20881);
                sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData((UInt16)data.Num);
                return string.Format(res, GText.Get(warriorData.Name), 1);

            default:
                return string.Format(GText.Get(20881), GText.Get(Singleton<GData>.Inst.GetItemType(data.ItemID).Name), data.Num);
        }
    }

    /// <summary>
    /// 鑽石商城獎勵換算
    /// </summary>
    /// <param name="storeID"></param>
    /// <returns></returns>
    public static sPrizeReward[] StoreChangePrizeReward(ushort storeID)
    {

        // The default result is a one-element array holding the store item and its count.
        sPrizeReward[] prizeReward = new sPrizeReward[1];

        sStore storeData = Singleton<GData>.Inst.GetStore(storeID);


        // A treasure-box store item is expanded into its prize pool, whose ID is stored in
        // BaseValueAy[0].UpBound. The pool's Reward array is returned in place of the one-element
        // array.
        if (Singleton<GData>.Inst.GetItemType(storeData.ItemID).Kind
            == (byte)eItemKind.TreasureBox_194)
        {
            sItemType itemData = Singleton<GData>.Inst.GetItemType(storeData.ItemID);
            prizeReward = Singleton<GData>.Inst.GetPrize(itemData.BaseValueAy[0].UpBound).Reward;
        }
        else
        {
            prizeReward[0].ItemID = storeData.ItemID;
            prizeReward[0].Num = storeData.Num;
        }

        return prizeReward;
    }


#endregion

#region 成長 Level
    /// <summary>
    /// 成長資料運算Level
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="growLv"></param>
    /// <param name="colorLv"></param>
    /// <param name="rankLv"></param>
    /// <returns></returns>
    public static int GetGrowUpLevel(float baseValue, byte growLv, byte colorLv, byte rankLv)
    {
        // colorLv is 1-based; the prefix decrement turns it into the index into GrowDataAy.
        // Coefficient is expressed in thousandths.
        float upLevel = Singleton<GData>.Inst.GetGrowItem(growLv).GrowDataAy[--colorLv].Coefficient * 0.001f;

        // Result is floor(baseValue * (1 + coefficient + star bonus)), with the star bonus read
        // from RISING_STAR_AY at rankLv. A base of 1000, coefficient 500 and a bonus of 0 give
        // 1500.
        int result = Mathf.FloorToInt(((float)(baseValue * (1f + (upLevel + GConst.RISING_STAR_AY[(int)rankLv]) * 1f))));

        return result;
    }
#endregion

#region 場景Move
    /// <summary>
    /// 場景可以移動的Function
    /// </summary>
    /// <param name="?"></param>
    /// <returns></returns>
    static public bool CanSceneMove()
    {
        //戰鬥中跳開
        if (MonoSingleton<BattleSys>.Inst.IsInBattle)
        {
            // Each condition in this method blocks movement on its own, checked in order; true is
            // returned only when none of them applies.
            return false;
        }
        //劇情中跳開
        if (Singleton<TSM_EventManager>.Inst.InEvent)
        {
            return false;
        }

        //如果在等待中
        if (Singleton<GPlayerData>.Inst.isSendServerTeleport)
        {
            return false;
        }
        //如果作戰中
        if (MonoSingleton<BattleSys>.Inst.isSendSimpleBattle)
        {
            return false;
        }
        //如果正在吃怪
        if (!MonoSingleton<PlayerManager>.Inst.Self.isAttachToRole)
        {
            return false;
        }
        //如果吃怪後模型還沒載完
        if (!MonoSingleton<PlayerManager>.Inst.Self.isUpdateModelEnd())
        {
            return false;
        }
        //如果正在航拍中
        if (MonoSingleton<SceneSys>.Inst.CameraControl.ViewChanging)
        {
            return false;
        }

        //如果是跟隨組隊隊員
        if (Singleton<TeamMemberSys>.Inst.isBeTrain && !Singleton<TeamMemberSys>.Inst.isLeader)
        {
            // A team member who follows (isBeTrain) without being the leader cannot move; the
            // leader can.
            return false;
        }

        return true;
    }

#endregion

#region 顏色
    public static string GetColorChannelName(byte chan)
    {
        // The byte is cast straight to EMessageType; a value that matches none of the seven
        // channels returns an empty string.
        EMessageType colorChan = (EMessageType)chan;


        string res = string.Empty;
        if (colorChan == EMessageType.World)
        {
            res = GText.Get(22002);
        }
        else if (colorChan == EMessageType.Area)
        {
            res = GText.Get(22003);
        }
        else if (colorChan == EMessageType.Legion)
        {
            res = GText.Get(22004);
        }
        else if (colorChan == EMessageType.Private)
        {
            res = GText.Get(22005);
        }
        else if (colorChan == EMessageType.Team)
        {
            res = GText.Get(22006);
        }
        else if (colorChan == EMessageType.System)
        {
            res = GText.Get(22007);
        }
        else if (colorChan == EMessageType.ALL)
        {
            res = GText.Get(22001);
        }
        else
        {
            res = string.Empty;
        }

        return res;
    }

    public static string GetChannelName(byte chan)
    {
        // Channel 0 is treated as 100 before the cast. This variant resolves a different set of
        // text IDs from GetColorChannelName.
        if (chan == 0)
        {
            chan = 100;
        }

        EMessageType colorChan = (EMessageType)chan;


        string res = string.Empty;
        if (colorChan == EMessageType.World)
        {
            res = GText.Get(220235);
        }
        else if (colorChan == EMessageType.Area)
        {
            res = GText.Get(220236);
        }
        else if (colorChan == EMessageType.Legion)
        {
            res = GText.Get(220237);
        }
        else if (colorChan == EMessageType.Private)
        {
            res = GText.Get(220239);
        }
        else if (colorChan == EMessageType.Team)
        {
            res = GText.Get(220238);
        }
        else if (colorChan == EMessageType.System)
        {
            res = GText.Get(220240);
        }
        else if (colorChan == EMessageType.ALL)
        {
            res = GText.Get(220234);
        }
        else
        {
            res = string.Empty;
        }

        return res;
    }

    /// <summary>
    /// 回傳陣營顏色
    /// </summary>
    /// <param name="campKind"></param>
    /// <returns></returns>
    public static string GetColorCampKindName(byte campKind, string name, bool havaPic = true)
    {
        string res = string.Empty;
        // Camp 0 uses one format. Camps 1 and 2 each use havaPic to choose between a format with a
        // picture and one without; other camps return an empty string.
        if (campKind == 0)
        {
            res = string.Format(GText.Get(21303), name);
        }
        else if (campKind == 1)
        {
            res = havaPic ? string.Format(GText.Get(21288), name) :
                            string.Format(GText.Get(21630), name);
        }
        else if (campKind == 2)
        {
            res = havaPic ? string.Format(GText.Get(21289), name) :
                            string.Format(GText.Get(21631), name);
        }
        else
        {
            res = string.Empty;
        }
        return res;
    }
#endregion

#region NPCHUD

    /// <summary>
    /// 取得NPCHUD圖
    /// </summary>
    /// <param name="npcMode"></param>
    /// <returns></returns>
    public static string GetNpcModeHUDSpriteName(ENpcMode npcMode)
    {
        // Most modes map to a fixed sprite name. Dungeon and Collection NPCs read live system
        // state, so their icon changes with dungeon availability or the collection reset state.
        // Modes without a sprite return an empty string.
        switch (npcMode)
        {

            case ENpcMode.Normal_Npc:
                return string.Empty;
            case ENpcMode.Mission_Npc:
                return string.Empty;
            case ENpcMode.Merchant_Npc:
                return "bk124"; //經商NPC
            case ENpcMode.Activity_Npc:
                return "bk117"; //活動NPC
            case ENpcMode.Trade_Npc:
                return "bk121"; //商會
            case ENpcMode.BlackSmith_Npc:
                return "bk123"; //冶煉養成
            case ENpcMode.Training_Npc:
                return "bk122"; //訓練養成
            case ENpcMode.Govern_Npc:
                return "bk143"; //上報國家
            case ENpcMode.ArmyGroup_Npc:
                return "bk145"; //營地訓練
            case ENpcMode.Sworn_Npc:
                return "bk219"; //結拜試道
            case ENpcMode.Practice_Npc:
                return string.Empty; //
            case ENpcMode.AreaBoss_Npc:
                return "bk221"; 
            case ENpcMode.WorldBoss_Npc:
                return "bk142"; 
            case ENpcMode.Statue_Npc:
                return "bk220"; //三英雄驗證
            case ENpcMode.ArmyStatue_Npc:
                return "bk144"; //軍團驗證
            case ENpcMode.FollowBoss_Npc:
                return string.Empty; 
            case ENpcMode.Dungeon_Npc:
                // Either dungeon kind being available is enough for the first icon.
                if (MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Normal)
                 || MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Warrior))
                    return "bk130";
                else
                    //查無可進入副本時
                    return "bk117"; 
            case ENpcMode.Collection_Npc:
                if (!Singleton<CollectionSys>.Inst.CheckResetFullByHUD())
                    return "bk130";
                else
                    return "bk117";
            case ENpcMode.PhantomBoss_Npc:
                return "bk221";
        }
        return string.Empty;
    }

    /// <summary>
    /// 取得NPC顏色
    /// </summary>
    /// <param name="npcMode"></param>
    /// <returns></returns>
    public static Color GetNpcModeNameColor(ENpcMode npcMode)
    {
        // Combat-style modes get the red name color; unlisted modes use the same default as
        // Normal_Npc.
        switch (npcMode)
        {

            case ENpcMode.Normal_Npc:
                return GColor.Game_Color_1;
            case ENpcMode.Mission_Npc:
                return GColor.NpcGreen;
            case ENpcMode.Merchant_Npc:
                return GColor.NpcBlue;
            case ENpcMode.Activity_Npc:
                return GColor.NpcGreen;
            case ENpcMode.Trade_Npc:
                return GColor.NpcBlue;
            case ENpcMode.BlackSmith_Npc:
                return GColor.NpcBlue;
            case ENpcMode.Training_Npc:
                return GColor.NpcBlue;
            case ENpcMode.Govern_Npc:
                return GColor.NpcBlue;
            case ENpcMode.ArmyGroup_Npc:
                return GColor.NpcBlue;
            case ENpcMode.Sworn_Npc:
                return GColor.NpcBlue;
            case ENpcMode.Reborn_Npc:
                return GColor.NpcBlue;

            case ENpcMode.Practice_Npc:
                return GColor.NpcRed;
            case ENpcMode.AreaBoss_Npc:
                return GColor.NpcRed;
            case ENpcMode.WorldBoss_Npc:
                return GColor.NpcRed;

            case ENpcMode.Statue_Npc:
                return GColor.NpcBlue;
            case ENpcMode.ArmyStatue_Npc:
                return GColor.NpcBlue;
            case ENpcMode.FollowBoss_Npc:
                return GColor.NpcRed;

            case ENpcMode.Dungeon_Npc:
                return GColor.NpcGreen;
            case ENpcMode.Collection_Npc:
                return GColor.NpcGreen;
            case ENpcMode.PhantomBoss_Npc:
                return GColor.NpcRed;
        }
        return GColor.Game_Color_1;
    }

    /// <summary>
    /// 取得NPCHUD地圖圖
    /// </summary>
    /// <param name="npcMode"></param>
    /// <returns></returns>
    public static string GetNpcModeMapSpriteName(ENpcMode npcMode)
    {
        // Map-marker twin of the HUD sprite lookup, with its own sprite names and the same live
        // checks for Dungeon and Collection.
        switch (npcMode)
        {
            case ENpcMode.Normal_Npc:
                return string.Empty;
            case ENpcMode.Mission_Npc:
                return string.Empty; //
            case ENpcMode.Merchant_Npc:
                return "bk264"; //經商NPC
            case ENpcMode.Activity_Npc:
                return "bk265"; //活動NPC
            case ENpcMode.Trade_Npc:
                return "bk266"; //商會
            case ENpcMode.BlackSmith_Npc:
                return "bk267"; //冶煉養成
            case ENpcMode.Training_Npc:
                return "bk268"; //訓練養成
            case ENpcMode.Govern_Npc:
                return "bk269"; //上報國家
            case ENpcMode.ArmyGroup_Npc:
                return "bk270"; //營地訓練
            case ENpcMode.Sworn_Npc:
                return "bk271"; //結拜試道
            case ENpcMode.Practice_Npc:
                return "bk140";
            case ENpcMode.AreaBoss_Npc:
                return "bk273"; 
            case ENpcMode.WorldBoss_Npc:
                return "bk274"; 
            case ENpcMode.Statue_Npc:
                return "bk275"; //三英雄驗證 
            case ENpcMode.ArmyStatue_Npc:
                return "bk276"; //軍團驗證
            case ENpcMode.FollowBoss_Npc:
                return "bk140"; 
            case ENpcMode.Dungeon_Npc:
                if (MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Normal)
                 || MonoSingleton<DungeonSys>.Inst.CheckDungeonCanHit(EDungeonKind.Warrior))
                    return "bk263";
                else 
                    //查無可進入副本時
                    return "bk265";
            case ENpcMode.PhantomBoss_Npc:
                return "bk273";
            case ENpcMode.Collection_Npc:
                if (!Singleton<CollectionSys>.Inst.CheckResetFullByHUD())
                    return "bk263";
                else
                    return "bk265";
        }
        return string.Empty;
    }

    /// <summary>
    /// 取得NPC地圖物件顏色
    /// </summary>
    /// <param name="npcMode"></param>
    /// <returns></returns>
    public static Color GetNpcModeMapSpriteColor(ENpcMode npcMode)
    {
        // Only Practice_Npc and FollowBoss_Npc get a different color; every other mode, listed or
        // not, gets Game_Color_0.
        switch (npcMode)
        {
            case ENpcMode.Mission_Npc:
                return GColor.Game_Color_0; //
            case ENpcMode.Merchant_Npc:
                return GColor.Game_Color_0; //經商NPC
            case ENpcMode.Activity_Npc:
                return GColor.Game_Color_0; //活動NPC
            case ENpcMode.Trade_Npc:
                return GColor.Game_Color_0; //商會
            case ENpcMode.BlackSmith_Npc:
                return GColor.Game_Color_0; //冶煉養成
            case ENpcMode.Training_Npc:
                return GColor.Game_Color_0; //訓練養成
            case ENpcMode.Govern_Npc:
                return GColor.Game_Color_0; //上報國家
            case ENpcMode.ArmyGroup_Npc:
                return GColor.Game_Color_0; //營地訓練
            case ENpcMode.Sworn_Npc:
                return GColor.Game_Color_0; //結拜試道
            case ENpcMode.Practice_Npc:
                return GColor.Game_Color_31; //
            case ENpcMode.AreaBoss_Npc:
                return GColor.Game_Color_0; // 
            case ENpcMode.WorldBoss_Npc:
                return GColor.Game_Color_0; // 
            case ENpcMode.Statue_Npc:
                return GColor.Game_Color_0; //三英雄驗證 
            case ENpcMode.ArmyStatue_Npc:
                return GColor.Game_Color_0; //軍團驗證
            case ENpcMode.FollowBoss_Npc:
                return GColor.Game_Color_31; // 
            case ENpcMode.Dungeon_Npc:
                return GColor.Game_Color_0; //
            case ENpcMode.Collection_Npc:
                return GColor.Game_Color_0;
            case ENpcMode.PhantomBoss_Npc:
                return GColor.Game_Color_0; //
        }
        return GColor.Game_Color_0;
    } 

    /// <summary>
    /// 取得任務標誌圖
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static string GetDirectionMapSpriteName(EMissionHUD direction)
    {
        // Talking uses the unknown icon name, and unlisted states return an empty string.
        switch (direction)
        {
            case EMissionHUD.GettingQuest:
                return "bk262"; // 接取任務
            case EMissionHUD.DoingQuest:
                return "bk263"; // 未完成
            case EMissionHUD.DoneQuest:
                return "bk261"; // 已完成
            case EMissionHUD.Talking:
                return GConst.UNKNOWN_ICON_STR;   // 觸發劇情
        }
        return string.Empty;
    }

    /// <summary>
    /// 取得任務標誌圖
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static string GetDirectionHUDSpriteName(EMissionHUD direction)
    {
        // HUD twin of the map marker lookup; DoneQuest and Talking both use the unknown icon name
        // here.
        switch (direction)
        {
            case EMissionHUD.GettingQuest:
                return "bk119"; // 接取任務
            case EMissionHUD.DoingQuest:
                return "bk130"; // 未完成
            case EMissionHUD.DoneQuest:
                return GConst.UNKNOWN_ICON_STR; // 已完成
            case EMissionHUD.Talking:
                return GConst.UNKNOWN_ICON_STR;   // 觸發劇情
        }
        return string.Empty;
    }

    /// <summary>
    /// 取得任務標誌顏色
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static Color GetDirectionMapSpriteColor(EMissionHUD direction)
    {
        // Only the zero value and Empty get Game_Color_72; every other state uses Game_Color_0.
        if (direction == 0 || direction == EMissionHUD.Empty)
        {
            return GColor.Game_Color_72; // 接取任務
        }
        return GColor.Game_Color_0;
    }

    #endregion

#region Item
    public static void ItemHint(ushort itemID)
    {
        sItemType itemData;
        // The item is looked up first; an unknown ID only logs an error.
        UInt32 itemTNum = 0;

        if (!Singleton<GData>.Inst.TryGetItemType(itemID, out itemData))
        {
            D.error("ItemHint Error");
            return;
        }

        // Treasure boxes skip the normal hint and open the reward box for the prize pool named in
        // BaseValueAy[0].UpBound. A missing first entry, pool 0 or a null reward list stops early.
        // Boxes whose name text is 0 use text 28042 as the title.
        if (itemData.Kind == (int)ItemSys.eItemKind.TreasureBox_194)
        {
            sBaseValue baseValueData = new sBaseValue();

            if (GUtil.CheckIndex(itemData.BaseValueAy, 0, ref baseValueData))
            {
                if (baseValueData.UpBound == 0)  // 當獎池為0但道具是寶箱會出現Index Error
                {
                    D.error("ItemHint GetPrize Error ItmeID : " + itemID);
                    return;
                }
                if (Singleton<GData>.Inst.GetPrize(baseValueData.UpBound).Reward == null)
                {
                    D.error("ItemHint Prize Reward Null Pirze Idx : " + baseValueData.UpBound);
                    return;
                }

                List<sPrizeReward> Reward = new List<sPrizeReward>(Singleton<GData>.Inst.GetPrize(baseValueData.UpBound).Reward);
                itemTNum = itemData.Name == 0 ? 28042 : itemData.Name; //對獎勵道具進行名字與個數的綁定

                Singleton<RewardBoxSys>.Inst.SetRewards(Reward);
                Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(itemTNum), GText.Get(itemData.SimpleExlpainNo), string.Empty, null, null);
            }
            return;
        }

        ItemInfo cilckItemInfo;
        //持有數量
        if (itemData.Kind < GConst.MAX_ITEM_VALUE_KIND)
        {
            // Kinds below MAX_ITEM_VALUE_KIND are read as player currency totals through
            // GetItemValue; all other kinds are counted in the bag.
            itemTNum = GetItemValue(itemData.Kind);
        }
        else
        {
            itemTNum = GetBagItemTotalNum(itemID);
        }


        if (!TryGetItemInfo(itemID, itemTNum, out cilckItemInfo))
        {
            D.error("ItemHint Error");
            return;
        }

        // The hint info must be set before OpenBagUI; fragments open the fragment layout,
        // everything else the normal one.
        Singleton<ItemHintSys>.Inst.SetHintItemInfo(cilckItemInfo);

        //碎片需求轉換
        if (itemData.Kind == (byte)ItemSys.eItemKind.Fragment_116)
        {
            Singleton<ItemHintSys>.Inst.OpenBagUI(ItemHintSys.eItemHintKind.Fragment);
        }
        else
        {
            Singleton<ItemHintSys>.Inst.OpenBagUI(ItemHintSys.eItemHintKind.Normal);
        }
    }

    /// <summary>
    /// 依照資料塞值
    /// </summary>
    /// <param name="saveItem"></param>
    /// <param name="readIdx">位置代號</param>
    public static void ItemHint(sSaveItem saveItem)
    {
        // Save-slot variant: builds the info from the saved item with slot index 0, then picks the
        // layout by kind like the ID variant.
        ItemInfo cilckItemInfo;
        if (!TryGetItemInfo(saveItem, out cilckItemInfo))
        {
            D.error("ItemHint Error");
            return;
        }

        Singleton<ItemHintSys>.Inst.SetHintItemInfo(cilckItemInfo);
        //碎片需求轉換
        if (cilckItemInfo.Kind == (byte)eItemKind.Fragment_116)
        {
            Singleton<ItemHintSys>.Inst.OpenBagUI(ItemHintSys.eItemHintKind.Fragment);
        }
        else
        {
            Singleton<ItemHintSys>.Inst.OpenBagUI(ItemHintSys.eItemHintKind.Normal);
        }
    }

    public static void ItemHint(ItemInfo itemInfo)
    {
        // Uses the caller's ItemInfo as given and always opens the normal layout, even for
        // fragments.
        Singleton<ItemHintSys>.Inst.SetHintItemInfo(itemInfo);
        Singleton<ItemHintSys>.Inst.OpenBagUI(ItemHintSys.eItemHintKind.Normal);
    }


    /// <summary>
    ///出現BOSS怪廣播 
    /// </summary>
    /// <returns></returns>
    public static bool BroadcastBossAppear()
    {
        // Scenes of kind ActivityAndShowBoosMsg always allow the broadcast. Elsewhere it needs no
        // running event, tween show or battle, a non-zero scene ID, and a scene that is not a
        // dungeon, activity or event.
        sSceneType CurScene = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID);
        if (CurScene.Kind == ESceneKind.ActivityAndShowBoosMsg)
        {
            return true;
        }
        return !Singleton<TSM_EventManager>.Inst.InEvent
            && !Singleton<TSM_EventManager>.Inst.InTweenShow
            && !MonoSingleton<BattleSys>.Inst.IsInBattle
            && CurScene.ID != 0
            && CurScene.Kind != ESceneKind.Dungeon
            && CurScene.Kind != ESceneKind.Activity
            && CurScene.Kind != ESceneKind.Event;
    }

    /// <summary>
    /// 獎勵獲得訊息中秀
    /// </summary>
    /// <param name="prizeAy"></param>
    /// <param name="ConditionCheck"></param>
    public static void GetPrizeShowOneMessage(sPrizeReward[] prizeAy, bool ConditionCheck)
    {
        string message = string.Empty;
        string ItmeName = string.Empty;
        uint num = 0;

        // Builds a single system message: a header, then one formatted entry per reward, each
        // preceded by a space.
        message += GText.Get(20109);

        for (int i = 0; i < prizeAy.Length; i++)
        {
            // Empty slots and IDs 29, 30 and 50 are left out of the message.
            if (prizeAy[i].ItemID == 0
                || prizeAy[i].ItemID == (byte)eItemValueKind.TitleChest_29
                || prizeAy[i].ItemID == (byte)eItemValueKind.AttackBuffChest_30
                || prizeAy[i].ItemID == (byte)eItemValueKind.JailWarrior_50)
            {
                continue;
            }

            // Warrior cards carry the warrior ID in Num, so they show that warrior's name in its
            // rarity color with a count of 1. Other rewards use the item's color level and Num.
            if (prizeAy[i].ItemID == (byte)eItemValueKind.WarriorCard_15)
            {
                ItmeName = GColor.FormatStringColor(GetWarColorLv(Singleton<GData>.Inst.GetWarriorData((ushort)prizeAy[i].Num).Rarity), GetWarName((ushort)prizeAy[i].Num));
                num = 1;
            }
            else
            {
                ItmeName = GColor.FormatStringColor(GColor.GetColorLv(GetItemColor(prizeAy[i].ItemID)), GetItemName(prizeAy[i].ItemID));
                num = prizeAy[i].Num;
            }

            message += " " + string.Format(GText.Get(21249), ItmeName, num);
        }
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, message);
    }

    /// <summary>
    /// 獎勵獲得訊息中秀
    /// </summary>
    /// <param name="prizeAy"></param>
    /// <param name="ConditionCheck"></param>
    public static void GetPrizeShowMessage(sPrizeReward[] prizeAy, bool ConditionCheck)
    {
        Vector3 Pos = Vector3.zero;

        // Queues a header step and one step per reward at the origin, then plays them all together
        // through Show.
        Singleton<ShowSys>.Inst.AddEquipStep(GText.Get(20109), GColor.Game_Color_1, Pos);

        string ItmeName = string.Empty;
        uint num = 0;

        ushort TitleChestID = 0;
        List<ushort> TitleList = new List<ushort>();
        for (int i = 0; i < prizeAy.Length; i++)
        {
            // Unlike in GetPrizeShowOneMessage, ID 29 is not skipped here; it is handled below as
            // a title chest.
            if (prizeAy[i].ItemID == 0
                || prizeAy[i].ItemID == (byte)eItemValueKind.AttackBuffChest_30
                || prizeAy[i].ItemID == (byte)eItemValueKind.JailWarrior_50)
            {
                continue;
            }

            if (prizeAy[i].ItemID == (byte)eItemValueKind.TitleChest_29)
            {
                // CheckTitleChest writes the chest's item ID through the ref. TitleList makes each
                // chest appear once even if several rewards point to it, and the title line
                // carries no count.
                if (Singleton<BagSys>.Inst.CheckTitleChest(prizeAy[i].Num, ref TitleChestID))
                {
                    if (!TitleList.Contains(TitleChestID))
                    {
                        TitleList.Add(TitleChestID);
                        ItmeName = GColor.FormatStringColor(GColor.GetColorLv(GetItemColor(TitleChestID)), GetTitleChestName(TitleChestID));
                        Singleton<ShowSys>.Inst.AddEquipStep(string.Format(GText.Get(38314), ItmeName), GColor.Game_Color_1, Pos);
                    }
                }
            }
            else
            {
                if (prizeAy[i].ItemID == (byte)eItemValueKind.WarriorCard_15)
                {
                    ItmeName = GColor.FormatStringColor(GetWarColorLv(Singleton<GData>.Inst.GetWarriorData((ushort)prizeAy[i].Num).Rarity), GetWarName((ushort)prizeAy[i].Num));
                    num = 1;
                }
                else
                {
                    ItmeName = GColor.FormatStringColor(GColor.GetColorLv(GetItemColor(prizeAy[i].ItemID)), GetItemName(prizeAy[i].ItemID));
                    num = prizeAy[i].Num;
                }
                Singleton<ShowSys>.Inst.AddEquipStep(string.Format(GText.Get(21249), ItmeName, num), GColor.Game_Color_1, Pos);
            }
        }
        Singleton<ShowSys>.Inst.Show();

        // When requested, an achievement check of type RoleSaveCheck with value 1 runs after the
        // display.
        if (ConditionCheck)
        {
            Singleton<ArchSys>.Inst.ConditionCheck(ArchSys.EArchType.RoleSaveCheck, 1);
        }
    }


    /// <summary>
    /// 檢查Vip是否可以開啟活動
    /// </summary>
    /// <param name="actkind"></param>
    /// <returns></returns>
    public static bool CheckActiveLimit(sActData data, bool showmsg = true)
    {
        sActData ActData = data;

        // Returns true when ActID is 0 or when the player's level or VIP level is below the
        // activity's limit, and false otherwise. Level is checked before VIP, only the first
        // shortfall shows a message, and both messages use format text 20376.
        if (ActData.ActID == 0)
        {
            return true;
        }
        //等級不夠
        if (Singleton<GPlayerData>.Inst.Lv < ActData.LvLimit)
        {
            if (showmsg)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, string.Format(GText.Get(20376), ActData.LvLimit));
            }
            return true;
        }
        if (Singleton<GPlayerData>.Inst.VipLv < ActData.VIPLimit)
        {
            if (showmsg)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, string.Format(GText.Get(20376), ActData.VIPLimit));
            }
            return true;
        }
        return false;
    }

    public static uint GetRankIdx(int rank)
    {
        // Ranks 1 to 5 map to consecutive text IDs; anything else returns 0.
        switch (rank)
        {
            case 1:
                return 21440u;
            case 2:
                return 21441u;
            case 3:
                return 21442u;
            case 4:
                return 21443u;
            case 5:
                return 21444u;

            default:
                return 0u;
        }
    }

    /// <summary>
    /// 檢查玩家是否有多少道具
    /// </summary>
    /// <param name="Kind"></param>
    /// <param name="needValue"></param>
    /// <returns></returns>
    public static bool CheckItemValueEnough(byte Kind, uint needValue)
    {
        // Only kinds that GetItemValue maps to a counter can pass; kinds it leaves at 0 pass only
        // when needValue is 0.
        uint nowValue = 0;
        bool result = false;

        nowValue = GetItemValue(Kind);
        result = nowValue >= needValue;
        return result;
    }

    public static void ConsumeGoldMoney(uint needValue, OnClickEvent3 action = null, bool useGoldMoney_1 = true)
    {
        // With useGoldMoney_1 false, only GoldMoney is compared, and a shortfall shows the
        // GoldMoney_2 hint.
        if (!useGoldMoney_1)
        {
            if (Singleton<GPlayerData>.Inst.GoldMoney >= needValue)
            {
                if (action != null) action(null, 0);
            }
            else
            {
                NotEnoughHint(eItemValueKind.GoldMoney_2);
            }
        }
        else
        {
            // Otherwise the GoldMoney_1 balance, which GetItemValue reads from FakeMoney, is tried
            // first. If it falls short, NotEnoughHint may run the fallback below, which proceeds
            // when FakeAndGoldMoney covers needValue and otherwise shows the GoldMoney_2 hint.
            if (CheckItemValueEnough((byte)eItemValueKind.GoldMoney_1, needValue))
            {
                // The action receives (null, 0); nothing in this method deducts the cost.
                if (action != null) action(null, 0);
            }
            else
            {
                NotEnoughHint(eItemValueKind.GoldMoney_1, delegate
                {
                    if (Singleton<GPlayerData>.Inst.FakeAndGoldMoney >= needValue)
                    {
                        if (action != null) action(null, 0);
                    }
                    else
                    {
                        NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_2);
                    }
                });
            }
        }
    }

    /// <summary>
    /// 不足的道具提示 可以自行更改和提示儲值 送XXX
    /// </summary>
    /// <param name="itemValueKind"></param>
    public static void NotEnoughHint(eItemValueKind itemValueKind, OnClickEvent3 action = null, OnClickEvent3 closeAction = null)
    {
        switch (itemValueKind)
        {
            case eItemValueKind.GoldMoney_1:
                // Without a fallback action, a GoldMoney_1 shortfall shows the purchase prompt.
                if (action == null)
                {
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(28002), null, 0, GotoPurchase, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                }
                else
                {
                    // With a fallback action, the action runs at once if the player's UseFakeMoney
                    // setting is already on. Otherwise it is parked in the static UseFakeMoney
                    // field, and a prompt is shown whose confirm callback is SettingUseFakeMoney.
                    // A second prompt before the first is answered replaces the parked action.
                    if (Singleton<SettingSys>.Inst.UseFakeMoney)
                    {
                        action(null, 0);
                    }
                    else
                    {
                        UseFakeMoney = action;
                        Singleton<GMessage>.Inst.ShowPromptMessageBox(GText.Get(28098), GText.Get(38275), GText.Get(21322), null, string.Empty, string.Empty,
                            closeAction, 0, null, 0, string.Empty, SettingUseFakeMoney, 0, GText.Get(20001));
                    }
                }
                break;
            case eItemValueKind.GoldMoney_2:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(28002), null, 0, GotoPurchase, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.Money_3:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(36141), GText.Get(36142), null, 0, GotoMidasTouch, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.Bouns_4:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(28083), null, 0, null, 0, string.Empty, TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.ActivityCoin_5:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(36143), null, 0, GotoActivityCoin, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.LimitedGoldMoney_7:
                // LimitedGoldMoney_7 shows the same purchase prompt as gold money, but with button
                // text 20001.
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(28002), null, 0, GotoPurchase, 0, GText.Get(20001), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.SkillBook_26:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21533), GText.Get(21534), null, 0, GotoVipStore, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.Honor_27:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(36144), null, 0, null, 0, string.Empty, TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.PKCoin_28:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(36145), null, 0, null, 0, string.Empty, TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.GrowValue_42:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(21152), null, 0, GotoMelting, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.Salaries_43:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(210529), null, 0, GotoLegion, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                break;
            case eItemValueKind.SoulStone_49:
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(36146), null, 0, null, 0, string.Empty, TextAnchor.MiddleCenter);
                break;
            default:
                // Unlisted kinds are looked up as an item ID equal to the enum value, and that
                // item's name goes into a generic not-enough message.
                uint NameNo = Singleton<GData>.Inst.GetItemType(Convert.ToUInt16(itemValueKind)).Name;
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, string.Format(GText.Get(20878), GText.Get(NameNo)));
                break;
        }
    }

    static void SettingUseFakeMoney(GameObject obj, int Num)
    {
        // A positive Num flips the UseFakeMoney setting. In every case, the parked action then
        // runs once and is cleared, so it cannot fire twice.
        if (Num > 0)
        {
            Singleton<SettingSys>.Inst.UseFakeMoney = !Singleton<SettingSys>.Inst.UseFakeMoney;
        }

        UseFakeMoney(null, 0);
        UseFakeMoney = null;
    }

    /// <summary>
    /// Button callbacks for the prompts above; each ignores its arguments and opens one screen.
    /// </summary>
    static void GotoMidasTouch(GameObject obj, int Num)
    {
        Singleton<MidasTouchSys>.Inst.OpenUI();
    }

    static void GotoPurchase(GameObject obj, int Num)
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    static void GotoActivityCoin(GameObject obj, int Num)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(109);
    }

    static void GotoMelting(GameObject obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Equip);
    }

    static void GotoVipStore(GameObject obj, int Num)
    {
        Singleton<StoreSys>.Inst.OpenStoreAssignUI<StoreSys.eGoldIngotStore, StoreSys.eGoldIngotNum>(StoreSys.eStoreUI.GoldIngot, StoreSys.eGoldIngotStore.GoldIngot, StoreSys.eGoldIngotNum.VIPProduct);
    }

    static void GotoLegion(GameObject obj, int Num)
    {
        // Page 138 is opened with the single argument 5.
        MonoSingleton<UGUIManager>.Inst.NextPage(138, new int[] { 5 });
    }
#endregion

#region 青龍者神秘任務
    /// <summary>
    /// 新手引導跳轉 關閉BATTLE
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Num"></param>
    public static void JumpNewHand()
    {
        // The three new-hand calls differ only in the byte pushed before message (1, 78) is sent:
        // 2 here, 1 in CloseNewHand and 0 in NoCloseNewHand.
        TPacket.PushByte((sbyte)2);
        GSocket.SendMsg(1, 78, true);
    }
    public static void CloseNewHand(GameObject obj, int Num)
    {
        TPacket.PushByte((sbyte)1);
        GSocket.SendMsg(1, 78, true);
    }

    public static void NoCloseNewHand(GameObject obj, int Num)
    {
        TPacket.PushByte((sbyte)0); // 代表不關
        GSocket.SendMsg(1, 78, true);
    }
#endregion

#region 物品
    #region 取得ItemInfo

    /// <summary>
    /// 依照資料塞值
    /// </summary>
    /// <param name="itemID">道具ID</param>
    /// <param name="infoData">需要填入的item</param>
    public static bool TryGetItemInfo(ushort itemID, out ItemInfo infoData)
    {
        // infoData is null whenever the result is false; the item must exist in the item table.
        bool result = false;
        infoData = null;
        if (!Singleton<GData>.Inst.CheckItemType(itemID))
        {
            return result;
        }
        infoData = new ItemInfo(itemID);

        result = true;
        return result;
    }

    /// <summary>
    /// 依照資料塞值
    /// </summary>
    /// <param name="itemID">道具ID</param>
    /// <param name="Num">道具數量</param>
    /// <param name="infoData">需要填入的item</param>
    public static bool TryGetItemInfo(ushort itemID, uint Num, out ItemInfo infoData)
    {
        bool result = false;
        infoData = null;
        if (!Singleton<GData>.Inst.CheckItemType(itemID))
        {
            return result;
        }
        // Same as the overload above, but the count is passed on to ItemInfo.
        infoData = new ItemInfo(itemID, Num);

        result = true;
        return result;
    }
    /// <summary>
    /// 依照資料塞值
    /// </summary>
    /// <param name="saveItem"></param>
    /// <param name="readIdx">位置代號</param>
    public static bool TryGetItemInfo(sSaveItem saveItem, ushort realIdx, out ItemInfo infoData)
    {
        bool result = false;
        infoData = null;
        // Save items with ID 0 are rejected before the table check; realIdx is passed to ItemInfo.
        if (saveItem.ID == 0)
        {
            return result;
        }
        if (!Singleton<GData>.Inst.CheckItemType(saveItem.ID))
        {
            return result;
        }
        infoData = new ItemInfo(saveItem, realIdx);
        result = true;
        return result;
    }

    /// <summary>
    /// 依照資料塞值
    /// </summary>
    /// <param name="saveItem"></param>
    /// <param name="readIdx">位置代號</param>
    public static bool TryGetItemInfo(sSaveItem saveItem, out ItemInfo infoData)
    {
        bool result = false;
        infoData = null;
        if (saveItem.ID == 0)
        {
            return result;
        }
        if (!Singleton<GData>.Inst.CheckItemType(saveItem.ID))
        {
            return result;
        }
        // Same as the overload above, with realIdx 0.
        infoData = new ItemInfo(saveItem, 0);
        result = true;
        return result;
    }

    #endregion

    #region ItemXML資料運算 (不包含貨幣)

    /// <summary>
    /// 取得此道具的Icon
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public static Sprite GetItemIcon(ushort ItemID)
    {
        Sprite spr = null;
        // ID 0 returns null, without the unknown-icon fallback.
        if (ItemID == 0)
        {
            return spr;
        }

        sItemType itemData = Singleton<GData>.Inst.GetItemType(ItemID);

        // Warrior cards with a warrior ID, and fragments whose first base value has Kind 1, show
        // that warrior's head. Formation books show the formation icon, and other items format
        // PicNo into ITEM_ICON_STR. Any missing sprite becomes the unknown icon.
        if (itemData.Kind == GUtil.ToByte(eItemKind.WarriorCard_154) && itemData.BaseValueAy[0].UpBound != 0)
        {
            spr = GetWarriorIcon(itemData.BaseValueAy[0].UpBound);
        }
        else if (itemData.Kind == GUtil.ToByte(eItemKind.Fragment_116) && itemData.BaseValueAy[0].Kind == 1)
        {
            spr = GetWarriorIcon(itemData.BaseValueAy[0].UpBound);
        }
        else if (itemData.Kind == GUtil.ToByte(eItemKind.FormationBook_151))
        {
            spr = GetFormationIcon(Singleton<GData>.Inst.GetFormationData(GUtil.ToByte(itemData.SetOfEquip)).IconNo);
        }
        else
        {
            spr = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format(GConst.ITEM_ICON_STR, itemData.PicNo));
        }

        if (spr == null)
        {
            return MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }

        return spr;
    }

    /// <summary>
    /// 取得此道具的名字
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public static string GetItemName(ushort ItemID)
    {
        // Unknown IDs return the fallback text 31844.
        string name = GText.Get(31844);
        sItemType tType;
        if (!Singleton<GData>.Inst.TryGetItemType(ItemID, out tType))
        {
            return name;
        }
        name = GText.Get(tType.Name);
        return name;
    }

    public static string GetTitleChestName(ushort itmeID)
    {
        // The title text ID is 72000 plus the first base value's DnBound; an unknown item returns
        // an empty string.
        string name = string.Empty;
        sItemType tType;
        tType = new sItemType();
        if (Singleton<GData>.Inst.TryGetItemType(itmeID, out tType))
        {
            name = GText.Get(Convert.ToUInt32(72000 + tType.BaseValueAy[0].DnBound));
        }
        return name;
    }
    /// <summary>
    /// 取得此道具的顏色
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public static byte GetItemColor(ushort ItemID)
    {
        // Unknown items report color level 0.
        byte colorLv = 0;
        sItemType tType;
        if (!Singleton<GData>.Inst.TryGetItemType(ItemID, out tType))
        {
            return colorLv;
        }
        colorLv = tType.ColorLv;
        return colorLv;
    }

    public static bool GetItemEffect(ItemInfo itemInfo, out Color effectColor)
    {
        // Only items of kind 3 and up whose WeaponKind is EquipGroup get a colored effect. Others
        // get the color for level 0, and the method returns false.
        if(itemInfo.Kind >= 3
                && itemInfo.WeaponKind == ItemInfo.eWeaponKind.EquipGroup)
        {
            effectColor = GColor.GetImageEffectColor(itemInfo.ColorLv);
            return true;
        }
        effectColor = GColor.GetImageEffectColor(0);
        return false;
    }
    #endregion


    /// <summary>
    /// 取得清單中ReadIdx道具
    /// </summary>
    /// <param name="dataList"></param>
    /// <param name="readIdx"></param>
    /// <returns></returns>
    public static ItemInfo GetListRealIdxItem(List<ItemInfo> dataList, ushort realIdx)
    {
        if (realIdx < 0 || realIdx > 65535)
        {
            D.error("ItemInfo readIdx Error");
            return GConst.ITEMINFO_EMPTY;
        }
        // Linear search for the first entry with the given RealIdx. Without a match,
        // GConst.ITEMINFO_EMPTY is returned rather than null.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].RealIdx == realIdx)
            {
                return dataList[i];
            }
        }
        return GConst.ITEMINFO_EMPTY;
    }


    /// <summary>
    /// 取得存檔的資料
    /// </summary>
    /// <param name="readIdx"> 會場實際idx </param>
    /// <returns></returns>
    public static ItemInfo GetBagItemInfoData(ushort readIdx)
    {
        // This and the bag wrappers below forward to ItemSys without extra checks.
        return Singleton<ItemSys>.Inst.GetBagItemInfoData(readIdx);
    }

    /// <summary>
    /// 取得背包中該道具的不同stack
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static ItemInfo[] GetBagItemStackAy(ushort itemID)
    {
        return Singleton<ItemSys>.Inst.GetBagItemStackAy(itemID);
    }


    /// <summary>
    /// 取得背包中道具大小類
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static ItemInfo[] GetBagItemKindkAy(byte kind)
    {
        return Singleton<ItemSys>.Inst.GetBagItemKindkAy(kind);
    }

    /// <summary>
    /// 取得背包中道具大小類
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static ItemInfo[] GetBagItemRangeKindAy(byte startKind, byte endKind)
    {
        return Singleton<ItemSys>.Inst.GetBagItemKindkAy(startKind, endKind);
    }

    /// <summary>
    /// 取得該道具按鈕開啟狀態
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="btnFlag"></param>
    /// <returns></returns>
    public static bool GetItemBtnActiveFlag(ushort itemID, BagSys.eBtnFlag btnFlag)
    {
        // The enum value is the bit index into the item type's BitAy.
        return GUtil.GetFlag(Singleton<GData>.Inst.GetItemType(itemID).BitAy, (int)btnFlag);
    }
    #endregion

    /// <summary>
    /// 取得貨幣種類數量
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static uint GetItemValue(eItemValueKind Kind)
    {
        // Converts the enum to its byte value and uses the byte overload.
        return GetItemValue(GUtil.ToByte(Kind));
    }

    /// <summary>
    /// 取得貨幣種類數量
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static uint GetItemValue(byte Kind)
    {
        // Maps each currency kind to one player or system counter. Formula kinds read the same
        // counter as their plain kind, and kinds with an empty case or no case return 0.
        // GoldMoney_1 reads FakeMoney, while GoldMoney_2 reads GoldMoney.
        uint value = 0;
        switch (EnumUtil.ToEnum<ItemSys.eItemValueKind>(Kind))
        {
            case eItemValueKind.GoldMoney_1:
                value = Singleton<GPlayerData>.Inst.FakeMoney;
                break;
            case eItemValueKind.GoldMoney_2:
                value = Singleton<GPlayerData>.Inst.GoldMoney;
                break;
            case eItemValueKind.Money_3:            // 三國志銅錢
            case eItemValueKind.MoneyFormula_11:    // 三國志銅錢(計算公式式)
                value = Singleton<GPlayerData>.Inst.Money;
                break;
            case eItemValueKind.Bouns_4:
                value = Singleton<GPlayerData>.Inst.Bonus;
                break;
            case eItemValueKind.ActivityCoin_5:     // 活動錢幣
                value = Singleton<GPlayerData>.Inst.ActivityCoin;
                break;
            case eItemValueKind.Exp_6:              // 三國志聲望
            case eItemValueKind.EXPFormula_12:      // 三國志聲望(計算公式)
                value = Singleton<GPlayerData>.Inst.Exp;
                break;
            case eItemValueKind.SaveMilitaryMedals_16:              // 三國志戰功點數
            case eItemValueKind.SaveMilitaryMedalsFormula_17:       // 三國志戰功點數(計算式)
                value = Singleton<GPlayerData>.Inst.ExpPoolValue;
                break;
            case eItemValueKind.PersonalLoyalty_18:
                break;
            case eItemValueKind.Intimate_19:
                break;
            case eItemValueKind.Commerce_22:    // VIP等級
                value = Singleton<GPlayerData>.Inst.VipExp;
                break;
            case ItemSys.eItemValueKind.ArmsTechnologyPoint_23:
                value = Singleton<GPlayerData>.Inst.Arms;
                break;
            case eItemValueKind.CampCurrency_25:
                break;
            case eItemValueKind.SkillBook_26:       // 智謀
                value = Singleton<GPlayerData>.Inst.SkillPoint;
                break;
            case eItemValueKind.Honor_27:           //榮譽值
                value = Singleton<GPlayerData>.Inst.HonorCoin;
                break;
            case eItemValueKind.PKCoin_28:          //pk點數
                value = Singleton<GPlayerData>.Inst.PKCoin; //渾沌戰場貨幣
                break;
            case eItemValueKind.BagSapce_38:
                value = Singleton<GPlayerData>.Inst.BagNowNum;  //背包數量
                break;
            case eItemValueKind.FriendSpace_44: //好友欄位
                value = Singleton<GPlayerData>.Inst.FriendsMaxNum;
                break;
            case eItemValueKind.Power_45:   //體力值
                value = Singleton<PowerSys>.Inst.NowPower;
                break;
            case eItemValueKind.Vitality_46:    //活力值
                value = (uint)Singleton<MagicBoxSys>.Inst.MagicBoxValue;
                break;
            case eItemValueKind.RD_47:
                break;
            case eItemValueKind.AdvancedRD_48:
                break;
            case eItemValueKind.SoulStone_49: //靈魂寶石
                value = Singleton<GPlayerData>.Inst.SoulStone;
                break;
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// 取得道具擁有的數量
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static int GetItemValueByID(ushort itemID)
    {
        // Unknown items count as 0. Kinds above 100 are bag items counted by ItemSys; lower kinds
        // are read as currency values.
        ItemInfo itemInfo = null;
        if (!TryGetItemInfo(itemID, out itemInfo))
        {
            return 0;
        }

        if (itemInfo.Kind > 100)
        {
            return GetBagItemTotalNum(itemID);
        }
        else
        {
            return (int)GetItemValue(itemInfo.Kind);
        }
    }
    /// <summary>
    /// 取得目前背包數量
    /// </summary>
    /// <returns></returns>
    public static int GetBagDataCount()
    {
        return Singleton<ItemSys>.Inst.GetBagDataCount();
    }

    /// <summary>
    /// 取得背包剩餘空間
    /// </summary>
    /// <returns></returns>
    public static int GetBagSurplusSpace()
    {
        return Singleton<ItemSys>.Inst.GetBagSurplusSpace();
    }

    /// <summary>
    /// 取得背包道具總數量
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static UInt16 GetBagItemTotalNum(UInt16 itemID)
    {
        return Singleton<ItemSys>.Inst.GetBagItemTotalNum(itemID);
    }

    /// <summary>
    /// 取得背包道具總數量
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static UInt16 GetBagItemTotalNum(Byte Kind)
    {
        return Singleton<ItemSys>.Inst.GetBagItemTotalNum(Kind);
    }

    /// <summary>
    /// 取得閃耀等級物品的數量
    /// </summary>
    /// <param name="growLv"></param>
    /// <returns></returns>
    public static UInt16 GetAssignGrowLvItemCount(byte growLv)
    {
        return Singleton<ItemSys>.Inst.GetAssignGrowLvItemCount(growLv);
    }

    /// <summary>
    /// 取得高於等級的裝備的數量
    /// </summary>
    /// <param name="growLv"></param>
    /// <returns></returns>
    public static UInt16 GetAboveGrowLvItemCount(byte growLv)
    {
        return Singleton<ItemSys>.Inst.GetAboveGrowLvItemCount(growLv);
    }

    /// <summary>
    /// 取得顏色等級物品的數量
    /// </summary>
    /// <param name="growLv"></param>
    /// <returns></returns>
    public static UInt16 GetAssignColorLvItemCount(byte colorLv)
    {
        return Singleton<ItemSys>.Inst.GetAssignColorLvItemCount(colorLv);
    }

    /// <summary>
    /// 取得指定等級的數量
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static UInt16 GetAssignRankItemCount(byte rank)
    {
        return Singleton<ItemSys>.Inst.GetAssignRankItemCount(rank);
    }

    /// <summary>
    /// 取得此背包可繼續增加的道具數量(TNNUM)
    /// </summary>
    /// <returns></returns>
    public static byte GetBagCanAddItemNum(ushort itemID)
    {
        return Singleton<ItemSys>.Inst.GetBagCanAddItemNum(itemID);
    }

    /// <summary>
    /// 查看背包是否滿了
    /// </summary>
    /// <returns></returns>
    public static bool CheckBagIsFull()
    {
        return Singleton<ItemSys>.Inst.CheckBagIsFull();
    }

    /// <summary>
    /// 查看背包是否已滿或滿了之後 已放入的道具是否會大於上限
    /// </summary>
    /// <returns></returns>
    public static bool CheckBagAddOverLimit(UInt16 itemID, int addCount)
    {
        return Singleton<ItemSys>.Inst.CheckBagAddOverLimit(itemID, addCount);
    }

    /// <summary>
    /// 檢查玩家是否有該道具
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static bool CheckBagItem(UInt16 itemID)
    {
        return Singleton<ItemSys>.Inst.CheckBagItem(itemID);
    }

    /// <summary>
    /// 依照按鈕名稱取得Filter類型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="btnName"></param>
    /// <returns></returns>
    public static T GetBtnConverKind<T>(string btnName)
    {
        // Two-step conversion: the button name becomes an index through BtnNameConverIdx, then
        // EnumUtil turns that index into a value of T.
        int Kind = 0;

        Kind = EnumUtil.AutoSelectConverToValue<T>(BtnNameConverIdx(btnName));

        return EnumUtil.ToEnum<T>(Kind);
    }

    public static T GetBtnConverKind<T>(byte btnIdx)
    {
        int Kind = 0;

        // Same conversion, starting from an index instead of a name.
        Kind = EnumUtil.AutoSelectConverToValue<T>(btnIdx);

        return EnumUtil.ToEnum<T>(Kind);
    }

    /// <summary>
    /// 取得對應的IDX
    /// </summary>
    /// <param name="btnName"></param>
    /// <returns></returns>
    public static byte BtnNameConverIdx(string btnName)
    {
        // "B01" to "B08" map to 0..7. Any other name, including null, maps to 0, the same as
        // "B01".
        byte Idx = 0;
        switch (btnName)
        {
            case "B01":
                Idx = 0;
                break;
            case "B02":
                Idx = 1;
                break;
            case "B03":
                Idx = 2;
                break;
            case "B04":
                Idx = 3;
                break;
            case "B05":
                Idx = 4;
                break;
            case "B06":
                Idx = 5;
                break;
            case "B07":
                Idx = 6;
                break;
            case "B08":
                Idx = 7;
                break;
            default:
                Idx = 0;
                break;
        }
        return Idx;
    }

    /// <summary>
    /// 取得對應的名稱
    /// </summary>
    /// <param name="Idx"></param>
    /// <returns></returns>
    public static string IdxConverBtnName(byte Idx)
    {
        // Inverse of BtnNameConverIdx for indexes 0..7: 3 gives "B04", while 9 would give "B010".
        string BtnName = string.Format("B0{0}", Idx + 1);
        return BtnName;
    }

    /// <summary>
    /// 判斷是否可以開啟主UI
    /// </summary>
    /// <returns></returns>
    public static bool CanOpenMainUI()
    {
        // The main UI is blocked while NewHandBattle.isNewHand is set.
        return !NewHandBattle.isNewHand;
    }

    /// <summary>
    /// 取得玩家頭圖
    /// </summary>
    /// <param name="gender"></param>
    /// <param name="job"></param>
    /// <returns></returns>
    public static string GetPlayerHeadIcon(byte gender, EJobKind job)
    {
        // Gender 0 uses the 100xx series and any other value the 101xx series. Four jobs have
        // their own head; the rest share each series' default.
        if (gender == 0)
        {
            switch (job)
            {
                case EJobKind.General:
                    return "H_10002";
                case EJobKind.Hero:
                    return "H_10003";
                case EJobKind.Cousellor:
                    return "H_10004";
                case EJobKind.Strategic:
                    return "H_10005";
                case EJobKind.Doctor:
                case EJobKind.Dancer:
                case EJobKind.Thief:
                case EJobKind.Celestial:
                    return "H_10001";
                default:
                    return "H_10001";
            }
        }
        else
        {
            switch (job)
            {
                case EJobKind.General:
                    return "H_10102";
                case EJobKind.Hero:
                    return "H_10103";
                case EJobKind.Cousellor:
                    return "H_10104";
                case EJobKind.Strategic:
                    return "H_10105";
                case EJobKind.Doctor:
                case EJobKind.Dancer:
                case EJobKind.Thief:
                case EJobKind.Celestial:
                    return "H_10101";
                default:
                    return "H_10101";
            }
        }
    }

    public static Sprite GetCampMarkSprite(ECampKind Camp)
    {
        // Only Militia and Rebel have marks; None and unlisted values return null.
        switch (Camp)
        {
            case ECampKind.None:
                return null;
            case ECampKind.Militia:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk280");
            case ECampKind.Rebel:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk281");
        }
        return null;
    }

    /// <summary>
    /// 取得prefix附檔名
    /// </summary>
    /// <param name="type">ESpritePrefix</param>
    /// <param name="id">id</param>
    /// <returns></returns>
    public static string CombinePrefix(byte type, ushort id)
    {
        // The prefix is the ESpritePrefix member name for type; an undefined type gives a null
        // name, which string.Format writes as nothing. Type 0 has no separator and pads to 3
        // digits, types 1 and 5 pad to 5 and 2 digits, and types 3 and 4 pad to 3. Types above 5
        // return an empty string.
        string res = string.Empty;
        string prefix = Enum.GetName(typeof(ESpritePrefix), type);
        switch (type)
        {
            case 0:
                res = string.Format("{0}{1:000}", prefix, id);
                break;
            case 1:
                res = string.Format("{0}_{1:00000}", prefix, id);
                break;
            case 2:
                // Type 2 widens to five digits only for IDs of 10000 and up: 1234 gives "_1234"
                // and 12345 gives "_12345".
                bool isEquip = (id / 10000) >= 1;
                if (isEquip)
                {
                    res = string.Format("{0}_{1:00000}", prefix, id);
                }
                else
                {
                    res = string.Format("{0}_{1:0000}", prefix, id);
                }
                break;
            case 3:
            case 4:
                res = string.Format("{0}_{1:000}", prefix, id);
                break;
            case 5:
                res = string.Format("{0}_{1:00}", prefix, id);
                break;
        }
        return res;
    } 
    #region 主介面開關

    /// <summary>
    /// 檢查各個主按鈕是否要開啟
    /// </summary>
    /// <param name="btnidx"></param>
    /// <returns></returns>
    public static bool CheckMainUIShow(byte btnidx)
    {
        // Reads the button row and checks it against the main UI mode currently shown.
        sMainBtnType btnType = Singleton<GData>.Inst.GetMainBtn(btnidx);
        return CheckMainUIShow(btnType, UI002_Main.NowKind);
    }
    
    /// <summary>
    /// 最終檢查 PID = 所需的Flag Index
    /// </summary>
    /// <param name="playerdata"></param>
    /// <param name="BtnType"></param>
    /// <returns></returns>
    public static bool CheckMainUIShow(sMainBtnType BtnType, MainUIKind kind = MainUIKind.Normal)
    {
        //IOS送審專用隱藏功能
        if (Singleton<PurchaseSys>.Inst.IOSSubmittal && BtnType.IOSFlag == 1) 
        {
            return false;
        }

        // Dungeon and Active modes test HideFlag bit 2 or 3 and return at once. Normal falls
        // through to the button-specific rules, which use bit 1, and any other mode returns true.
        // Each flag test also requires the player's level to reach OpenLv and, when OpenFlag is
        // non-zero, that flag to be set.
        switch (kind)
        {
            case MainUIKind.Normal:
                break;
            case MainUIKind.Dungeon:
                return GUtil.GetFlag(BtnType.HideFlag, 2)
                    && Singleton<GPlayerData>.Inst.Lv >= BtnType.OpenLv
                    && (BtnType.OpenFlag == 0 || Singleton<GPlayerData>.Inst.CheckFlagAy(BtnType.OpenFlag));

            case MainUIKind.Active:
                return GUtil.GetFlag(BtnType.HideFlag, 3)
                    && Singleton<GPlayerData>.Inst.Lv >= BtnType.OpenLv
                    && (BtnType.OpenFlag == 0 || Singleton<GPlayerData>.Inst.CheckFlagAy(BtnType.OpenFlag));
            default:
                return true;
        }

        // Buttons 33 and 39 also need their own system to report itself active.
        switch (BtnType.Idx)
        {
            //活動 pub按鈕
            case 33:
                return GUtil.GetFlag(BtnType.HideFlag, 1)
                    && Singleton<GPlayerData>.Inst.Lv >= BtnType.OpenLv
                    && (BtnType.OpenFlag == 0 || Singleton<GPlayerData>.Inst.CheckFlagAy(BtnType.OpenFlag))
                    && Singleton<PubSys>.Inst.isShowPubBtn;
            //累消排行榜
            case 39:
                return GUtil.GetFlag(BtnType.HideFlag, 1)
                    && Singleton<GPlayerData>.Inst.Lv >= BtnType.OpenLv
                    && (BtnType.OpenFlag == 0 || Singleton<GPlayerData>.Inst.CheckFlagAy(BtnType.OpenFlag))
                    && Singleton<ConsumerRankSys>.Inst.IsActOpen();
            default:
                return GUtil.GetFlag(BtnType.HideFlag, 1)
                    && Singleton<GPlayerData>.Inst.Lv >= BtnType.OpenLv
                    && (BtnType.OpenFlag == 0 || Singleton<GPlayerData>.Inst.CheckFlagAy(BtnType.OpenFlag));
        }
    }

    /// <summary>
    /// 檢查Bingo按鈕開啟
    /// </summary>
    /// <returns></returns>
    public static bool CheckBingoRatesShow()
    {
        // Reads only HideFlag bit 4 of button 35; level and flag requirements are not checked.
        sMainBtnType data = Singleton<GData>.Inst.GetMainBtn(35);
        
        return GUtil.GetFlag(data.HideFlag, 4);
    }

    #endregion

#region 雙向選擇專用
    public static void AddComplexSelect(eComplexSelect Add, ref eComplexSelect source)
    {
        // OR adds the bits in Add; adding bits that are already present changes nothing.
        source |= Add;
    }
    public static void ReomveComplexSelect(eComplexSelect Add, ref eComplexSelect source)
    {
        // XOR flips every bit in Add: set bits are cleared, and clear bits become set.
        source ^= Add;
    }
#endregion

    #region 國家活動用
    public static int CountryCycleTime()
    {
        // Reads the same dynamic flag as CountrySumTime; dividing by 8 and adding one means a
        // total of 17 gives 3.
        return Singleton<GPlayerData>.Inst.GetDynamicFlag(1081).Status / 8 + 1;
    }
    public static int CountryNowTime()
    {
        return Singleton<GPlayerData>.Inst.GetDynamicFlag(1080).Status;
    }

    public static int CountrySumTime()
    {
        return Singleton<GPlayerData>.Inst.GetDynamicFlag(1081).Status;
    }
    public static float CountryRewardMultiple()
    {
        // The multiplier drops in steps as the total grows: up to 8 gives 3, up to 32 gives 1, up
        // to 48 gives 0.5, and anything higher gives 0.
        int sumTime = CountrySumTime();
        if (sumTime <= 8) return 3;
        if (sumTime <= 32) return 1;
        if (sumTime <= 48) return 0.5f;
        return 0;
    }
    #endregion

#region API
    /// <summary>
    /// 是否是單機遊戲
    /// </summary>
    /// <returns></returns>
    public static bool IsStandalone()
    {
        // Hard-coded to false.
        return false;
    }
#endregion
#endregion
}
#endregion
