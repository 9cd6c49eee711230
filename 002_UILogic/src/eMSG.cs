/// <summary>
/// Message code. MSG_REQ_ACT_FLAG_AY is fixed at the value 63.
/// </summary>
public enum eMSG
{
    MSG_REQ_ACT_FLAG_AY = 63,
}
