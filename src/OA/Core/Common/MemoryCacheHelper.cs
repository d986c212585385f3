/*
 * Wraps one shared IMemoryCache for key-based get, set, remove and key listing. Each GetInstance
 * call builds a new wrapper over the cache passed in, so all wrappers given the same cache see the
 * same entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;

namespace OA.Core.Common
{
    /// <summary>
    /// 内存缓存
    /// </summary>
    public class MemoryCacheHelper
    {
        private readonly MemoryCache cache;

        private MemoryCacheHelper(IMemoryCache cache)
        {
            // The cast is needed because Keys and Clear belong to the concrete MemoryCache; any
            // other IMemoryCache implementation throws InvalidCastException here.
            this.cache = (MemoryCache)cache;
        }

        public static MemoryCacheHelper GetInstance(IMemoryCache cache)
        {
            return new MemoryCacheHelper(cache);
        }

        public List<string> GetAllKey()
        {
            return cache.Keys.Select(k => k.ToString()).ToList();
        }

        public bool ContainsKey(string key)
        {
            return key != null && cache.TryGetValue(key, out _);
        }

        public object Get(string key)
        {
            return cache.Get(key);
        }

        public void Set(string key, object value, int seconds)
        {
            cache.Set(key, value, TimeSpan.FromSeconds(seconds));
        }

        public void Remove(string key)
        {
            cache.Remove(key);
        }

        public void RemoveAll()
        {
            cache.Clear();
        }
    }
}
