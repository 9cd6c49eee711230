public struct sActTransDisk
{
    /// <summary>
    /// Each field is a byte.
    /// </summary>
    public byte mColor;         //支援音盤顏色
    public byte mLimti;			//支援人數
    public byte mArea;			//支援地區
    public byte mTime;			//支援時間段
    public byte mTalkNo;		//武將對話編號
}
