public struct sPetIcon
{
}
