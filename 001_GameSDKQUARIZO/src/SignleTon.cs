namespace DesignPattern
{
    /// <summary>
    /// Singleton base of the account SDK: Instance is made on first use.
    /// </summary>
    public class SignleTon<T> where T : class, new()
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new T();
                }
                return mInstance;
            }
        }
    }
}
