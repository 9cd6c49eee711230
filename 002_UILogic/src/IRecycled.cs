namespace ResourceManagement
{
    /// <summary>
    /// A pooled component: DoClear drops what it showed when it goes back to the pool, DoReset
    /// readies it when it comes out again.
    /// </summary>
    public interface IRecycled
    {
        void DoClear();
        void DoReset();
    }
}
