/// <summary>
/// Has no fields, so every value of it is the same.
/// </summary>
public struct sKeepData
{
}
