/// <summary>
/// Per-line state that UI046_Talk passes to its pipes, where ModelPos -1 means no model slot.
/// </summary>
public struct sTalkInfo
{
    public Appearance appear;
    public int ModelPos;
    public float OffsetX;
    public float OffsetY;
    public EActNumber act;
    public EModelLocation location;
    public ESpeaker speaker;
}
