/*
 * Wraps MemoryCache.Default with a read-through getter and removal helpers shared by the whole
 * process.
 */
using System;
using System.Linq;
using System.Runtime.Caching;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public class CacheHelper
    {
        private static readonly object _cacheLock = new object();

        /// <summary>
        /// Double-checked: a hit returns without locking, while a miss takes the lock and re-reads,
        /// so concurrent callers for one key run the callback once. One lock serves every key, so a
        /// slow callback also delays misses on other keys.
        /// </summary>
        public static T GetOrSet<T>(string cacheKey, Func<T> getItemCallback, int expirationSeconds) where T : class
        {
            var item = MemoryCache.Default.Get(cacheKey) as T;

            if (item == null)
            {
                lock (_cacheLock)
                {
                    item = MemoryCache.Default.Get(cacheKey) as T;
                    if (item != null)
                    {
                        return item;
                    }

                    item = getItemCallback();

                    // Null results are not cached, so the callback runs again on the next call.
                    if (item != null)
                    {
                        MemoryCache.Default.Add(cacheKey, item, DateTime.UtcNow.AddSeconds(expirationSeconds));
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// remove cache by cacheKey
        /// </summary>
        /// <param name="cacheKey"></param>
        public static void RemoveKey(string cacheKey)
        {
            if (MemoryCache.Default.Contains(cacheKey))
                MemoryCache.Default.Remove(cacheKey);
        }
        /// <summary>
        /// remove the all cache items
        /// </summary>
        public static void RemoveAll()
        {
            foreach (var cacheKey in MemoryCache.Default.Select(kvp => kvp.Key))
            {
                RemoveKey(cacheKey);
            }
        }
    }
}
