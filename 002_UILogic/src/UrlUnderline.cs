/*
 * Parses link tags in display text and keeps the results for clicks and rendering. Urlidentifier
 * finds each url tag and tries a fixed list of payload patterns. For each recognised link it
 * records a sUrltext and swaps the payload for the link's content. UrlString stores the rewritten
 * text and the link list when its Text is set. It also forwards a clicked link to NotifyManager
 * and accepts link data written back after rendering.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// One parsed link. index is its position in the list, Func selects its action, and the Char range
/// marks its characters in the displayed text. Unused slots in the ten integer parameters hold
/// int.MaxValue.
/// </summary>
public struct sUrltext
{
    public int index;

    public EUrlFunc Func;

    public int CharFromindex;

    public int CharEndindex;

    public int[] paramAy;

    public string content;

    public bool isUnderLine;

    /// <summary>
    /// Needs paramAy to be allocated, as the constructor does; a default-constructed value has a
    /// null array here.
    /// </summary>
    public void Clear()
    {
        index = 0;
        Func = EUrlFunc.None;
        CharFromindex = 0;
        CharEndindex = 0;
        for (int i = 0; i < paramAy.Length; i++)
        {
            paramAy[i] = int.MaxValue;
        }
        content = string.Empty;
        isUnderLine = false;
    }

    /// <summary>
    /// The argument is not read. This constructor allocates the ten-slot array and fills it with
    /// int.MaxValue.
    /// </summary>
    public sUrltext(bool flag)
    {
        index = 0;
        Func = EUrlFunc.None;
        CharFromindex = 0;
        CharEndindex = 0;
        paramAy = new int[10];
        for (int i = 0; i < paramAy.Length; i++)
        {
            paramAy[i] = int.MaxValue;
        }
        content = string.Empty;
        isUnderLine = false;
    }
}

public static partial class Urlidentifier
{
    private static readonly Regex reg_url = new Regex(@"<url>(.*?)</url>");

    /// <summary>
    /// Payload forms differ by prefix and by how many numbers of up to six digits come before the
    /// trailing text. The leading word boundary keeps ui= from matching inside sui= or stui=.
    /// </summary>
    private static readonly Regex reg_gps = new Regex(@"\bgps=(\d{1,6})&(\d{1,6})&(\d{1,6})&(.*)\b");

    private static readonly Regex reg_ui = new Regex(@"\bui=(\d{1,6})&(\d{1,6})&(.*)\b");

    private static readonly Regex reg_store_ui = new Regex(@"\bstui=(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(.*)\b");

    /// <summary>
    /// Same as reg_store_ui with an eighth number. It is tried first, because the seven-number
    /// pattern would also accept this payload and leave the eighth number in its text group.
    /// </summary>
    private static readonly Regex reg_store_ui_protocal = new Regex(@"\bstui=(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(.*)\b");

    private static readonly Regex reg_sui = new Regex(@"\bsui=(\d{1,6})&(\d{1,6})&(.*)\b");
    private static readonly Regex reg_ft = new Regex(@"\bft=(\d{1,6})&(.*)\b");

    private static readonly Regex reg_it = new Regex(@"\bit=(\d{1,6})&(.*)\b");

    private static readonly Regex reg_eq = new Regex(@"\beq=(\d{1,6})&(.*)\b");

    private static readonly Regex reg_mt = new Regex(@"\bmt=(\d{1,6})&(.*)\b");

    private static readonly Regex reg_wor = new Regex(@"\bwor=(\d{1,6})&(.*)\b");

    private static readonly Regex reg_under = new Regex(@"_(.*)");

    private const string pattern_url = @"<url>(.*?)</url>";

    private const string pattern_gps = @"\bgps=(\d{1,6})&(\d{1,6})&(\d{1,6})&(.*)\b";

    private const string pattern_ui = @"\bui=(\d{1,6})&(\d{1,6})&(.*)\b";

    private const string pattern_store_ui = @"\bstui=(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(.*)\b";

    private const string pattern_store_ui_protocal = @"\bstui=(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(\d{1,6})&(.*)\b";

    private const string pattern_sui = @"\bsui=(\d{1,6})&(\d{1,6})&(.*)\b";

    private const string pattern_ft = @"\bft=(\d{1,6})&(.*)\b";

    private const string pattern_it = @"\bit=(\d{1,6})&(.*)\b";

    private const string pattern_eq = @"\beq=(\d{1,6})&(.*)\b";

    private const string pattern_mt = @"\bmt=(\d{1,6})&(.*)\b";

    private const string pattern_wor = @"\bwor=(\d{1,6})&(.*)\b";

    private const string pattern_under = @"_(.*)";

    /// <summary>
    /// Handles one tag per call. It finds the first url tag and, if a pattern recognises it,
    /// appends the link, replaces the tag in source with the rewritten inner text, and recurses on
    /// the result; recursion depth equals the number of tags handled.
    /// </summary>
    static void RecursionGetUrl(string source, List<sUrltext> urllist, out string result)
    {
        bool flag = true;
        sUrltext item = new sUrltext(false);
        result = source;
        Match m_Url = reg_url.Match(source);
        // When no tag remains, the recursion ends with result equal to the current source.
        if (string.IsNullOrEmpty(m_Url.Value))
        {
            return;
        }
        string txt = m_Url.Groups[1].Value;

        // Patterns are tried in a fixed order, and the first success decides the link's Func. Each
        // call passes the whole tag match and a count equal to that pattern's capture groups.
        if (GetPatternUrlString(reg_gps, m_Url, 4, EUrlFunc.Navigation, out item))
        {
            // Only the matched payload inside the tag's inner text is replaced by item.content.
            txt = reg_gps.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_ui, m_Url, 3, EUrlFunc.OpenUI, out item))
        {
            txt = reg_ui.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_store_ui_protocal, m_Url, 9, EUrlFunc.OpenStoreUI, out item))
        {
            txt = reg_store_ui_protocal.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_store_ui, m_Url, 8, EUrlFunc.OpenStoreUI, out item))
        {
            txt = reg_store_ui.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_sui, m_Url, 3, EUrlFunc.OpenStageUI, out item))
        {
            txt = reg_sui.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_ft, m_Url, 2, EUrlFunc.EnterStage, out item))
        {
            txt = reg_ft.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_it, m_Url, 2, EUrlFunc.ItemInfo, out item))
        {
            txt = reg_it.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_eq, m_Url, 2, EUrlFunc.EquipInfo, out item))
        {
            txt = reg_eq.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_mt, m_Url, 2, EUrlFunc.MountInfo, out item))
        {
            txt = reg_mt.Replace(txt, item.content);
        }
        else if (GetPatternUrlString(reg_wor, m_Url, 2, EUrlFunc.WarriorInfo, out item))
        {
            txt = reg_wor.Replace(txt, item.content);
        }
        else
        {
            // An unrecognised first tag stops processing, so that tag and every tag after it stay
            // in the result unchanged.
            flag = false;
        }
        if (flag)
        {
            // The index follows list order, which is the index UrlText stores in its hit
            // rectangles and UrlString.OnNotify looks up.
            item.index = urllist.Count;
            urllist.Add(item);
            // Replace swaps every identical copy of this tag at once, and one link entry covers
            // all of them.
            result = source.Replace(m_Url.Value, txt);
            source = result;
            RecursionGetUrl(source, urllist, out result);
        }
    }

    /// <summary>
    /// Always returns a list, which is empty when no tag was recognised; result holds the rewritten
    /// text.
    /// </summary>
    public static List<sUrltext> GetUrlTextRecursion(string source, out string result)
    {
        result = source;
        List<sUrltext> urllist = new List<sUrltext>();
        RecursionGetUrl(source, urllist, out result);
        return urllist;
    }

    /// <summary>
    /// Processes every tag in a single pass. Returns null when there is no tag or when no tag is
    /// recognised.
    /// </summary>
    public static List<sUrltext> GetUrlText(string original, out string result)
    {
        result = original;
        MatchCollection mc = reg_url.Matches(original);
        if (mc.Count == 0)
        {
            return null;
        }

        List<sUrltext> urllist = new List<sUrltext>();
        sUrltext item;
        string txt = string.Empty;
        for (int i = 0; i < mc.Count; i++)
        {
            txt = mc[i].Groups[1].Value;

            if (GetPatternUrlString(reg_gps, mc[i], 4, EUrlFunc.Navigation, out item))
            {
                urllist.Add(item);
                txt = reg_gps.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_ui, mc[i], 3, EUrlFunc.OpenUI, out item))
            {
                urllist.Add(item);
                txt = reg_ui.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_store_ui_protocal, mc[i], 9, EUrlFunc.OpenStoreUI, out item))
            {
                urllist.Add(item);
                txt = reg_store_ui_protocal.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_store_ui, mc[i], 8, EUrlFunc.OpenStoreUI, out item))
            {
                urllist.Add(item);
                txt = reg_store_ui.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_sui, mc[i], 3, EUrlFunc.OpenStageUI, out item))
            {
                urllist.Add(item);
                txt = reg_sui.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_ft, mc[i], 2, EUrlFunc.EnterStage, out item))
            {
                urllist.Add(item);
                txt = reg_ft.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_it, mc[i], 2, EUrlFunc.ItemInfo, out item))
            {
                urllist.Add(item);
                txt = reg_it.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_eq, mc[i], 2, EUrlFunc.EquipInfo, out item))
            {
                urllist.Add(item);
                txt = reg_eq.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_mt, mc[i], 2, EUrlFunc.MountInfo, out item))
            {
                urllist.Add(item);
                txt = reg_mt.Replace(txt, item.content);
            }
            else if (GetPatternUrlString(reg_wor, mc[i], 2, EUrlFunc.WarriorInfo, out item))
            {
                urllist.Add(item);
                txt = reg_wor.Replace(txt, item.content);
            }
            // Runs for recognised and unrecognised tags alike; an unrecognised tag is replaced by
            // its bare inner text.
            result = result.Replace(mc[i].Value, txt);
        }
        if (urllist.Count == 0)
        {
            return null;
        }

        return urllist;
    }
}

/// <summary>
/// Holds the displayed text with link tags rewritten, plus the parsed link list that clicks and
/// rendering index into.
/// </summary>
public class UrlString
{
    private string mText;

    private List<sUrltext> mUrltextList;

    public UrlString()
    {
        mText = string.Empty;
    }

    public bool HaveUrlFunction
    {
        get
        {
            return mUrltextList != null && mUrltextList.Count > 0;
        }
    }

    public string Text
    {
        get
        {
            return mText;
        }
        set
        {
            mText = value;
            UpdateText();
        }
    }

    void UpdateText()
    {
        // For null or empty text no parse runs, so mUrltextList keeps whatever the previous text
        // produced.
        if (string.IsNullOrEmpty(mText))
        {
            return;
        }

        GetUrlGroup();
    }

    void GetUrlGroup()
    {
        string result;
        mUrltextList = Urlidentifier.GetUrlTextRecursion(mText, out result);
        // mText is replaced only when at least one link was recognised.
        if (mUrltextList != null && mUrltextList.Count > 0)
        {
            mText = result;
        }
    }

    public void OnNotify(int index = 0)
    {
        // Out-of-range and negative indices, such as the -1 InRect returns for a miss, are
        // ignored.
        if (HaveUrlFunction && index >= 0 && index < mUrltextList.Count)
        {
            Singleton<NotifyManager>.Inst.Notify(mUrltextList[index]);
        }
    }

    public List<sUrltext> GetUrlTextList()
    {
        return mUrltextList;
    }

    /// <summary>
    /// Stores back a modified copy, which is needed because list elements are struct values. Does
    /// nothing when the index is out of range or there are no links.
    /// </summary>
    public void SetUrlTextData(int index, ref sUrltext urltext)
    {
        if (!HaveUrlFunction)
        {
            return;
        }
        if (index >= 0 && index < mUrltextList.Count)
        {
            mUrltextList[index] = urltext;
        }
    }
}
