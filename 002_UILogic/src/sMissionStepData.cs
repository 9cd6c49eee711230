/// <summary>
/// Design-table record; StructReader.ReadsMissionStepData fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sMissionStepData
{
    public uint StepPrompt;
    public int EventID;
    public int TriggerID;
    public int TaskTrack;
}
