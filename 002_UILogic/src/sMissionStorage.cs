/// <summary>
/// Design-table record; StructReader.ReadsMissionStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sMissionStorage
{
    public sMissionCondition conditionData;
    public int StepCount;
    [ArrayLength(20)]
    public sMissionStepStorage[] StepAy;
    public int PrizeCount;
    [ArrayLength(20)]
    public sMissionPrize[] PrizeAy;
}
