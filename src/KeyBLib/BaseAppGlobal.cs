/*
 * Wraps one in-memory cache and the application configuration in a single process-wide object.
 * Callers get it through Instance and must call Init with a logger factory and configuration
 * before using any other member, because the cache and configuration fields stay null until then.
 * SuperUserName reads configuration on first use and keeps the value in the cache, while the DES
 * getters read configuration on every call.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace KeyBLib
{
    public class BaseAppGlobal
    {
        private static BaseAppGlobal _Instance;

        private IMemoryCache _MemoryCache;

        private ILogger mLog;
        private IConfigurationRoot mConfiguration;

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards.
        /// </summary>
        public static BaseAppGlobal Instance()
        {
            if (_Instance == null)
                _Instance = new BaseAppGlobal();
            return _Instance;
        }

        private BaseAppGlobal()
        {
        }

        /// <summary>
        /// Returns false with the exception message instead of throwing; fields assigned before a
        /// failure keep their new values.
        /// </summary>
        public bool Init(ILoggerFactory loggerFactory, IConfigurationRoot configuration, out string error)
        {
            try
            {
                _MemoryCache = new MemoryCache(new MemoryCacheOptions());

                mConfiguration = configuration;

                mLog = loggerFactory.CreateLogger<BaseAppGlobal>();
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        public string SuperUserName
        {
            get
            {
                // The cached entry has no expiry, so a changed setting is not re-read until
                // SetExpire removes this key.
                if (!TryGetValue(BaseAPPConst.KeySuperUserName, out string value))
                {
                    value = mConfiguration.GetSection("SuperUser").GetSection("UserName").Value;
                    SetCacheItem(BaseAPPConst.KeySuperUserName, value);
                }
                return value;
            }
        }

        public bool TryGetValue<TItem>(string key, out TItem value)
        {
            return _MemoryCache.TryGetValue<TItem>(key, out value);
        }
        public void SetCacheItem<TItem>(string key, TItem value)
        {
            // NeverRemove keeps the entry through memory-pressure compaction, and no expiration is
            // set.
            _MemoryCache.Set<TItem>(key, value, new MemoryCacheEntryOptions { Priority = CacheItemPriority.NeverRemove });
        }

        public void SetCacheItem<TItem>(string key, TItem value, TimeSpan timeSpan)
        {
            // Sets an absolute expiry relative to now; for example, a five-minute TimeSpan drops
            // the entry five minutes after this call.
            _MemoryCache.Set<TItem>(key, value, timeSpan);
        }
        /// <summary>
        /// Evicts the entry at once; removing a missing key does nothing.
        /// </summary>
        public void SetExpire(string key)
        {
            _MemoryCache.Remove(key);
        }
        public string GetDesKey()
        {
            return mConfiguration.GetSection("DES").GetSection("KEY").Value;
        }
        public string GetDesIV()
        {
            return mConfiguration.GetSection("DES").GetSection("IV").Value;
        }
    }
}
