public enum eNetCmdCType
{
    CTYPE_SCENE,
}
