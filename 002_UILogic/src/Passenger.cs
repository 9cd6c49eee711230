public class Passenger
{
}
