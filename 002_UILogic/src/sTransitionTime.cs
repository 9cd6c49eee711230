/// <summary>
/// Has no fields, so all its values are alike.
/// </summary>
public struct sTransitionTime
{
}
