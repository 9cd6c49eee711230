/// <summary>
/// The rank row of a chapter arrangement: the rank, its name text and its chapter-base key.
/// </summary>
public struct sChapterRank
{
    public byte Rank;
    public uint RankName;
    public uint ChapterBaseID;
}
