/*
 * Finds a system user in MelririaOffice by Name, compares the stored Password with the supplied
 * one, and returns either an error message or the stored entity.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.MelririaOffice;

namespace OA.Core.Services
{
    /// <summary>
    /// 系统用户
    /// </summary>
    public class UserService : MelririaOfficeServiceBase<ViewLGZSystemUserStructureInfo>
    {
        public UserService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 按用户名查用户并核对密码；msg 为空表示成功
        /// </summary>
        public async Task<(string msg, ViewLGZSystemUserStructureInfo _entity)> LoginAsync(ViewLGZSystemUserStructureInfo user)
        {
            var entity = await GetModelAsync(m => m.Name == user.Name).ConfigureAwait(false);
            if (entity == null)
            {
                return ("用户不存在", null);
            }
            // A plain string inequality, so the comparison is exact and case-sensitive on the
            // values as stored.
            if (entity.Password != user.Password)
            {
                return ("密码错误", null);
            }
            // On success the message is empty and the entity is the row read from the database,
            // not the caller's object.
            return ("", entity);
        }
    }
}
