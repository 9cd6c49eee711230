public enum RenderTexType
{
    HitWarNode,
}
