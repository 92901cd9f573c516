namespace ClientCore
{
    /// <summary>
    /// A plain class that has one shared instance, made on first use.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T _singleton;

        public static T Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new T();
                }
                return _singleton;
            }
        }
    }
}
