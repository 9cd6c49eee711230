/*
 * Replaces inline self-closing tags such as "<t=Hello,c=2/>" in UI text with display text.
 * ParseString finds each match, splits its content on commas, and takes the tag name from the
 * first token. It then builds a Tag subclass that reads "t=" text and a "c=" color index from the
 * tokens. The Tag's Text property becomes the replacement, and tags that yield no text stay
 * visible in light red.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public static class UITextParserUtil
{
    /// <summary>
    /// Matches "&lt;", then characters other than '/' and '&gt;', then "/&gt;", so tag content
    /// cannot contain a slash.
    /// </summary>
    public const string TAG_MATCH_PATTERN = "<[^/>]+/>";

    public static bool ParseCheck(string inputstr)
    {
        MatchCollection matches = Regex.Matches(inputstr, TAG_MATCH_PATTERN);
        return matches.Count > 0;
    }

    public static string ParseString(string inputstr)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(inputstr);

        // 标签 <..../>
        MatchCollection matches = Regex.Matches(inputstr, TAG_MATCH_PATTERN);

        for (int i = 0; i < matches.Count; i++)
        {
            Match m = matches[i];
            // Length minus 3 strips both "<" and "/>", so "<n/>" yields "n".
            string tagcotent = m.Value.Trim().Substring(1, m.Value.Length - 3);

            string[] tokenAy = tagcotent.Split(',');
            string tagName = tokenAy[0].ToLower();

            // 首个token解析出tag名称
            string[] keyAy = tagName.Split('=');
            string[] tagParam = tokenAy;
            // For "<t=Hello,c=2/>", the lowercased first token "t=hello" splits in two, so the
            // name is "t". All original tokens, including "t=Hello" with its case kept, go to the
            // Tag. A bare name like "t" instead passes only the tokens after it.
            if (keyAy.Length == 1)
            {
                tagParam = new string[tokenAy.Length - 1];
                System.Array.Copy(tokenAy, 1, tagParam, 0, tagParam.Length);
            }
            else if (keyAy.Length == 2)
            {
                tagName = keyAy[0].ToLower();
            }
            else
            {
                // The match is skipped entirely, so its markup stays in the output uncolored.
                D.error("First token has problem:" + tagName);
                continue;
            }

            Tag t = null;

                switch (tagName)
                {
                    case "n": t = new NameTag(tokenAy); break;    // <n> 玩家名称文字标签
                    case "t": t = new Tag(tagParam); break;    // <t> 一般文字标签
                    case "f": t = new DynamicEvntTag(tagParam); break;    // <f> 游戏动态事件，使用 Tip显示
                }

            string replaceStr = string.Empty;
            if (t != null && !string.IsNullOrEmpty(t.Text))
            {
                replaceStr = t.Text;
            }
            else
            {
                // Unknown names or empty text keep the raw markup, wrapped in light red.
                replaceStr = GColor.FormatHtmlColor(GColor.LightRed ,m.Value);
            }

            // Replaces every occurrence of this exact markup, so a repeated tag is handled at its
            // first match and later identical matches change nothing.
            sb.Replace(m.Value, replaceStr);

        }
        return sb.ToString();
    }

    #region Tag Elements=================================================================

    private class Tag
    {
        /// <summary>
        /// Index 0 means uncolored, because Text returns plain text for it, so only indices 1 to 10
        /// apply a color.
        /// </summary>
        protected static readonly Color[]  Color_Ay = new Color[] 
        {  
            GColor.Game_Color_1             // Color.Empty
        ,   GColor.LightRed
        ,   GColor.PureBlue
        ,   GColor.PureGreen
        ,   GColor.PeachPink
        ,   GColor.Game_Color_93
        ,   GColor.ParserOrange             // 客服
        ,   GColor.ParserGreen                 // 活动
        ,   GColor.ParserBlue             // 月卡
        ,   GColor.ParserGold             // 充值
        ,   GColor.ParserPurple
        };

        /// <summary>
        /// Static fields initialize in textual order, so this must stay below Color_Ay.
        /// </summary>
        protected static readonly int COLOR_AY_LENGTH = Color_Ay.Length;
      public Tag(string[] tokens)
        {
           for(int i=0;i<tokens.Length;i++)
           {
               string tokenStr = tokens[i];

               string[] subTokenAy = tokenStr.Split('=');
                switch(subTokenAy[0])
                {
                    case "t": mText = subTokenAy[1]; break;
                    // Non-numeric or out-of-range indices are logged and fall back to 0, meaning
                    // no color.
                    case "c":
                     if(!int.TryParse(subTokenAy[1],out mColorIdx))
                     {
                        D.error("Error Color Index=" + mColorIdx);
                        mColorIdx = 0;
                     }

                     if (mColorIdx < 0 || mColorIdx >= COLOR_AY_LENGTH)
                     {
                         D.error("Error Color Index=" + mColorIdx);
                         mColorIdx = 0;
                     }

                     break;

                }
           }    
        }

        public virtual void OnClick() {}

        public virtual void OnTooltip(bool show) { }

        public string Text
        {
            get
            {
                if (string.IsNullOrEmpty(mText) || mColorIdx==0)
                    return mText;

                return GColor.FormatHtmlColor(Color_Ay[mColorIdx] , mText);
            }
        }

        protected int mColorIdx = 0;
        protected string mText = string.Empty;

    };
    #endregion

    #region Tags=================================================================
    class NameTag : Tag
    {
        public NameTag(string[] tokens)
            : base(tokens) 
        {
            // Runs after the base constructor, so any "t=" value is replaced by the player name
            // while a "c=" color still applies.
            mText = Singleton<GPlayerData>.Inst.Name;  
        }
    }

    class DynamicEvntTag : Tag
    {
        /// <summary>
        /// Adds nothing to Tag, so "f" tags behave like "t" tags.
        /// </summary>
        public DynamicEvntTag(string[] tokens) : base(tokens) { }
    }

    #endregion
}
