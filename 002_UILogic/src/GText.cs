/*
 * Looks up display text by numeric key, expands inline tokens in it with player, faction, item and
 * caller data, and plays a voice clip linked to some keys. It also builds rich-text colour tags,
 * masks or rejects listed words, and defines plain data holders for accounts, mail, model
 * appearance, animation and event tables. Get drives the text path: it checks the GData text
 * dictionary, hands the string to ParseText, and then calls PlalyVoice. ParseText finds each token
 * with GetFirstIndex and resolves it through GetParseText, which can call Get again for nested
 * keys. PlalyVoice stores the clip number in mVoiceNo so that StopVoice can later mute it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Holds only static members, so every method reads shared singletons such as GData and
/// GPlayerData. The illegalNames and dirtyWords lists are also shared.
/// </summary>
public static class GText
{
    public const string RMSCheck = "檢查資源中...";
    /// <summary>
    /// The {0} and {1} placeholders are meant to be filled by string.Format before display.
    /// </summary>
    public const string RMSDownload = "下載資源中({0}/{1}MB)...";
    public const string RMSDecompress = "解壓縮中({0}/{1})...";
    public const string RMSLoadData = "資料載入中...";
    public const string RMSLoadUI = "介面載入中...";
    public const string RMSLoadScene = "場景載入中...";

    public const string RetryInternet = "目前偵測不到網路，請連接網路後再重試";
    public const string Retry = "重試";

    public const string FirstDownload = "若您是首次進入遊戲所需下載的檔案量較大，請您耐心等待";
    public const string GameVersionError = "遊戲版本不符，請重新下載";
    public const string DataVersionError = "遊戲資源更新，需重新下載，請重新啟動遊戲，謝謝";
    public const string FTPCheckError = "FTP連接失敗，請確認網路狀況後，重新啟動遊戲，謝謝";
    public const string LoadCheckError = "您的資源載入發生錯誤，請重新啟動遊戲，謝謝";
    public const string LoadDataError = "資源下載失敗，請重新啟動遊戲，謝謝";
    public const string SaveDataError = "容量不足，煩請整理手持裝置的容量後，再重新下載資源，謝謝";
    public const string MemoryError = "因偵測到您目前裝置記憶體過低，可能造成遊戲閃退，建議您更換裝置在進行遊戲，謝謝";
    public const string Determine = "確定";

    public const string ServerLinkError = "伺服器無回應，請稍候再試";
    /// <summary>
    /// The {0} placeholder is filled through string.Format.
    /// </summary>
    public const string ServerLinkError2 = "伺服器連線中斷，請重新登入({0})";
    public const string ServerLinkErrorTitle = "連線錯誤";

    public const string UILoadingTipDefault = "歡迎來到吞食天地，準備好開始冒險了嗎？(努力加載中......)";
    public const string UILoadingWarriorInfoDefault = "郭嘉\n字奉孝，潁川陽翟人。原為袁紹部下，後轉投曹操，為曹操統一中國北方立下了功勳。";
    public const string UILoadingWarriorPic = "T_Ch_001";

    /// <summary>
    /// These are static fields rather than const, so they can be reassigned at runtime, unlike the
    /// const strings above.
    /// </summary>
    public static string MESSAGETITLE = "注意";
    /// <summary>
    /// The {0} placeholder is filled through string.Format.
    /// </summary>
    public static string GAMEVERSION_ERROR = "版本不符，請點確認鍵將連結{0}進行更新";
    public static string LOAD_GAMEDATA = "遊戲資料錯誤，請點確認更新資料";
    public static string LOAD_GAMEDATA_ERROR = "遊戲資料下載錯誤，請點確認重新下載";
    public static string DATAVERSION_ERROR = "比對檔下載錯誤，請確認網路連線是否正常";
    public static string CONNECTION_ERROR = "網路連線有問題";
    public static string LOGINFB_ERROR = "連線逾時，請再試一次";

    public static string TEXT_CONFIRM = "確定";
    public static string TEXT_CANCEL = "取消";
    public static string GAME_PLAYFORMNAME = "Google Play";

    /// <summary>
    /// Each value equals its own field name.
    /// </summary>
    public const string GameStart                             = "GameStart";
    public const string UpdataOK                              = "UpdataOK";
    public const string CreateRole                            = "CreateRole";
    public const string CreateRoleOK                          = "CreateRoleOK";
    public const string EnterScene                            = "EnterScene";

    /// <summary>
    /// Stays null until assigned elsewhere, and ParseIllegalName and IsIllegalName read Count, so
    /// it must be set before either runs.
    /// </summary>
    public static List<string> illegalNames;
    /// <summary>
    /// Must be assigned before ParseDirtyWord runs, because that method reads Count on it.
    /// </summary>
    public static List<string> dirtyWords;

    //字串轉換
    public static string Get(uint key, params string[] param)
    {
        // Key 0 is treated as "no text" and returns empty without logging a warning.
        if (key == 0)
        {
            return string.Empty;
        }
        // A null dictionary returns empty silently, while an empty dictionary logs a warning
        // below.
        if (Singleton<GData>.Inst.GetGTextDic() == null)
        {
            return string.Empty;
        }
        if (Singleton<GData>.Inst.GetGTextDic().Count <= 0)
        {
            D.warn("Text is not loaded.");
            return string.Empty;
        }
        if (!Singleton<GData>.Inst.GetGTextDic().ContainsKey(key))
        {
            D.warn("Text[" + key + "] is empty.");
            return string.Empty;
        }
        // The -1 indexes start the token scan at position 0, because GetFirstIndex searches from
        // secondIndex + 1.
        string result = ParseText(Singleton<GData>.Inst.GetGTextDic()[key], param, -1, -1);
        // Every successful lookup also tries to play a voice clip. This includes nested lookups
        // made from GetParseText cases 111 and 401.
        PlalyVoice(key);
        return result;
    }
    /// <summary>
    /// Expands tokens of the form %code% or %code&amp;arg% one at a time, recursing after each
    /// substitution. For example, with a player name of Bob, "Hi %1%!" gives firstIndex 3 and
    /// secondIndex 5, and code 1 yields "Bob". The text becomes "Hi Bob!", and the scan resumes
    /// after the inserted name. "%112&amp;0%" gives code 112 with argument 0, which is param[0].
    /// </summary>
    public static string ParseText(string text, string[] param, int firstIndex = -1, int secondIndex = -1)
    {
        // Recursion stops once the previous substitution ended at or past the end of the text. The
        // \N replacement is then done by the outer call.
        if (secondIndex >= text.Length)
        {
            return text;
        }
        // Starts searching one past the end of the last inserted value, so text produced by a
        // substitution is never rescanned for tokens.
        firstIndex = GetFirstIndex(text, secondIndex + 1);

        if (firstIndex == -1)
        {
            // Besides expanding tokens, every exit converts the two-character sequence \N into a
            // real newline.
            return text.Replace("\\N", "\n");
        }
        // A leading % with no closing % leaves the rest of the text unparsed.
        secondIndex = text.IndexOf('%', firstIndex + 1);
        if (secondIndex == -1)
        {
            return text.Replace("\\N", "\n");
        }
        // The & is only looked for between the two % signs, so an & elsewhere in the text does not
        // split the token.
        int tIndex = text.IndexOf('&', firstIndex + 1, secondIndex - (firstIndex + 1));
        // The code is the digits before & (or before the closing %). The argument defaults to 0
        // when there is no &.
        int parameter1 = StringUtil.ToInt(text.Substring(firstIndex + 1, tIndex != -1 ? tIndex - (firstIndex + 1) : secondIndex - (firstIndex + 1)));
        int parameter2 = tIndex != -1 ? StringUtil.ToInt(text.Substring(tIndex + 1, secondIndex - (tIndex + 1))) : 0;
        string temp = string.Empty;
        // An unknown code makes GetParseText return false. That leaves the token literally in
        // place and stops any further expansion.
        if (!GetParseText(ref temp, parameter1, parameter2, param))
        {
            return text.Replace("\\N", "\n");
        }
        // Replace swaps every identical copy of the token at once. The new end index is firstIndex
        // + temp.Length - 1, so an empty temp makes the next search resume at firstIndex itself.
        string result = ParseText(text.Replace(text.Substring(firstIndex, secondIndex - firstIndex + 1), temp), param, firstIndex, firstIndex + temp.Length - 1);
        result = result.Replace("\\N", "\n");
        return result;
    }
    /// <summary>
    /// Returns the index of the next % that is directly followed by a digit, or -1 if there is
    /// none. In "50% off %1%" the first % is skipped because a space follows it.
    /// </summary>
    static int GetFirstIndex(string text, int nextIndex)
    {
        int firstIndex = text.IndexOf('%', nextIndex);
        if (firstIndex == -1)
        {
            return firstIndex;
        }
        // A % as the last character cannot start a token, so it ends the search.
        if (firstIndex + 1 >= text.Length)
        {
            return -1;
        }
        if (!char.IsNumber(text, firstIndex + 1))
        {
            return GetFirstIndex(text, firstIndex + 1);
        }
        return firstIndex;

    }

    /// <summary>
    /// Writes the replacement for token code parameter1 into result and returns false only for an
    /// unrecognised code. ParseText passes in an empty string, so a case that assigns nothing (0,
    /// 108, 110, or a failed condition) removes the token.
    /// </summary>
    public static bool GetParseText(ref string result, int parameter1, int parameter2, string[] param)
    {
        switch (parameter1)
        {
            case 0:
                //Name
                break;
            case 1:
                result = Singleton<GPlayerData>.Inst.Name;
                break;
            // Cases 2 to 7 each pick one of two adjacent text keys: the first when Sex is 0 and
            // the second otherwise.
            case 2:
                if (Singleton<GPlayerData>.Inst.Sex == 0)
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21757u];
                }
                else
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21758u];
                }
                break;
            case 3:
                if (Singleton<GPlayerData>.Inst.Sex == 0)
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21759u];
                }
                else
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21760u];
                }
                break;
            case 4:
                if (Singleton<GPlayerData>.Inst.Sex == 0)
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21761u];
                }
                else
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21762u];
                }
                break;
            case 5:
                if (Singleton<GPlayerData>.Inst.Sex == 0)
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21763u];
                }
                else
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21764u];
                }
                break;
            case 6:
                if (Singleton<GPlayerData>.Inst.Sex == 0)
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21765u];
                }
                else
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21766u];
                }
                break;
            case 7:
                if (Singleton<GPlayerData>.Inst.Sex == 0)
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21767u];
                }
                else
                {
                    result = Singleton<GData>.Inst.GetGTextDic()[21768u];
                }
                break;
            case 101:
                //稱號
                result = Singleton<GData>.Inst.GetBstring(EBstringKind.AppellationName, MonoSingleton<PlayerManager>.Inst.Self.TitleID);
                break;
            case 102:
                //武將職業
                sWarriorType warriorType102 = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(0).ID);
                result = GetJobString(warriorType102.Job);
                break;
            case 103:
                //武將軍種
                sWarriorType warriorType103 = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(0).ID);
                result = GetArmString(warriorType103.Arms);
                break;
            case 104:
                result = GFunction.GetRankLvStr(Singleton<GPlayerData>.Inst.GetWarrior(0).Officer);
                break;
            case 105:
                //門派
                if (!string.IsNullOrEmpty(Singleton<FactionSys>.Inst.MyFaction.Name))
                {
                    result = Singleton<FactionSys>.Inst.MyFaction.Name;
                }
                break;
            case 106:
                //幫會
                FactionMemberData guildmemberData = Singleton<FactionSys>.Inst.GetMemberData(Singleton<GPlayerData>.Inst.ManID);
                // An ID of 0 is treated as "not a member", which leaves the token empty.
                if (guildmemberData.ID > 0)
                {
                    result = GFunction.GetGuildRankStr(guildmemberData.Rank);
                }
                break;
            case 107:
                //國家
                if (Singleton<FactionSys>.Inst.MyFaction.ID > 0)
                {
                    result = GFunction.GetCampStr(Singleton<FactionSys>.Inst.MyFaction.Camp);
                }
                break;
            case 108:
                //極地
                break;
            case 110:
                // Only plays audio clip parameter2 and writes no text, so the token disappears
                // from the output.
                if (GFunction.BroadcastBossAppear())
                {
                    //播語音
                    MonoSingleton<MultimediaSys>.Inst.PlayAudio(parameter2);
                }
                break;
            case 111:
                // Needs at least two caller parameters. It loads text key parameter2 and fills
                // that text's {0} with param[1], while param[0] is not used here.
                if (param != null && param.Length >= 2)
                {
                    result = Get((uint)parameter2);
                    result = string.Format(result, param[1]);
                }
                break;
            case 112:
                // Returns caller parameter number parameter2, or empty when that index is out of
                // range or no parameters were passed.
                if (param != null && parameter2 < param.Length)
                {
                    result = param[parameter2];
                }
                else
                {
                    result = string.Empty;
                }
                break;
            case 201:
                result = Singleton<GPlayerData>.Inst.GetDynamicFlag((ushort)parameter2).Status.ToString();
                break;
            case 202:
                result = GFunction.GetBagItemTotalNum((ushort)parameter2).ToString();
                break;
            //========================頻道
            case 301:
                result = GFunction.GetChannelName((byte)parameter2);
                break;
            //=======================帶顏色的陣營名稱
            case 400:
                // Passes the current result (empty when called from ParseText) through to
                // GetColorCampKindName.
                result = GFunction.GetColorCampKindName((byte)parameter2, result);
                break;
            //=======================帶顏色的物品名稱
            case 401:
                sItemType itemType = Singleton<GData>.Inst.GetItemType((ushort)parameter2);
                // Resolves the item's name key through Get, which can itself expand tokens and
                // play a voice, then wraps it in the colour of the item's colour level.
                result = ColorText(Get(itemType.Name), GColor.GetColorLv(itemType.ColorLv));
                break;
            default:
                return false;
        }
        // Normalises null to empty, because ParseText reads temp.Length right after this call.
        if (result == null)
        {
            result = string.Empty;
        }
        return true;
    }

    /// <summary>
    /// Appends value to source with symbol as the separator, adding the separator only when source
    /// already has text. Game_Color_1 is written without a colour tag; any other colour wraps value
    /// in a &lt;color=#...&gt; tag built with ColorUtil.ToHex.
    /// </summary>
    public static string DrawSubText(string source, string value, Color color, string symbol = " ")
    {
        if (!string.IsNullOrEmpty(source))
        {
            source += symbol;
        }
        if (color == GColor.Game_Color_1)
        {
            source += value;
        }
        else
        {
            source += "<color=#" + ColorUtil.ToHex(color) + ">" + value + "</color>";
        }
        return source;
    }
    /// <summary>
    /// Works like DrawSubText but separates with a newline and skips an empty value. A non-empty
    /// source still gets the newline even when value is empty.
    /// </summary>
    public static string DrawText(string source, string value, Color color)
    {
        if (!string.IsNullOrEmpty(source))
        {
            source += "\n";
        }
        if (!string.IsNullOrEmpty(value))
        {
            if (color == GColor.Game_Color_1)
            {
                source += value;
            }
            else
            {
                source += "<color=#" + ColorUtil.ToHex(color) + ">" + value + "</color>";
            }
        }
        return source;
    }
    public static string ColorText(string text, Color color)
    {
        return string.Format("<color=#{0}>{1}</color>", ColorUtil.ToHex(color), text);
    }

    /// <summary>
    /// Masks every listed name found in text with one to four asterisks, matching the word length
    /// capped at 4. For example, a 2-character word becomes "**" and a 6-character word becomes
    /// "****".
    /// </summary>
    public static string ParseIllegalName(this string text)
    {
        // Builds the masks "*", "**", "***" and "****" once, indexed by length minus one.
        int t = 4;
        string[] temp = new string[t];
        for (int i = 0; i < t; i++)
        {
            temp[i] = string.Empty;
            for (int j = 0; j < i + 1; j++)
            {
                temp[i] += "*";
            }
        }
        for (int i = 0; i < illegalNames.Count; i++)
        {
            // An empty list entry gives len -1 and is skipped, so Replace is never called with an
            // empty search string.
            int len = Mathf.Min(illegalNames[i].Length, t) - 1;
            if (len >= 0)
            {
                // Replacements run in list order, so a later entry only matches text left unmasked
                // by earlier ones.
                text = text.Replace(illegalNames[i], temp[len]);
            }
        }
        return text;
    }
    public static bool IsIllegalName(this string text)
    {
        for (int i = 0; i < illegalNames.Count; i++)
        {
            // Matches a listed name anywhere inside the text as a substring, not only whole-word
            // matches.
            if (text.IndexOf(illegalNames[i]) >= 0)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Uses the same one-to-four asterisk masking as ParseIllegalName, but with the dirtyWords
    /// list.
    /// </summary>
    public static string ParseDirtyWord(this string text)
    {
        int t = 4;
        string[] temp = new string[t];
        for (int i = 0; i < t; i++)
        {
            temp[i] = string.Empty;
            for (int j = 0; j < i + 1; j++)
            {
                temp[i] += "*";
            }
        }
        for (int i = 0; i < dirtyWords.Count; i++)
        {
            int len = Mathf.Min(dirtyWords[i].Length, t) - 1;
            if (len >= 0)
            {
                text = text.Replace(dirtyWords[i], temp[len]);
            }
        }
        return text;
    }
    /// <summary>
    /// Strips all NUL characters and turns null into empty, so "abc\0\0" becomes "abc".
    /// </summary>
    public static string GetRealString(this string text)
    {
        if (text == null)
        {
            return string.Empty;
        }
        string result = text.Replace("\0", string.Empty);
        return result;
    }
    static string GetJobString(byte job)
    {
        // Job bytes 1 to 8 map to consecutive text keys, 9 maps to a lower key, and any other
        // value gives empty.
        switch (job)
        {
            case 1:
                return Singleton<GData>.Inst.GetGTextDic()[59002u];
            case 2:
                return Singleton<GData>.Inst.GetGTextDic()[59003u];
            case 3:
                return Singleton<GData>.Inst.GetGTextDic()[59004u];
            case 4:
                return Singleton<GData>.Inst.GetGTextDic()[59005u];
            case 5:
                return Singleton<GData>.Inst.GetGTextDic()[59006u];
            case 6:
                return Singleton<GData>.Inst.GetGTextDic()[59007u];
            case 7:
                return Singleton<GData>.Inst.GetGTextDic()[59008u];
            case 8:
                return Singleton<GData>.Inst.GetGTextDic()[59009u];
            //無門派
            case 9:
                return Singleton<GData>.Inst.GetGTextDic()[59001u];
            default:
                return string.Empty;
        }
    }
    static string GetArmString(byte arm)
    {
        // Arm bytes 0 to 4 map to five consecutive text keys, and any other value gives empty.
        switch (arm)
        {
            //刀
            case 0:
                return Singleton<GData>.Inst.GetGTextDic()[20189u];
            //槍
            case 1:
                return Singleton<GData>.Inst.GetGTextDic()[20190u];
            //弓
            case 2:
                return Singleton<GData>.Inst.GetGTextDic()[20191u];
            //劍
            case 3:
                return Singleton<GData>.Inst.GetGTextDic()[20192u];
            //棍
            case 4:
                return Singleton<GData>.Inst.GetGTextDic()[20193u];
            default:
                return string.Empty;
        }
    }
    static string GetRankString(byte rank)
    {
        byte officialRank = 0;
        byte officialGrade = 0;
        return GetOfficialGradeString(officialGrade) + GetOfficialRankString(officialRank);
    }
    static string GetOfficialRankString(byte OfficialRank)
    {
        switch (OfficialRank)
        {
            default:
                return string.Empty;
        }
    }
    static string GetOfficialGradeString(byte OfficialGrade)
    {
        switch (OfficialGrade)
        {
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Table entries are numbered from 1 to GetDirtyWordCount inclusive. Each argument must equal
    /// an entry exactly, so a word inside a longer string does not match. On the first hit it shows
    /// message 28080 and returns true.
    /// </summary>
    public static bool CheckHaveDirtyWord(params string[] str)
    {
        for (ushort i = 1; i <= Singleton<GData>.Inst.GetDirtyWordCount(); i++)
        {
            for (ushort j = 0; j < str.Length; j++)
            {
                if (str[j].Equals(Singleton<GData>.Inst.GetDirtyWord(i).DirtyWord))
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, Get(28080u));
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Works like CheckHaveDirtyWord but ignores entries whose Kind is EDirtyWordKind.Same, so only
    /// the other kinds block the text.
    /// </summary>
    public static bool CheckChatroomDirtyWord(params string[] str)
    {
        for (ushort i = 1; i <= Singleton<GData>.Inst.GetDirtyWordCount(); i++)
        {
            for (ushort j = 0; j < str.Length; j++)
            {
                if (str[j].Equals(Singleton<GData>.Inst.GetDirtyWord(i).DirtyWord))
                {
                    if (Singleton<GData>.Inst.GetDirtyWord(i).Kind != (int)EDirtyWordKind.Same)
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, Get(28080u));
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true for null or empty input, or when any character is outside .NET's \w class or is
    /// an underscore. Because \w covers Unicode letters and digits, "abc" passes while "a b" and
    /// "a_b" are rejected.
    /// </summary>
    public static bool IsSign(string word)
    {		//只能輸入中文 大小寫英文 數字
        return string.IsNullOrEmpty(word) || System.Text.RegularExpressions.Regex.IsMatch(word, @"[\W_]+");
    }
    /// <summary>
    /// Checks run in a fixed order, and IsSign runs first because it also rejects null before
    /// name.Length is read. The length limit counts UTF-16 characters, so a name of exactly 7
    /// passes and 8 fails.
    /// </summary>
    public static bool CheckPlayCreatName(string name)
    {
        if (IsSign(name))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, Get(28080u));
            return false;
        }
        if (name.Length > 7)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, Get(28079u));
            return false;
        }
        if (CheckHaveDirtyWord(name))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Remembers the last clip started by PlalyVoice so StopVoice can mute it, and is 0 when
    /// nothing is playing.
    /// </summary>
    static ushort mVoiceNo = 0;
    public static void PlalyVoice(uint key)
    {
        // Only keys that have an entry in the voice table play anything, and an entry with
        // StringNo 0 is ignored.
        if (!Singleton<GData>.Inst.CheckTeachVoice(key))
        {
            return;
        }
        sTeachVoiceType teachVoiceType = Singleton<GData>.Inst.GetTeachVoice(key);
        if (teachVoiceType.StringNo == 0)
        {
            return;
        }

        // When FVoice is 0 the MVoice clip is used for both sexes. Otherwise Sex 0 gets MVoice and
        // any other value gets FVoice.
        if (teachVoiceType.FVoice == 0)
        {
            mVoiceNo = teachVoiceType.MVoice;
        }
        else
        {
            mVoiceNo = Singleton<GPlayerData>.Inst.Sex == 0 ? (ushort)teachVoiceType.MVoice : teachVoiceType.FVoice;
        }
        MonoSingleton<MultimediaSys>.Inst.PlayAudio((int)mVoiceNo);
    }
    /// <summary>
    /// Mutes the remembered clip only if one was started, then resets the marker either way.
    /// </summary>
    public static void StopVoice()
    {
        if (mVoiceNo != 0)
        {
            MonoSingleton<MultimediaSys>.Inst.MuteSound((int)mVoiceNo);
        }
        mVoiceNo = 0;
    }
}

/// <summary>
/// Carries a single array or string length given at the attribute site. For example, ValueAy is
/// tagged 31, which matches EffectValueSize.
/// </summary>
public class myatt : System.Attribute
{
    public int arrayLen;
    public myatt(int len)
    {
        this.arrayLen = len;
    }
}

public class AccountData
{
    public EAccount kind;
    public string account = string.Empty;
    public string password = string.Empty;
    public List<ushort> serverList = new List<ushort>();
    public AccountData()
    {

    }
    /// <summary>
    /// An account counts as in use only when its account string is non-empty; the password and
    /// server list are not checked.
    /// </summary>
    public bool isUse()
    {
        return !string.IsNullOrEmpty(account);
    }
}

/// <summary>
/// 信件數據
/// </summary>
public class AccountMailData
{
    public byte Kind = 0;
    public uint SendManID = 0;
    /// <summary>
    /// The attribute lengths on SendName (16) and MailText (64) are declared here; nothing in this
    /// class enforces them.
    /// </summary>
    [myatt(16)]
    public string SendName;
    public uint RecManID = 0;
    public double MailDate = 0.0;
    [myatt(64)]
    public string MailText;
    public AccountMailData()
    {

    }
}

/// <summary>
/// 簡易外觀配置表
/// </summary>
public struct sSimpleAppearanceData
{
    public ushort ID;               //編號
    public EModelCombine NPCKind;   //角色種類
    public EGender gender;          //性別
    public ushort bodyId;           //身體ID
    public byte bodyMaterial;       //身體材質ID
    public byte hairId;             //頭髮ID
    public byte hairMaterial;       //頭髮材質ID
    public byte faceId;             //臉部ID
    public byte faceMaterial;       //臉部材質ID
    public EWeapon weaponKind;      //武器種類
    public ushort weaponId;         //武器模型ID
    public ushort weaponMaterial;   //武器模型ID
    public ushort HeadIcon;         //頭像
    public ushort VoiceId;//語音
    public ushort SlayVoiceId;//死亡或戰鬥語音
    public byte WeaponRange;//武器傷害範圍
    public byte BodyPatch;//額外身體部件
    public byte mPetScale;
    /// <summary>
    /// mPetScale is stored in tenths, so 15 gives a uniform scale of (1.5, 1.5, 1.5) and 0 gives a
    /// zero vector.
    /// </summary>
    public Vector3 PetScale
    {
        get
        {
            float scale = mPetScale / 10.0f;
            return new Vector3(scale, scale, scale);
        }
    }
}

/// <summary>
/// 對像外觀數據(*不要用泛型)
/// </summary>
public partial class Appearance
{
    public uint Id;                //PC/NPC/MONSTER的編號
    public byte force;             //陣營
    public ushort level;           //等級
    public uint currentHp;         //當前生命
    public uint maxHp;             //最大生命
    public float moveSpeed;        //移動速度值
    public string name = string.Empty;            //名字(NPC用得到)
    public ECareer career;         //職業
    public EGender gender;         //性別
    public ushort npcId;           //如為NPC時這裡有值
    public ushort achievementId;   //成就(尚未使用)
    public string guildName = string.Empty;        //幫會名稱
    public byte guildKind;         //NpcKindBasic.Kind 實際應用上功能類NPC
    public float scale = 1.0f;          //大小 規格來源為NPC的1000變成大小的1，並且自動增加±5%
    public float height;           //NPC高度
    public float radius;           //NPC半徑
    public ushort clothesId;       //衣服編號
    public ushort bodyMesh;        //身體模型編號
    public byte bodyMaterial;      //身體材質編號
    public ushort faceMesh;		   //臉部模型編號
    public byte faceMaterial;      //臉部材質編號
    public ushort hairMesh;        //頭髮模型編號
    public byte hairMaterial;      //頭髮材質編號

    public byte enhanceLevel;      //裝備強化等級(需要4階段以上特效等級1時為強化等級+1)
    public ushort weaponId;        //武器模型編號
    public ushort cashWeaponId;    //負重武器模型編號 代表這個對象有試穿負重武器(負重武器模型可以取代現有的試穿功能fashion)
    public EWeapon weapon;         //武器種類
    public ushort mainHandMesh;    //跟武器同個時候使用
    public byte mainHandMaterial;  //跟武器材質相關
    public byte combineKind;       //組合種類
    public ushort showID;          //外觀ID
    public ushort animatorID;      //動作表現用ID
    public int layer;              //Object 的所在的 Layer
    public ushort titleID;         //稱號ID
    public ushort guildID;         //幫會
    public ushort voiceId;         //語音
    public ushort slayVoiceId;//死亡或戰鬥語音
    public sModelEffect modelEffect;//模型上的特效

    public byte equipLv;           //裝備的等級

    /// <summary>
    /// Sets every field through Clear, so a new instance matches a cleared one.
    /// </summary>
    public Appearance()
    {
        Clear();
    }

    //簡易款
    public Appearance(uint id, ushort aniID, sSimpleAppearanceData appearanceData)
    {
        Id = id;
        force = 0;
        level = 0;
        currentHp = 0;
        maxHp = 0;
        moveSpeed = 0f;
        career = ECareer.Buddhism;
        gender = appearanceData.gender;
        npcId = 0;
        name = string.Empty;
        achievementId = 1;
        guildName = string.Empty;
        guildKind = 0;
        scale = 1.0f;
        height = 3f;
        radius = 0.5f;
        faceMesh = 0;
        faceMaterial = 0;
        hairMesh = 0;
        hairMaterial = 0;
        enhanceLevel = 1;
        combineKind = (byte)appearanceData.NPCKind;
        showID = appearanceData.ID;
        animatorID = aniID;
        layer = 0;
        titleID = 0;
        guildID = 0;
        voiceId = appearanceData.VoiceId;
        slayVoiceId = appearanceData.SlayVoiceId;
        modelEffect = new sModelEffect();
        equipLv = 0;
    }

    //限PC武將使用的外觀建構
    public Appearance(uint id, sWarriorType warrior, int lv)
    {
        // An out-of-range evolution level falls back to index 0 instead of failing the lookup.
        if (!warrior.EvoModule.CheckIndex(lv))
        {
            lv = 0;
        }
        sSimpleAppearanceData appearanceData = Singleton<GData>.Inst.GetSimpleAppearanceData(warrior.EvoModule[lv]);
        Id = id;
        force = 0;
        level = 0;
        currentHp = 0;
        maxHp = 0;
        moveSpeed = 0f;
        career = ECareer.Buddhism;
        gender = appearanceData.gender;
        npcId = 0;
        name = string.Empty;
        achievementId = 1;
        guildName = string.Empty;
        guildKind = 0;
        scale = 1.0f;
        height = 3f;
        radius = 0.5f;
        faceMesh = 0;
        faceMaterial = 0;
        hairMesh = 0;
        hairMaterial = 0;
        enhanceLevel = 1;
        combineKind = (byte)appearanceData.NPCKind;
        showID = appearanceData.ID;
        // Unlike the simple constructor, the animator comes from the warrior's Skeleton rather
        // than a caller argument.
        animatorID = warrior.Skeleton;
        layer = 0;
        titleID = 0;
        guildID = 0;
        voiceId = appearanceData.VoiceId;
        slayVoiceId = appearanceData.SlayVoiceId;
        modelEffect = new sModelEffect();
        equipLv = 0;
    }
    public Appearance(uint id, sNpcBasic npc)
    {
        sSimpleAppearanceData appearanceData = Singleton<GData>.Inst.GetSimpleAppearanceData(npc.ModelAppear);
        Id = id;
        force = 0;
        level = 0;
        currentHp = 0;
        maxHp = 0;
        moveSpeed = npc.WalkSpeed;
        career = ECareer.Buddhism;
        gender = appearanceData.gender;
        npcId = npc.NpcID;
        name = string.Empty;
        guildKind = 0;
        achievementId = 1;
        guildName = string.Empty;
        // ModelSize is in thousandths. For example, 1000 gives 1.0 and 1500 gives 1.5.
        scale = npc.ModelSize * 0.001f;
        // Height and Radius are stored in thousandths, so 2500 gives 2.5. A value of 0 or less
        // falls back to 3 and 0.5, the same defaults the other constructors use.
        height = npc.Height > 0 ? npc.Height / 1000f : 3f;
        radius = npc.Radius > 0 ? npc.Radius / 1000f : 0.5f;
        faceMesh = 0;
        faceMaterial = 0;
        hairMesh = 0;
        hairMaterial = 0;
        enhanceLevel = 1;
        combineKind = (byte)appearanceData.NPCKind;
        showID = appearanceData.ID;
        animatorID = npc.ActGroup;
        layer = 0;
        titleID = 0;
        guildID = 0;
        voiceId = appearanceData.VoiceId;
        slayVoiceId = appearanceData.SlayVoiceId;
        // The effect ID and bone come straight from the NPC row, with EffectPos cast to
        // EModelBone.
        modelEffect.ID = npc.EffectID;
        modelEffect.Bone = (EModelBone)npc.EffectPos;
        equipLv = 0;

    }
    //空對像
    public Appearance(uint id, EGender sex, ECareer car)
    {
        Id = id;
        force = 0;
        level = 0;
        currentHp = 0;
        maxHp = 0;
        moveSpeed = 0f;
        career = car;
        gender = sex;
        npcId = 0;
        name = string.Empty;
        achievementId = 0;
        guildName = string.Empty;
        guildKind = 0;
        scale = 1.0f;
        height = 3f;
        radius = 0.5f;
        faceMesh = 0;
        faceMaterial = 0;
        hairMesh = 0;
        hairMaterial = 0;
        combineKind = 1;
        showID = (byte)gender == 0 ? (ushort)5 : (ushort)6;
        animatorID = (byte)gender == 0 ? (ushort)10001 : (ushort)20001;
        layer = 0;
        titleID = 0;
        guildID = 0;
        voiceId = 0;
        slayVoiceId = 0;
        modelEffect = new sModelEffect();
        equipLv = 0;
    }

    /// <summary>
    /// Clone Appearance
    /// </summary>
    /// <param name="appr"></param>
    public void Clone(Appearance appr)
    {
        this.Id = appr.Id;
        this.force = appr.force;
        this.level = appr.level;
        this.currentHp = appr.currentHp;
        this.maxHp = appr.maxHp;
        this.moveSpeed = appr.moveSpeed;
        this.career = appr.career;
        this.gender = appr.gender;
        this.npcId = appr.npcId;
        this.name = appr.name;
        this.achievementId = appr.achievementId;
        this.guildName = appr.guildName;
        this.guildKind = appr.guildKind;
        this.scale = appr.scale;
        this.height = appr.height;
        this.radius = appr.radius;
        this.clothesId = appr.clothesId;
        this.bodyMesh = appr.bodyMesh;
        this.bodyMaterial = appr.bodyMaterial;
        this.faceMesh = appr.faceMesh;
        this.faceMaterial = appr.faceMaterial;
        this.hairMesh = appr.hairMesh;
        this.hairMaterial = appr.hairMaterial;
        this.enhanceLevel = appr.enhanceLevel;
        this.weaponId = appr.weaponId;
        this.cashWeaponId = appr.cashWeaponId;
        this.weapon = appr.weapon;
        this.mainHandMesh = appr.mainHandMesh;
        this.mainHandMaterial = appr.mainHandMaterial;
        this.combineKind = appr.combineKind;
        this.showID = appr.showID;
        this.animatorID = appr.animatorID;
        this.layer = appr.layer;
        this.titleID = appr.titleID;
        this.guildID = appr.guildID;
        this.voiceId = appr.voiceId;
        this.slayVoiceId = appr.slayVoiceId;
        this.modelEffect = appr.modelEffect;
        this.equipLv = appr.equipLv;
    }

    /// <summary>
    /// Height and radius go to 0 here, while the constructors default them to 3 and 0.5.
    /// </summary>
    public void Clear()
    {
        Id = 0;
        force = 0;
        level = 0;
        currentHp = 0;
        maxHp = 0;
        moveSpeed = 0f;
        career = ECareer.None;
        gender = 0;
        npcId = 0;
        name = string.Empty;
        achievementId = 0;
        guildName = string.Empty;
        guildKind = 0;
        scale = 1.0f;
        height = 0;
        radius = 0;
        clothesId = 0;
        bodyMesh = 0;
        bodyMaterial = 0;
        faceMesh = 0;
        faceMaterial = 0;
        hairMesh = 0;
        hairMaterial = 0;
        enhanceLevel = 0;
        weaponId = 0;
        cashWeaponId = 0;
        weapon = 0;
        mainHandMesh = 0;
        mainHandMaterial = 0;
        combineKind = 0;
        showID = 0;
        animatorID = 0;
        layer = 0;
        titleID = 0;
        guildID = 0;
        voiceId = 0;
        slayVoiceId = 0;
        modelEffect.ID = 0;
        modelEffect.Bone = EModelBone.Body;
        equipLv = 0;
    }
    /// <summary>
    /// 判斷模型是否為同個模型
    /// </summary>
    /// <param name="appr"></param>
    /// <returns></returns>
    public bool isSameModel(Appearance appr)
    {
        if (this.combineKind != appr.combineKind)
        {
            return false;
        }
        return this.showID == appr.showID;
    }
}



/// <summary>
/// 動作資訊
/// </summary>
[System.Serializable]
public struct sAniDataInfo
{
    public int ID;                                          //動作ID
    public Dictionary<byte, sTransitionTime> TrTime;        //轉換時間
    public Dictionary<byte, sAniHitNum> HitNum;             //連擊判定

    /// <summary>
    /// The bool is unused. It exists so there is a constructor that allocates both dictionaries,
    /// because default(sAniDataInfo) leaves them null.
    /// </summary>
    public sAniDataInfo(bool flag)
    {
        ID = 0;
        TrTime = new Dictionary<byte, sTransitionTime>();
        HitNum = new Dictionary<byte, sAniHitNum>();
    }
}

/// <summary>
/// 字串表載入結構 充分使用記憶體版本客戶端使用
/// </summary>
[System.Serializable]
public struct sLoadText
{
    public uint stringID;                   //字串ID
    public string Text;                     //內容

    /// <summary>
    /// The bool is unused; this constructor exists only to set Text to empty instead of null.
    /// </summary>
    public sLoadText(bool flag)
    {
        stringID = 0;
        Text = string.Empty;
    }
}

/// <summary>
/// 事件使用參數結構
/// </summary>
[System.Serializable]
public struct sEventValue
{
    private const byte EffectValueSize = 31;
    [myatt(31)]
    public int[] ValueAy;
    public sEventValue(bool flag)
    {
        // Allocates 31 slots, fills them all with int.MaxValue, then sets slot 0 to 0. The flag is
        // ignored.
        ValueAy = new int[EffectValueSize];
        for (int idx = 0; idx < EffectValueSize; idx++)
        {
            ValueAy[idx] = int.MaxValue;
        }
        ValueAy[0] = 0;
    }
    public void Clear()
    {
        // Does nothing on a default struct whose array was never allocated.
        if (ValueAy != null)
        {
            for (int idx = 0; idx < EffectValueSize; idx++)
            {
                ValueAy[idx] = int.MaxValue;
            }
            ValueAy[0] = 0;
        }
    }
}

/// <summary>
/// 使用於sEvent 邏輯表現操作結構
/// </summary>
[System.Serializable]
public struct sEventOperation
{
    public byte ConditionStart;
    public byte ConditionEnd;

    public byte ProcessStart;
    public byte ProcessEnd;

    public byte AntiProcessStart;
    public byte AntiProcessEnd;

    /// <summary>
    /// The flag is ignored, and every index byte starts at 255.
    /// </summary>
    public sEventOperation(bool Flag)
    {
        ConditionStart = 255;
        ConditionEnd = 255;
        ProcessStart = 255;
        ProcessEnd = 255;
        AntiProcessStart = 255;
        AntiProcessEnd = 255;
    }
    public void Clear()
    {
        ConditionStart = 255;
        ConditionEnd = 255;
        ProcessStart = 255;
        ProcessEnd = 255;
        AntiProcessStart = 255;
        AntiProcessEnd = 255;
    }
}

/// <summary>
/// 事件結構
/// </summary>
[System.Serializable]
public struct sEvent : GetAllTextID
{
    public int EventID;                       //事件ID
    public byte TriggerType;                  //觸發方式
    public sEventOperation[] OperationAy;     //事件操作
    public sEventValue[] ConditionAy;         //條件設定
    public sEventValue[] MixProcessAy;        //進行動作

    public sEvent(int OperationNum, int CondNum, int ProcessNum)
    {
        EventID = 0;
        TriggerType = 0;
        // Each array gets exactly the requested count of initialised entries.
        OperationAy = new sEventOperation[OperationNum];
        ConditionAy = new sEventValue[CondNum];
        MixProcessAy = new sEventValue[ProcessNum];

        for (int idx = 0; idx < OperationNum; idx++)
            OperationAy[idx] = new sEventOperation(true);
        for (int idx = 0; idx < CondNum; idx++)
            ConditionAy[idx] = new sEventValue(true);
        for (int idx = 0; idx < ProcessNum; idx++)
            MixProcessAy[idx] = new sEventValue(true);
    }
    /// <summary>
    /// Scans only MixProcessAy, casting each int to uint and keeping values that
    /// GFunction.SefeStrID accepts. Duplicates are kept, and the result is null rather than an
    /// empty array when nothing matches, so callers must check for null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> str = new List<uint>();
        for (int oaIndex = 0; oaIndex < MixProcessAy.Length; oaIndex++)
        {
            for (int valIndex = 0; valIndex < MixProcessAy[oaIndex].ValueAy.Length; valIndex++)
            {
                if (GFunction.SefeStrID((uint)MixProcessAy[oaIndex].ValueAy[valIndex]))
                {
                    str.Add((uint)MixProcessAy[oaIndex].ValueAy[valIndex]);
                }
            }
        }
        return str.Count > 0 ? str.ToArray() : null;
    }

    public void Clear()
    {
        EventID = 0;
        TriggerType = 0;
        if (OperationAy != null)
            for (int idx = 0; idx < OperationAy.Length; idx++)
                OperationAy[idx].Clear();
        if (ConditionAy != null)
            for (int idx = 0; idx < ConditionAy.Length; idx++)
                ConditionAy[idx].Clear();
    }
}
/// <summary>
/// 事件存放結構
/// </summary>
[System.Serializable]
public struct sEventStorage
{
    /// <summary>
    /// These are fixed capacities, while OperationNum, CondNum and ProcessNum hold how many slots
    /// are actually used.
    /// </summary>
    public const byte MAX_OPRATIONAY_NUM = 20;
    public const byte MAX_CONDITIONAY_NUM = 30;
    public const byte MAX_EFFECTAY_NUM = 30;
    public int EventID;                       //事件ID
    public byte TriggerType;                  //觸發方式
    public byte OperationNum;
    public byte CondNum;
    public byte ProcessNum;
    [myatt((int)MAX_OPRATIONAY_NUM)]
    public sEventOperation[] OperationAy;     //事件操作
    [myatt((int)MAX_CONDITIONAY_NUM)]
    public sEventValue[] ConditionAy;         //條件設定
    [myatt((int)MAX_EFFECTAY_NUM)]
    public sEventValue[] MixProcessAy;        //進行動作

    /// <summary>
    /// Allocates all arrays at their maximum size with default-initialised entries; the false
    /// arguments make no difference because both element constructors ignore their flag.
    /// </summary>
    public sEventStorage(bool flag)
    {
        EventID = 0;
        TriggerType = 0;
        OperationNum = 0;
        CondNum = 0;
        ProcessNum = 0;
        OperationAy = new sEventOperation[MAX_OPRATIONAY_NUM];
        ConditionAy = new sEventValue[MAX_CONDITIONAY_NUM];
        MixProcessAy = new sEventValue[MAX_EFFECTAY_NUM];
        for (int idx = 0; idx < MAX_OPRATIONAY_NUM; idx++)
            OperationAy[idx] = new sEventOperation(false);
        for (int idx = 0; idx < MAX_CONDITIONAY_NUM; idx++)
            ConditionAy[idx] = new sEventValue(false);
        for (int idx = 0; idx < MAX_EFFECTAY_NUM; idx++)
            MixProcessAy[idx] = new sEventValue(false);
    }
}

/// <summary>
/// 啟動資料結構
/// </summary>

public struct sContext
{
    public byte TriggerKind;    //觸發類別
    public int EventID;         //事件編號
    public byte TriggerType;    //觸發類型
    public ushort SceneID;      //場景編號
    public ushort SceneIndex;   //場景實體層
    public sContext(int EventID)
    {
        this.EventID = EventID;
        // Captures the SceneSys scene ID at the moment of construction; a later scene change does
        // not update it.
        this.SceneID = MonoSingleton<SceneSys>.Inst.SceneID;
        this.SceneIndex = 0;
        this.TriggerKind = 0;
        this.TriggerType = 0;
    }
    public void Clear()
    {
        TriggerKind = 0;
        EventID = 0;
        TriggerType = 255;
        SceneID = 0;
        SceneIndex = 0;
    }
}
