/*
 * Wraps the process-wide MemoryCache.Default so that each CacheTypes value names one entry, keyed
 * by the enum member's name. The set methods store a value with no expiry or with an absolute
 * expiry, and the get, contains and remove methods read or drop that same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web;

namespace TorveLia
{
    public class CacheUtility
    {
        public object GetCache(CacheTypes type)
        {
            var cache = MemoryCache.Default;
            if (cache.Contains(type.ToString()))
            {
                return cache.Get(type.ToString());
            }
            else
            {
                return null;
            }
        }

        public void SetCache(CacheTypes type, object value)
        {
            var cache = MemoryCache.Default;
            var policy = new CacheItemPolicy();

            cache.Set(type.ToString(), value, policy);
        }

        public void SetCache(CacheTypes type, object value, int minutesUntilExpired)
        {
            var cache = MemoryCache.Default;
            var policy = new CacheItemPolicy();
            // Expiry is absolute and counted from this call: with 30, the entry drops out 30
            // minutes later, whether or not it is read in between.
            policy.AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(minutesUntilExpired);

            cache.Set(type.ToString(), value, policy);
        }

        public bool CacheContain(CacheTypes type)
        {
            var cache = MemoryCache.Default;
            return cache.Contains(type.ToString());
        }

        public void RemoveCache(CacheTypes type)
        {
            var cache = MemoryCache.Default;
            cache.Remove(type.ToString());
        }
    }
}
