namespace proLoveRollColor
{
    /// <summary>
    /// Lazily created single instance, so T.Instance and Singleton&lt;T&gt;.Instance are one object.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
