namespace DesignPattern
{
    /// <summary>
    /// Singleton base of the account SDK: Instance is made on first use.
    /// </summary>
    public class SignleTon<T> where T : class, new()
    {
        private static T mInst;

        public static T Instance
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
