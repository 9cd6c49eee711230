/// <summary>
/// Two styles: NoneBtn is 0 and ValueOneBtn is 1.
/// </summary>
public enum eMsgOperateStyle
{
    NoneBtn,
    ValueOneBtn,
}
