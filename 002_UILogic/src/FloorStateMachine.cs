
/// <summary>
/// Declares a floor state machine over EFloorState and two states that show or hide a FloorData's
/// game object when entered; Execute and Exit do nothing in either state.
/// </summary>
public class FloorStateMachine : FSM<EFloorState>
{

}
//出现
public class FloorAppear : IState<EFloorState>
{
    FloorData mfloor;
    public FloorAppear(FloorData floor)
    {
        mfloor = floor;
    }

    public void Enter(FSM<EFloorState> e)
    {
        // A null floor makes entry a no-op rather than an error.
        if (mfloor != null)
            mfloor.gameObject.SetActive(true);
    }
    public void Execute(FSM<EFloorState> e)
    {
    }

    public void Exit(FSM<EFloorState> e)
    {
    }
}
//消失
public class FloorDisAppear : IState<EFloorState>
{
    FloorData mfloor;
    public FloorDisAppear(FloorData floor)
    {
        mfloor = floor;
    }

    public void Enter(FSM<EFloorState> e)
    {
        if (mfloor != null)
            mfloor.gameObject.SetActive(false);
    }
    public void Execute(FSM<EFloorState> e)
    {
    }

    public void Exit(FSM<EFloorState> e)
    {
    }
}
