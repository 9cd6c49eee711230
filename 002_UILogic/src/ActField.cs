public enum ActField
{
    CommParam7,
    CommParam3,
    CommParam6,
}
