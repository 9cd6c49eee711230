/// <summary>
/// One stage of a chapter on the chapter select screen.
/// </summary>
public struct sStage
{
    public uint StageName;
    public uint StageNo;
}
