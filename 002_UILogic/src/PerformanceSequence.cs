public class PerformanceSequence
{
}
