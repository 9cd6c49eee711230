public enum EPetEvolution
{
    Blue,
}
