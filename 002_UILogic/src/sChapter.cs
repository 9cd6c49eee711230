using System.Collections.Generic;

/// <summary>
/// One chapter of the chapter select screen with its stages and clear prize.
/// </summary>
public struct sChapter
{
    public byte Chapter;
    public uint ChapterName;
    public uint ChapterBaseID;
    public ushort RewardNo;
    public ushort RewardFlag;
    public List<sStage> Stage;
}
