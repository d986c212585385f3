/*
 * Lets clients inspect and clear the in-process memory cache: list all keys, read one entry,
 * remove one entry or remove everything. Each action wraps the injected IMemoryCache with
 * MemoryCacheHelper.GetInstance before use.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using OA.Core.Common;
using OA.Core.Extensions;
using OA.WebApi.Helper;


namespace OA.WebApi.Controllers.v1
{
    /// <summary>
    /// 工具缓存管理
    /// </summary>
    [TxRoute(ApiVersion.v1)]
    public class ToolsCacheController : TxController
    {
        private readonly IMemoryCache memoryCache;
        public ToolsCacheController(IMemoryCache memoryCache)
        {
            this.memoryCache = memoryCache;
        }

        /// <summary>
        /// 所有缓存Key
        /// </summary>
        [HttpGet("AllKeys")]
        public IActionResult AllKeys()
        {
            List<string> result = MemoryCacheHelper.GetInstance(memoryCache).GetAllKey();
            return ResultList(result);
        }
        
        /// <summary>
        ///  缓存列表
        /// </summary>
        /// <param name="key"></param>
        [HttpGet("CacheList")]
        public IActionResult CacheList([FromQuery] string key)
        {
            // Existence is checked first, so an absent key yields a false result with a message
            // instead of a value response.
            var exists = MemoryCacheHelper.GetInstance(memoryCache).ContainsKey(key);
            if (exists)
            {
                var result = MemoryCacheHelper.GetInstance(memoryCache).Get(key);
                // The cached value is returned as is in a 200 response, not wrapped by Result.
                return Ok(result);
            }
            else
            {
                return Result(false,"没有对应缓存");
            }
            
        }

        /// <summary>
        ///  移除指定key的缓存
        /// </summary>
        /// <param name="key"></param>
        [HttpGet("Remove")]
        public IActionResult Remove([FromQuery] string key)
        {
            var exists = MemoryCacheHelper.GetInstance(memoryCache).ContainsKey(key);
            if (exists)
            {
                // True is reported only after a key that was found has been removed.
                MemoryCacheHelper.GetInstance(memoryCache).Remove(key);
                return Result(true);
            }
            else
            {
                return Result(false, "没有对应缓存");
            }
            
        }

        /// <summary>
        ///  移除所有缓存
        /// </summary>
        [HttpGet("RemoveAll")]
        public IActionResult RemoveAll()
        {
            // Always reports true, whether or not the cache held anything.
            MemoryCacheHelper.GetInstance(memoryCache).RemoveAll();
            return Result(true);
        }
    }
}
