/// <summary>
/// Holds an id, a number and a name; the bool constructor ignores its argument and sets zero and
/// empty values.
/// </summary>
public class GuildWarActiveInfo
{
    public ushort ID;
    public uint Num;
    public string Name;

    public GuildWarActiveInfo(bool bol)
    {
        ID = 0;
        Num = 0;
        Name = string.Empty;
    }

    public GuildWarActiveInfo(ushort id, uint num, string name)
    {
        ID = id;
        Num = num;
        Name = name;
    }
}
