public struct sRobLogInfo
{
    public string PlayerName;
    public int FIdx;
    public int FLIdx;
}
