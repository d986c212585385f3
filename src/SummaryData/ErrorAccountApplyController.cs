/*
 * Lists error-account applies and creates new ones, singly or in a batch. Get and both insert
 * actions ask AccountService.GetErrorAccountApply for existing applies that match the same
 * parameters. A new apply is stamped with the caller's id and name from JwtTokenModel, the current
 * time, a predicted run time twenty minutes later and RunStatus 1. Before writing, the first
 * matching apply is checked: RunStatus 1 there blocks the insert with a message, while any other
 * status, or no match at all, lets BaseService write.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    ///  异常账户
    /// <Change>2018/10/26</Change>
    /// </summary>
    public class ErrorAccountApplyController : V1BaseController<ErrorAccountApplyInfo,AccountParameters>
    {

        /// <summary>
        /// 账户类
        /// </summary>
        private readonly AccountService _accountService;
        private readonly JwtSettings jwtSettings;

        public ErrorAccountApplyController(MelririaSEM35ServiceBase<ErrorAccountApplyInfo> melririaSEM35ServiceBase, AccountService accountService, IOptions<JwtSettings> options)
        {
            // BaseService is the generic ErrorAccountApplyInfo service that both insert actions
            // write through; reads go through _accountService.
            this.BaseService = melririaSEM35ServiceBase;
            _accountService = accountService;
            jwtSettings = options.Value;
        }


        /// <summary>
        /// 获取账户列表
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet]
        public override async Task<IActionResult> Get([FromQuery]AccountParameters parameters)
        {
            var _result = await _accountService.GetErrorAccountApply(parameters).ConfigureAwait(false);
            // Item2 is the total count used for pagination, while Item1 is only the current page
            // of rows.
            return this.ResultList(_result.Item1, new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }

        /// <summary>
        ///新增一条申请任务
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("InsertApply")]
        public async Task<IActionResult> InsertApply([FromQuery]AccountParameters parameters)
        {
            // Built before the duplicate check. Example: an apply made at 10:00 gets
            // PredictRunTime 10:20 and RunStatus 1, the same status that the check below treats as
            // already in progress.
            ErrorAccountApplyInfo _info = new ErrorAccountApplyInfo() { AccountId = parameters.AccountId, ApplyTime = DateTime.Now, PredictRunTime = DateTime.Now.AddMinutes(20), RunStatus = 1, Remark= parameters.Remark, EmployeeId = JwtTokenModel.Id, EmployeeName = JwtTokenModel.Name,RunTime=DateTime.Now };
            var _resultNew = await _accountService.GetErrorAccountApply(parameters).ConfigureAwait(false);
            // Only the first returned apply decides the outcome: the loop returns on its first
            // pass in both branches, so later rows never change the result.
            if (_resultNew.Item1.Count > 0)
            {
                foreach (var item in _resultNew.Item1)
                {
                    if (_resultNew.Item1[0].RunStatus == 1)
                    {
                        return Result("已存在正在处理的申请");
                    }
                    else
                    {
                        var _result1 = await BaseService.InsertReturnEntityAsync(_info).ConfigureAwait(false);
                        return this.Result(_result1);
                    }
                }
            }
            // Reached only when GetErrorAccountApply returned no matching apply.
            var _result = await BaseService.InsertReturnEntityAsync(_info).ConfigureAwait(false);
            return this.Result(_result);
        }


        /// <summary>
        ///批量添加申请
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("InsertApplyPl")]
        public async Task<IActionResult> InsertApplyPl([FromQuery]AccountParameters parameters)
        {
            
            // AccountIds is split on ASCII or full-width commas, and one apply is built per piece.
            // For example, "12，34" yields applies for ids 12 and 34. Convert.ToInt64 throws on a
            // non-numeric or empty piece, so an input like "1,,2" fails before anything is
            // inserted.
            var _authList = parameters.AccountIds.Split(new[] { ',', '，' }).Select(a => new ErrorAccountApplyInfo() { AccountId = Convert.ToInt64(a),Remark= parameters.Remark, ApplyTime = DateTime.Now, PredictRunTime = DateTime.Now.AddMinutes(20), RunStatus = 1, EmployeeId = JwtTokenModel.Id, EmployeeName = JwtTokenModel.Name, RunTime = DateTime.Now}).ToList();
            // Same first-row RunStatus check as InsertApply, applied to the whole batch: one
            // blocking row rejects every id in the list.
            var _resultNew = await _accountService.GetErrorAccountApply(parameters).ConfigureAwait(false);
            if (_resultNew.Item1.Count > 0)
            {
                foreach (var item in _resultNew.Item1)
                {
                    if (_resultNew.Item1[0].RunStatus == 1)
                    {
                        return Result("已存在正在处理的申请");
                    }
                    else
                    {
                        var _result1 = await BaseService.InsertAsync(_authList).ConfigureAwait(false);
                        return this.Result(_result1);
                    }
                }
            }

            // InsertAsync writes the whole list in a single call, and the controller returns its
            // result as it is.
            var _result = await BaseService.InsertAsync(_authList).ConfigureAwait(false);
            return this.Result(_result);
        }
    }
}
