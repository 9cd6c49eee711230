/// <summary>
/// A role carried by a train, handed to the train's callback when it is built.
/// </summary>
public class Passenger
{
}
