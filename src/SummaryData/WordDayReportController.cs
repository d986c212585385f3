/*
 * Serves paged daily report rows of WordDayInfo through WordDayService.GetWordDayReport. The tuple
 * it returns supplies the rows in Item1 and the total count in Item2. These are combined with the
 * requested page number and size into one list result.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEMReport35;
using OA.Core.QueryViewModels.MelririaSEMReport35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.ControllersWork.v1;
using System;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// 日报表
    /// </summary>
    /// <Create>2018年10月26日</Create>
    public class WordDayReportController : V1BaseController<WordDayInfo, WordDayParameters>
    {
        private readonly WordDayService wordDayBase;

        public WordDayReportController(MelririaSEMReport35ServiceBase<WordDayInfo> repositoryBase, WordDayService wordDayBase)
        {
            // The generic report repository is stored as BaseService for the base class, while
            // GetWordDay reads only through wordDayBase.
            this.BaseService = repositoryBase;
            this.wordDayBase = wordDayBase;
        }
        /// <summary>
        /// 获取日报表数据
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("WordDayReport")]
        public async Task<IActionResult> GetWordDay([FromQuery] WordDayParameters parameters)
        {
            var _result = await wordDayBase.GetWordDayReport(parameters).ConfigureAwait(false);
            return this.ResultList(_result.Item1, new OA.WebApi.ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
