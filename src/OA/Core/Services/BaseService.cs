/*
 * Generic data access over linq2db and SQLite. Each BaseService<T> instance builds its DataOptions
 * once from the connection string named by dbName. Each method that reaches the database opens a
 * fresh DataConnection through CreateDb and disposes it before returning. Paging and list queries
 * go through Order, which falls back to the entity's primary key when no sort is given. Partial
 * updates turn a column-picking lambda into a linq2db setter, and the non-generic BaseService
 * creates missing tables for a set of entity types by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LinqToDB;
using LinqToDB.Async;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Common;
using OA.Core.Entitys;

namespace OA.Core.Services
{
    /// <summary>
    /// 通用数据访问（linq2db），每个库一个连接字符串
    /// </summary>
    public class BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// Built once per instance and reused by every CreateDb call; SQLiteProvider.Microsoft
        /// selects the Microsoft.Data.Sqlite driver.
        /// </summary>
        private readonly DataOptions options;
        /// <summary>
        /// Only GetListAsync uses it, through MemoryCacheHelper.
        /// </summary>
        private readonly IMemoryCache memoryCache;

        public BaseService(IConfiguration configuration, IMemoryCache memoryCache, string dbName)
        {
            options = new DataOptions().UseSQLite(configuration.GetConnectionString(dbName), SQLiteProvider.Microsoft);
            this.memoryCache = memoryCache;
        }

        /// <summary>
        /// Returns a new connection on each call. Callers own it and dispose it with using, so no
        /// connection is shared between calls.
        /// </summary>
        protected DataConnection CreateDb()
        {
            return new DataConnection(options);
        }

        /// <summary>
        /// 排序；未给排序字段时按主键
        /// </summary>
        protected static IQueryable<T> Order(IQueryable<T> query, Expression<Func<T, object>> orderBy, bool isAsc)
        {
            // Without a sort expression, builds a => (object)a.Key from the first primary-key
            // column of the default mapping schema; a key property AccountId gives a =>
            // (object)a.AccountId. With no primary key, the query is returned unsorted and the row
            // order is left to the database.
            if (orderBy == null)
            {
                var key = LinqToDB.Mapping.MappingSchema.Default.GetEntityDescriptor(typeof(T)).Columns.FirstOrDefault(c => c.IsPrimaryKey);
                if (key == null)
                {
                    return query;
                }
                var parameter = Expression.Parameter(typeof(T));
                // The Convert to object matches the Func<T, object> shape that callers use for
                // their own sort lambdas.
                orderBy = Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(parameter, key.MemberName), typeof(object)), parameter);
            }
            return isAsc ? query.OrderBy(orderBy) : query.OrderByDescending(orderBy);
        }

        /// <summary>
        /// 分页查询，返回当前页和总数
        /// </summary>
        public async Task<(List<T>, int)> LoadPageEntitiesAsync(int pageNo, int pageSize, Expression<Func<T, bool>> whereLambda, Expression<Func<T, object>> orderByLambda, bool isAsc = true)
        {
            using var db = CreateDb();
            IQueryable<T> query = db.GetTable<T>();
            if (whereLambda != null)
            {
                query = query.Where(whereLambda);
            }
            // Counts all filtered rows before paging, so the total covers every page. The count
            // and the page are two separate queries on the same connection.
            var total = await query.CountAsync().ConfigureAwait(false);
            // Pages are 1-based: pageNo 1 skips nothing, and pageNo 3 with pageSize 20 skips 40
            // rows and takes 20.
            var list = await Order(query, orderByLambda, isAsc).Skip((pageNo - 1) * pageSize).Take(pageSize).ToListAsync().ConfigureAwait(false);
            return (list, total);
        }

        public async Task<T> GetModelAsync(Expression<Func<T, bool>> whereLambda)
        {
            using var db = CreateDb();
            // Returns the first match in whatever order the database yields, or null when no row
            // matches.
            return await db.GetTable<T>().FirstOrDefaultAsync(whereLambda).ConfigureAwait(false);
        }

        /// <summary>
        /// 查询列表；cacheSeconds 大于0时缓存结果
        /// </summary>
        public async Task<List<T>> GetListAsync(Expression<Func<T, bool>> whereLambda = null, bool isAsc = true, int top = int.MaxValue, int cacheSeconds = 0)
        {
            var cache = MemoryCacheHelper.GetInstance(memoryCache);
            // The key combines the type name, the text of the where expression, the sort direction
            // and top. For an entity named AccountInfo with no filter and default arguments it is
            // "AccountInfo::True:2147483647".
            var key = $"{typeof(T).Name}:{whereLambda}:{isAsc}:{top}";
            // The cache is read only when cacheSeconds is above 0, so a call with 0 always queries
            // the database even if an earlier call cached the same key.
            if (cacheSeconds > 0 && cache.ContainsKey(key))
            {
                return (List<T>)cache.Get(key);
            }
            using var db = CreateDb();
            IQueryable<T> query = db.GetTable<T>();
            if (whereLambda != null)
            {
                query = query.Where(whereLambda);
            }
            // Always sorts by primary key, because the sort argument is null, and caps the rows at
            // top; the default int.MaxValue sets no practical cap.
            var list = await Order(query, null, isAsc).Take(top).ToListAsync().ConfigureAwait(false);
            if (cacheSeconds > 0)
            {
                cache.Set(key, list, cacheSeconds);
            }
            return list;
        }

        /// <summary>
        /// Shortcut that sorts by primary key ascending with no row cap.
        /// </summary>
        public Task<List<T>> GetListWheresAsync(params Expression<Func<T, bool>>[] whereLambdas)
        {
            return GetListWheresAsync(null, true, int.MaxValue, whereLambdas);
        }

        /// <summary>
        /// 多条件（并且）查询，按排序字段取前 top 条
        /// </summary>
        public async Task<List<T>> GetListWheresAsync(Expression<Func<T, object>> orderByLambda, bool isAsc, int top, params Expression<Func<T, bool>>[] whereLambdas)
        {
            using var db = CreateDb();
            IQueryable<T> query = db.GetTable<T>();
            // Each condition is applied with its own Where, so they combine with AND; an empty
            // array leaves the table unfiltered.
            foreach (var where in whereLambdas)
            {
                query = query.Where(where);
            }
            return await Order(query, orderByLambda, isAsc).Take(top).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 新增并返回带自增主键的实体
        /// </summary>
        public async Task<T> InsertReturnEntityAsync(T entity)
        {
            using var db = CreateDb();
            // Looks up the identity column in this connection's mapping. Entities without one are
            // inserted as given and returned unchanged.
            var identity = db.MappingSchema.GetEntityDescriptor(typeof(T)).Columns.FirstOrDefault(c => c.IsIdentity);
            if (identity == null)
            {
                await db.InsertAsync(entity).ConfigureAwait(false);
                return entity;
            }
            var id = await db.InsertWithIdentityAsync(entity).ConfigureAwait(false);
            // The new key comes back as an object of the provider's type. It is converted to the
            // property's type with invariant culture and written back onto the same entity
            // instance.
            identity.MemberAccessor.SetValue(entity, Convert.ChangeType(id, identity.MemberType, System.Globalization.CultureInfo.InvariantCulture));
            return entity;
        }

        public async Task<bool> InsertAsync(List<T> entities)
        {
            using var db = CreateDb();
            // All inserts run in one transaction; if any insert throws, CommitAsync is never
            // reached.
            using var transaction = await db.BeginTransactionAsync().ConfigureAwait(false);
            foreach (var entity in entities)
            {
                await db.InsertAsync(entity).ConfigureAwait(false);
            }
            await transaction.CommitAsync().ConfigureAwait(false);
            // Returns false for an empty list, even though the empty transaction still commits.
            return entities.Count > 0;
        }

        /// <summary>
        /// 按主键更新整行
        /// </summary>
        public async Task<bool> UpdateAsync(T entity)
        {
            using var db = CreateDb();
            // True when at least one row matched the entity's primary key and was updated.
            return await db.UpdateAsync(entity).ConfigureAwait(false) > 0;
        }

        /// <summary>
        /// 按条件更新指定列（columns 形如 a => new { a.X, a.Y }），值取自 entity
        /// </summary>
        public async Task<bool> UpdateAsync(T entity, Expression<Func<T, object>> columns, Expression<Func<T, bool>> whereLambda)
        {
            // Strips the boxing Convert that wraps a single value-typed member, as in a =>
            // a.BrandId.
            var body = columns.Body is UnaryExpression unary ? unary.Operand : columns.Body;
            // An anonymous object yields one member per property. Any other body must be a single
            // member access, and a computed value fails the cast.
            var members = body is NewExpression anonymous ? anonymous.Arguments.Cast<MemberExpression>() : new[] { (MemberExpression)body };
            // Builds a => new T { X = entity.X, Y = entity.Y }, reading each value from the entity
            // captured as a constant and reusing the lambda's own parameter, so only the listed
            // columns are set.
            var setter = Expression.Lambda<Func<T, T>>(
                Expression.MemberInit(Expression.New(typeof(T)), members.Select(m => Expression.Bind(m.Member, Expression.MakeMemberAccess(Expression.Constant(entity), m.Member)))),
                columns.Parameters);
            using var db = CreateDb();
            // Updates every row that matches whereLambda and reports whether any row changed.
            return await db.GetTable<T>().Where(whereLambda).UpdateAsync(setter).ConfigureAwait(false) > 0;
        }

        public async Task<int> DeleteAsync(Expression<Func<T, bool>> whereLambda)
        {
            using var db = CreateDb();
            // Returns the number of rows removed, or 0 when nothing matched.
            return await db.GetTable<T>().DeleteAsync(whereLambda).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// 建表
    /// </summary>
    public static class BaseService
    {
        /// <summary>
        /// 按库创建缺少的表
        /// </summary>
        public static void CreateTables(string connectionString, IEnumerable<Type> entityTypes)
        {
            using var db = new DataConnection(new DataOptions().UseSQLite(connectionString, SQLiteProvider.Microsoft));
            // CreateTable<TEntity> needs its type at compile time, so the private generic helper
            // is found by reflection and closed over each runtime type.
            var create = typeof(BaseService).GetMethod(nameof(CreateTable), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            foreach (var type in entityTypes)
            {
                // Every table is created through the one connection opened above.
                create.MakeGenericMethod(type).Invoke(null, new object[] { db });
            }
        }

        private static void CreateTable<TEntity>(DataConnection db) where TEntity : class
        {
            // CreateIfNotExists leaves existing tables and their data untouched, so repeating the
            // call does not recreate them.
            db.CreateTable<TEntity>(tableOptions: TableOptions.CreateIfNotExists);
        }
    }
}
