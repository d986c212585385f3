/*
 * Binds BaseService<T> to one named database per class: each subclass only forwards configuration
 * and the memory cache and adds a fixed database name as the base constructor's third argument. A
 * service chooses its database by choosing which of these classes to inherit from or inject, as
 * PlanService does with MelririaSEM35 for plans and MelririaSEMLog for its log. The new()
 * constraint lets the base construct T, and T must derive from EntityBase.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys;

namespace OA.Core.Services
{
    /// <summary>MelririaOffice 库</summary>
    public class MelririaOfficeServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// UserService inherits this one for its login lookup.
        /// </summary>
        public MelririaOfficeServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaOffice")
        {
        }
    }

    /// <summary>MelririaSEM 库</summary>
    public class MelririaSEMServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// The name differs from MelririaSEM35 and MelririaSEMLog only by its suffix, so pick the
        /// base by the exact database the entity lives in.
        /// </summary>
        public MelririaSEMServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaSEM")
        {
        }
    }

    /// <summary>MelririaSEM35 库</summary>
    public class MelririaSEM35ServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// PlanService reads and edits plans through this base.
        /// </summary>
        public MelririaSEM35ServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaSEM35")
        {
        }
    }

    /// <summary>MelririaSEMLog 库</summary>
    public class MelririaSEMLogServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// PlanService takes an injected MelririaSEMLogServiceBase&lt;PlanLogInfo&gt; directly,
        /// without a subclass, to insert its log rows.
        /// </summary>
        public MelririaSEMLogServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaSEMLog")
        {
        }
    }

    /// <summary>MelririaSEMReport35 库</summary>
    public class MelririaSEMReport35ServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        public MelririaSEMReport35ServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaSEMReport35")
        {
        }
    }

    /// <summary>MelririaNEx 库</summary>
    public class MelririaNExServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        public MelririaNExServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaNEx")
        {
        }
    }

    /// <summary>MelririaBrands 库</summary>
    public class MelririaBrandsServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        public MelririaBrandsServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaBrands")
        {
        }
    }

    /// <summary>MelririaCRM2013 库</summary>
    public class MelririaCRM2013ServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        public MelririaCRM2013ServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaCRM2013")
        {
        }
    }

    /// <summary>MelririaMobile 库</summary>
    public class MelririaMobileServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        public MelririaMobileServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "MelririaMobile")
        {
        }
    }

    /// <summary>TXCall 库</summary>
    public class TXCallServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// ClueInfoService uses this base for daily counts.
        /// </summary>
        public TXCallServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "TXCall")
        {
        }
    }

    /// <summary>TXClue 库</summary>
    public class TXClueServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// ClueOutFeebackService and ClueOutTxIDService inherit this base.
        /// </summary>
        public TXClueServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "TXClue")
        {
        }
    }

    /// <summary>SummaryData 库</summary>
    public class SummaryDataServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// KeywordService and KfService both read from this database.
        /// </summary>
        public SummaryDataServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "SummaryData")
        {
        }
    }

    /// <summary>OOKFTalkInfo 库</summary>
    public class OOKFTalkInfoServiceBase<T> : BaseService<T> where T : EntityBase, new()
    {
        /// <summary>
        /// EasyliaoTalkService inherits this base even though its namespace is
        /// OA.Core.Services.TXClue, so the folder does not tell which database a service uses.
        /// </summary>
        public OOKFTalkInfoServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache, "OOKFTalkInfo")
        {
        }
    }
}
