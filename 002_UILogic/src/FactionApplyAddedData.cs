/// <summary>
/// Value type holding one applicant's details.
/// </summary>
public struct FactionApplyAddedData
{
    public uint ID;//ID
    public string Name;//名稱
    public ushort Level;//等級
    public byte Job;//職業
    public string Recommend;//別人對他的推薦
}
