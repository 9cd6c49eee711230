/// <summary>
/// The bool constructor ignores its flag, zeroes the three IDs and sets both strings to empty
/// rather than null.
/// </summary>
public struct sReceiptInfo
{
    public string ProductId;
    public int DB_ID;
    public int GS_ID;
    public uint ManID;
    public string OrderId;

    public sReceiptInfo(bool flag)
    {
        DB_ID = 0;
        GS_ID = 0;
        ManID = 0;
        OrderId = string.Empty;
        ProductId = string.Empty;
    }
}
