/// <summary>
/// Marks a record's array field with the fixed slot count its data always holds.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class ArrayLengthAttribute : System.Attribute
{
    public int Length;

    public ArrayLengthAttribute(int length)
    {
        Length = length;
    }
}
