namespace DesignPattern
{
    /// <summary>
    /// Singleton base of the account SDK: Inst is made on first use.
    /// </summary>
    public class SignleTon<T> where T : class, new()
    {
        private static T mInst;

        public static T Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new T();
                }
                return mInst;
            }
        }
    }
}
