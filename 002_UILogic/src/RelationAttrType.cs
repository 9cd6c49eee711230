/// <summary>
/// Relation attribute kinds, numbered 0 to 3: Attack, Support, Defense, Combo.
/// </summary>
public enum RelationAttrType
{
    Attack,
    Support,
    Defense,
    Combo,
}
