using System.Collections.Generic;

namespace LiteBlog.BlogEngine
{
    public enum CacheType
    {
        WebApp
    }

    /// <summary>
    /// Keeps loaded objects in memory, one per cache type.
    /// </summary>
    public class CacheHelper
    {
        #region private members

        private static Dictionary<CacheType, object> _cache = new Dictionary<CacheType, object>();

        #endregion

        #region public static members

        /// <summary>
        /// Gives null when nothing is cached under the type.
        /// </summary>
        public static T Get<T>(CacheType type) where T : class
        {
            object value;
            lock (_cache)
                _cache.TryGetValue(type, out value);
            return value as T;
        }

        public static void Put(CacheType type, object value)
        {
            lock (_cache)
                _cache[type] = value;
        }

        #endregion
    }
}
