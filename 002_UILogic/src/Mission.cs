/// <summary>
/// One mission of the design table: its conditions, the steps actually used and its prizes.
/// </summary>
public class Mission : GetAllTextID
{
    public sMissionCondition conditionData;
    public sMissionStep[] StepAy;
    public sMissionPrize[] PrizeAy;

    /// <summary>
    /// Keeps the first StepCount steps and PrizeCount prizes of the record's fixed slots.
    /// </summary>
    public Mission(ref sMissionStorage data)
    {
        conditionData = data.conditionData;
        StepAy = new sMissionStep[data.StepCount];
        for (int i = 0; i < StepAy.Length; i++)
        {
            StepAy[i] = new sMissionStep(ref data.StepAy[i]);
        }
        PrizeAy = new sMissionPrize[data.PrizeCount];
        System.Array.Copy(data.PrizeAy, PrizeAy, data.PrizeCount);
    }

    public uint[] GetAllTextID()
    {
        System.Collections.Generic.List<uint> textIds = new System.Collections.Generic.List<uint>();
        textIds.Add((uint)conditionData.TitleID);
        textIds.Add((uint)conditionData.TaskID);
        for (int i = 0; i < StepAy.Length; i++)
        {
            textIds.Add(StepAy[i].BaseData.StepPrompt);
        }
        return textIds.ToArray();
    }
}
