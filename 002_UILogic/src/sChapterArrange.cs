using System.Collections.Generic;

/// <summary>
/// One rank and difficulty of the chapter select screen with its chapters.
/// </summary>
public struct sChapterArrange
{
    public sChapterRank Rank;
    public List<sChapter> Chapter;
}
