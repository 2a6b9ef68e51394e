namespace Utility
{
    /// <summary>
    /// A plain class with one shared instance, made on first use.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }
}
