/// <summary>
/// One sprite name, IMG, which is first and so zero.
/// </summary>
public enum COMMON_ATLAS_SPRITE
{
    IMG,
}
