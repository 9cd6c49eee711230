public struct sAniHitNum
{
    /// <summary>
    /// Both fields are bytes, so 0 to 255.
    /// </summary>
    public byte AniID;//動畫ID
    public byte Num;//打擊點數
}
