using System.Text.RegularExpressions;

public static partial class Urlidentifier
{
    /// <summary>
    /// Matches reg inside the url tag's text. reg has groupCount groups: the first groupCount - 1
    /// are the numbers (into paramAy in order), the last is the text shown. A shown text starting
    /// with "_" (reg_under) is underlined and shown without the mark. CharFromindex/CharEndindex
    /// are where the shown text stands once the tag is replaced by it.
    /// </summary>
    static bool GetPatternUrlString(Regex reg, Match urlMatch, int groupCount, EUrlFunc func, out sUrltext item)
    {
        item = new sUrltext(false);
        Match m = reg.Match(urlMatch.Groups[1].Value);
        if (!m.Success)
        {
            return false;
        }
        for (int i = 1; i < groupCount; i++)
        {
            int value;
            if (!int.TryParse(m.Groups[i].Value, out value))
            {
                return false;
            }
            item.paramAy[i - 1] = value;
        }
        string content = m.Groups[groupCount].Value;
        if (reg_under.IsMatch(content))
        {
            item.isUnderLine = true;
            content = reg_under.Replace(content, "$1");
        }
        item.Func = func;
        item.content = content;
        item.CharFromindex = urlMatch.Index + m.Index;
        item.CharEndindex = item.CharFromindex + content.Length;
        return true;
    }
}
