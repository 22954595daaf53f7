namespace Pelvavik
{
    /// <summary>
    /// Lazy single instance of a plain class; Create builds it ahead of first use.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new T();
                }
                return sInstance;
            }
        }

        public static void Create()
        {
            if (sInstance == null)
            {
                sInstance = new T();
            }
        }
    }
}
