/// <summary>
/// Move, Change, Add and PartyCannotMove, valued 0 to 3 in that order.
/// </summary>
public enum FormationKind
{
    Move,
    Change,
    Add,
    PartyCannotMove,
}
