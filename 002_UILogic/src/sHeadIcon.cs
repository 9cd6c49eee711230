public struct sHeadIcon
{
}
