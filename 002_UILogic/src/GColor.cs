using UnityEngine;

/// <summary>
/// The game's colour palette: numbered UI colours, named colours and the colour a grade, skill,
/// nation, state or channel shows in. Numbered colours are white unless their callers use them to
/// dim (grey), warn or show a loss (red) or show a gain (green).
/// </summary>
public static class GColor
{
    public static readonly Color Game_Color_0 = Color.white;
    public static readonly Color Game_Color_1 = Color.white;
    public static readonly Color Game_Color_3 = Color.white;
    public static readonly Color Game_Color_4 = Color.white;
    public static readonly Color Game_Color_11 = Color.white;
    public static readonly Color Game_Color_12 = Color.white;
    public static readonly Color Game_Color_21 = Color.white;
    public static readonly Color Game_Color_31 = Rgb(255, 64, 64);
    public static readonly Color Game_Color_32 = Color.white;
    public static readonly Color Game_Color_33 = Rgb(255, 64, 64);
    public static readonly Color Game_Color_35 = Color.white;
    public static readonly Color Game_Color_36 = Rgb(255, 64, 64);
    public static readonly Color Game_Color_41 = Color.white;
    public static readonly Color Game_Color_42 = Color.white;
    public static readonly Color Game_Color_51 = Color.white;
    public static readonly Color Game_Color_52 = Color.white;
    public static readonly Color Game_Color_61 = Color.white;
    public static readonly Color Game_Color_62 = Rgb(64, 224, 64);
    public static readonly Color Game_Color_65 = Color.white;
    public static readonly Color Game_Color_66 = Color.white;
    public static readonly Color Game_Color_71 = Color.white;
    public static readonly Color Game_Color_72 = Color.white;
    public static readonly Color Game_Color_76 = Color.white;
    public static readonly Color Game_Color_78 = Color.white;
    public static readonly Color Game_Color_81 = Color.white;
    public static readonly Color Game_Color_91 = Color.gray;
    public static readonly Color Game_Color_92 = Color.white;
    public static readonly Color Game_Color_93 = Color.gray;
    public static readonly Color Game_Color_94 = Color.white;

    public static readonly Color LightRed = Rgb(255, 102, 102);
    public static readonly Color FontRed = Rgb(255, 48, 48);
    public static readonly Color CarrotRed = Rgb(237, 145, 33);
    public static readonly Color NpcRed = Rgb(255, 64, 64);
    public static readonly Color NpcGreen = Rgb(64, 224, 64);
    public static readonly Color NpcBlue = Rgb(64, 160, 255);
    public static readonly Color Black = Color.black;
    public static readonly Color Green = Color.green;
    public static readonly Color PureGreen = Color.green;
    public static readonly Color NoramlGreen = Rgb(0, 192, 0);
    public static readonly Color EmeraldGreen = Rgb(80, 200, 120);
    public static readonly Color PureBlue = Color.blue;
    public static readonly Color Yellow = Color.yellow;
    public static readonly Color LightYellow = Rgb(255, 255, 160);
    public static readonly Color LemonYellow = Rgb(255, 244, 79);
    public static readonly Color DarkOrange = Rgb(255, 140, 0);
    public static readonly Color LightPink = Rgb(255, 182, 193);
    public static readonly Color PeachPink = Rgb(255, 154, 138);
    public static readonly Color BubbleBrown = Rgb(110, 70, 40);
    public static readonly Color Title_Sub_Normal = Color.white;
    public static readonly Color ParserOrange = Rgb(255, 165, 0);
    public static readonly Color ParserGreen = Rgb(64, 224, 64);
    public static readonly Color ParserBlue = Rgb(64, 160, 255);
    public static readonly Color ParserGold = Rgb(255, 215, 0);
    public static readonly Color ParserPurple = Rgb(180, 90, 255);

    public static readonly Color COMON_COLOR = Color.white;
    public static readonly Color CRITICAL_COLOR = Rgb(255, 140, 0);
    public static readonly Color DODGE_COLOR = Color.gray;
    public static readonly Color RECOVER_COLOR = Color.green;
    public static readonly Color UP_COLOR = Rgb(64, 224, 64);
    public static readonly Color DOWN_COLOR = Rgb(255, 64, 64);
    public static readonly Color HP_COMMON_COLOR = Color.green;
    public static readonly Color HP_LESS_COLOR = Color.yellow;
    public static readonly Color HP_DANGER_COLOR = Color.red;
    public static readonly Color INFO_ATTR_BG_COM = Color.gray;
    public static readonly Color INFO_ATTR_BG_UP = Rgb(0, 96, 0);
    public static readonly Color INFO_ATTR_BG_DOWN = Rgb(96, 0, 0);
    public static readonly Color INFO_ATTR_TEXT_COM = Color.white;
    public static readonly Color INFO_ATTR_TEXT_UP = Rgb(64, 224, 64);
    public static readonly Color INFO_ATTR_TEXT_DOWN = Rgb(255, 64, 64);
    public static readonly Color INFO_ATTR_LINE_COM = Color.black;
    public static readonly Color INFO_ATTR_LINE_UP = Rgb(0, 64, 0);
    public static readonly Color INFO_ATTR_LINE_DOWN = Rgb(64, 0, 0);

    /// <summary>
    /// Grade colours indexed by eColorLv: None, Green, Blue, Purple, Gold, Red.
    /// </summary>
    private static readonly Color[] mColorLv = new Color[]
    {
        Color.white, Rgb(64, 224, 64), Rgb(64, 160, 255), Rgb(180, 90, 255), Rgb(255, 215, 0), Rgb(255, 64, 64)
    };

    private static Color Rgb(byte r, byte g, byte b)
    {
        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// The colour of a grade (eColorLv); a grade outside the table shows as None.
    /// </summary>
    public static Color GetColorLv(int colorLv)
    {
        return colorLv > 0 && colorLv < mColorLv.Length ? mColorLv[colorLv] : mColorLv[0];
    }

    /// <summary>
    /// A title's text colour by its grade.
    /// </summary>
    public static Color GetColor(byte colorLv)
    {
        return GetColorLv(colorLv);
    }

    /// <summary>
    /// The background behind a rarity, the grade colour at half brightness.
    /// </summary>
    public static Color GetColorRarityBG(byte colorLv)
    {
        Color c = GetColorLv(colorLv) * 0.5f;
        c.a = 1f;
        return c;
    }

    /// <summary>
    /// The glow an item icon gets by its grade; grade 0 has none.
    /// </summary>
    public static Color GetImageEffectColor(byte colorLv)
    {
        return colorLv == 0 ? Color.clear : GetColorLv(colorLv);
    }

    /// <summary>
    /// Wraps text in a rich-text colour tag.
    /// </summary>
    public static string FormatStringColor(Color color, string text)
    {
        return string.Format("<color=#{0}>{1}</color>", ColorUtil.ToHex(color), text);
    }

    /// <summary>
    /// Wraps text in a rich-text colour tag.
    /// </summary>
    public static string FormatHtmlColor(Color color, string text)
    {
        return FormatStringColor(color, text);
    }

    /// <summary>
    /// The colour of a chat channel (EMessageType).
    /// </summary>
    public static Color GetColorChannel(int channel)
    {
        switch ((EMessageType)channel)
        {
            case EMessageType.World: return LemonYellow;
            case EMessageType.Area: return NpcGreen;
            case EMessageType.Legion: return NpcBlue;
            case EMessageType.Team: return ParserPurple;
            case EMessageType.Private: return LightPink;
            case EMessageType.System: return LightRed;
            case EMessageType.Central: return ParserOrange;
            default: return Color.white;
        }
    }

    /// <summary>
    /// The colour of a warrior's nation (ECountryKind).
    /// </summary>
    public static Color GetNationColor(byte nation)
    {
        switch ((ECountryKind)nation)
        {
            case ECountryKind.Wei: return NpcBlue;
            case ECountryKind.Shu: return NpcGreen;
            case ECountryKind.Wu: return NpcRed;
            default: return Color.gray;
        }
    }

    /// <summary>
    /// The colour of a warrior's state: 0 (ready to fight) green, any other state grey.
    /// </summary>
    public static Color GetStateColor(byte state)
    {
        return state == 0 ? NpcGreen : Color.gray;
    }

    /// <summary>
    /// The background of a skill by its use type (ESKillUseType).
    /// </summary>
    public static Color GetSkillBGColor(byte useType)
    {
        switch ((ESKillUseType)useType)
        {
            case ESKillUseType.Attack: return NpcRed;
            case ESKillUseType.Defense:
            case ESKillUseType.Guard: return NpcBlue;
            case ESKillUseType.Heal: return NpcGreen;
            case ESKillUseType.Control: return ParserPurple;
            case ESKillUseType.Support:
            case ESKillUseType.Unite: return ParserGold;
            default: return Color.gray;
        }
    }

    /// <summary>
    /// The colour of a skill's kind mark: kind 0 takes its use type's colour, other kinds the grade
    /// colour of that number.
    /// </summary>
    public static Color GetSkillKindColor(byte kind, byte useType)
    {
        return kind == 0 ? GetSkillBGColor(useType) : GetColorLv(kind);
    }

    /// <summary>
    /// The top of a VIP name's gradient: gold from VIP 1, white below.
    /// </summary>
    public static Color VipNameTopColor(byte vipLv)
    {
        return vipLv > 0 ? LightYellow : Color.white;
    }

    /// <summary>
    /// The bottom of a VIP name's gradient: deep gold from VIP 1, white below.
    /// </summary>
    public static Color VipNameBottomColor(byte vipLv)
    {
        return vipLv > 0 ? DarkOrange : Color.white;
    }
}
