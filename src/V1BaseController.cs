/*
 * Provides a generic base controller for entities described by Ant table column attributes, plus a
 * field-based equality comparer and a Distinct extension built on it. Derived controllers set
 * BaseService, and ExportFactory for exports. They inherit paging, insert, update and a column
 * listing, while detail and delete answer 501 until overridden. ExportExcel turns the nested
 * column tree into a multi-row Excel header. GetMaxRowSpanByAnt measures the tree, GetCells lays
 * each column out on a row and column grid, and that grid is merged into spanning header cells and
 * sent with the data to the export factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using Melriria.DotNetCore.Tools;
using Melriria.DotNetCore.Tools.Offices;
using Melriria.DotNetCore.Tools.Offices.Core;

namespace OA.WebApi.Controllers.v1
{
    /// <summary>
    /// A header cell that remembers its column's DataIndex, so that grid cells can be matched to
    /// each other and to the data fields during export.
    /// </summary>
    public class CellData : Cell {
        public CellData(object value, int columnSpan = 1, int rowSpan = 1):base(value, columnSpan, rowSpan)
        {
                
        }

        public string DataIndex{ get; set;}
    }

    /// <summary>
    /// Compares items by a field picked through the supplied delegate, using that field type's
    /// default comparer for both equality and hash codes.
    /// </summary>
    public class Compare<T, TC> : System.Collections.Generic.IEqualityComparer<T>
    {
        System.Func<T, TC> _getField;

        public Compare(System.Func<T, TC> getfield)
        {
            _getField = getfield;
        }

        public bool Equals(T x, T y)
        {
            return EqualityComparer<TC>.Default.Equals(_getField(x), _getField(y));
        }

        public int GetHashCode(T obj)
        {
            return EqualityComparer<TC>.Default.GetHashCode(_getField(obj));
        }
    }

    public static class CommonHelper
    {
        /// <summary>
        /// Drops items whose picked field equals that of an earlier item; Distinct keeps the first
        /// one it meets.
        /// </summary>
        public static IEnumerable<T> MyDistinct<T, TC>(this IEnumerable<T> source, Func<T, TC> getfield)
        {
            return source.Distinct(new Compare<T, TC>(getfield));
        }
    }

    /// <summary>
    /// 用于继承 Ant规范 的子类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TParameters"></typeparam>
    [TxRoute(ApiVersion.v1)]
    public class V1BaseController<T, TParameters> : TxController, IAntAction<T, TParameters> where T : EntityBase, new() where TParameters : BaseQueryParameters
    {
        /// <summary>
        /// Must be assigned by the derived controller before ExportExcel runs, because it is
        /// dereferenced there.
        /// </summary>
        protected IExportFactory ExportFactory { get; set; }

        /// <summary>
        /// 表单列
        /// </summary>
        protected IEnumerable<AntTableColumnAttribute> AntColumns => new T().GetColumns();

        /// <summary>
        /// 业务处理对象
        /// </summary>
        protected BaseService<T> BaseService { get; set; }

        /// <summary>
        /// Ant表单
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, "Colunms")]
        public virtual IActionResult Colunms()
        {
            var _entity = new T();
            var ls = _entity.GetColumns();
            return ResultList(ls);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        [HttpGet]
        public virtual async Task<IActionResult> Get([FromQuery] TParameters parameters)
        {
            var _result = await BaseService.LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, null, null, false).ConfigureAwait(false);

            return ResultList(_result.Item1, pagination: new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
        
        /// <summary>
        /// 查询单条数据
        /// </summary>
        [HttpGet("{id}")]
        public virtual Task<IActionResult> Get(long id, string fields = null)
        {
            // Detail and delete answer 501 Not Implemented unless a derived controller overrides
            // them.
            return Task.FromResult<IActionResult>(StatusCode(StatusCodes.Status501NotImplemented));
        }

        /// <summary>
        /// 删除
        /// </summary>
        [HttpDelete]
        public virtual Task<IActionResult> Delete(long id)
        {
            return Task.FromResult<IActionResult>(StatusCode(StatusCodes.Status501NotImplemented));
        }
        
        /// <summary>
        /// 保存
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> Post(T model)
        {
            var _result = await BaseService.InsertReturnEntityAsync(model).ConfigureAwait(false);
            return Result(_result);
        }

        /// <summary>
        /// 更新
        /// </summary>
        [HttpPut]
        public virtual async Task<IActionResult> Put(T model)
        {
            var _result = await BaseService.UpdateAsync(model).ConfigureAwait(false);
            return Result(_result);
        }

        /// <summary>
        /// 根据ANT规则计算导出的数据数量
        /// </summary>
        /// <param name="antTables">ANT表格列配置</param>
        /// <param name="columnSpan">一级列表格数量</param>
        /// <param name="rowSpan">行数量</param>
        protected void GetMaxRowSpanByAnt(IEnumerable<AntTableColumnAttribute> antTables, ref int columnSpan, ref int rowSpan)
        {
            // Walks the tree recursively. Each non-empty level raises rowSpan to its largest
            // TreeLevel, and each null or empty list adds one to columnSpan, so columnSpan ends as
            // the leaf count. For A (level 1) and B (level 1) with children B1 and B2 (level 2),
            // starting from 0 and 1, the result is 3 and 2.
            if (antTables != null && antTables.Count() > 0)
            {
                if (antTables.Max(a => a.TreeLevel) > rowSpan)
                {
                    rowSpan = antTables.Max(a => a.TreeLevel);
                }

                foreach (var item in antTables)
                {
                    GetMaxRowSpanByAnt(item.Children, ref columnSpan, ref rowSpan);
                }
            }
            else
            {
                columnSpan++;
            }
        }

        /// <summary>
        /// 根据配置获取相应的Cell
        /// </summary>
        /// <param name="antTables">ANT表格列配置</param>
        /// <param name="cells">单元格</param>
        /// <param name="maxRowSpan">最大行数量</param>
        /// <param name="parentRowSpan">上级所占行数量</param>
        protected void GetCells(IEnumerable<AntTableColumnAttribute> antTables, ref List<CellData> cells, int maxRowSpan,int parentRowSpan)
        {
            if (antTables != null && antTables.Count() > 0)
            {
                
                foreach (var item in antTables)
                {
                    // y and yrowSpan measure this item's own subtree: its leaf count and its
                    // deepest level, which stays 1 for a leaf.
                    var y = 0;
                    var yrowSpan = 1;
                    GetMaxRowSpanByAnt(item.Children, ref y, ref yrowSpan);
                    // Turns subtree depth into the row this title sits on; with maxRowSpan 2, leaf
                    // A gets 2 and parent B gets 1.
                    yrowSpan = maxRowSpan - yrowSpan + 1;
                    // If that row lies directly below the parent's rows, one cell per leaf is
                    // placed on it, each in the row's next free column. Here ColumnSpan and
                    // RowSpan act as column and row positions, so B fills columns 2 and 3 of row
                    // 1.
                    if (yrowSpan - parentRowSpan == 1)
                    {
                        for (int x = 0; x < y; x++)
                        {
                            cells.Add(new CellData(
                                item.Title, cells.Where(a => a.RowSpan == yrowSpan).Count() + 1, yrowSpan)
                            {
                                DataIndex = item.DataIndex
                            });
                        }
                    }
                    else
                    {
                        // Otherwise the item fills every row from below its parent down to the
                        // last, all in one column; A lands in column 1 of rows 1 and 2.
                        int x = cells.Where(a => a.RowSpan == yrowSpan).Count() + 1;
                        for (int i = parentRowSpan; i < maxRowSpan; i++)
                        {
                            cells.Add(new CellData(
                                item.Title, x, i + 1)
                            {
                                DataIndex = item.DataIndex
                            });
                        }
                    }

                    // Children start below the rows this item used, so B1 and B2 go to row 2 at
                    // columns 2 and 3.
                    GetCells(item.Children, ref cells, maxRowSpan,parentRowSpan + yrowSpan);
                }
            }
        }

        /// <summary>
        /// 导出Excel
        /// <param name="list">数据</param>
        /// <param name="antTables">ANT配置信息</param>
        /// <param name="columnFields">指定导出的列</param>
        /// <param name="fileName">导出文件名称</param>
        /// </summary>
        protected async Task ExportExcel<TR>(IEnumerable<TR> list, IEnumerable<AntTableColumnAttribute> antTables = null,IEnumerable<string> columnFields = null,string fileName = "") where TR : class
        {
            var _ant = antTables ?? AntColumns;
            var maxColumnSpan = 0;
            var maxRowSpan = 1;
            GetMaxRowSpanByAnt(_ant, ref maxColumnSpan, ref maxRowSpan);
            var cellDatas = new List<CellData>();
            // cellDatas now holds the full grid; in the example row 1 is A, B, B and row 2 is A,
            // B1, B2.
            GetCells(_ant, ref cellDatas, maxRowSpan, 0);
            var dataIndexs = new List<string> { };
            Dictionary<int, List<Cell>> group = new Dictionary<int, List<Cell>>();
            // Each DataIndex is emitted once, on the first row it appears, as a Cell spanning as
            // many distinct columns and rows as its grid cells use. So A becomes 1 wide and 2
            // high, and B becomes 2 wide and 1 high.
            for (int i = 1; i <= maxRowSpan; i++)
            {
                if (!group.ContainsKey(i))
                {
                    group.Add(i, new List<Cell>());
                }
                foreach (var item in cellDatas.Where(a => a.RowSpan == i))
                {
                    if (!dataIndexs.Contains(item.DataIndex))
                    {
                        //如果导出的列不为空且不存在则跳过
                        if (columnFields != null && !columnFields.Contains(item.DataIndex)) {
                            // A skipped column is never added to dataIndexs, so it is also skipped
                            // on every lower row.
                            continue;
                        }
                        group[i].Add(new Cell(item.Value, 
                            cellDatas.Where(a => a.DataIndex == item.DataIndex).GroupBy(a => a.ColumnSpan).Count(),
                            cellDatas.Where(a => a.DataIndex == item.DataIndex).GroupBy(a => a.RowSpan).Count()
                        ));
                        dataIndexs.Add(item.DataIndex);
                    }
                }
            }

            var exportFactory = ExportFactory.Create(ExportFormat.Excel);
            for (int i = 1; i <= maxRowSpan; i++)
            {
                // Header rows are handed to Head in order, from row 1 down to maxRowSpan.
                exportFactory = exportFactory.Head(group[i].ToArray());
            }
            // Body columns are the DataIndex values of the last header row, narrowed by
            // columnFields when given, so the example exports A, B1 and B2 for each item in list.
            await exportFactory.HeadStyle(new CellStyle()
                {
                    Alignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    BackgroundColor = Color.Yellow,
                    FillPattern = FillPattern.SolidForeground,
                    FontSize = 10,
                    FontBoldWeight = 200,
                    IsWrap = false
                })
              .Body(list, cellDatas.Where(a => a.RowSpan == maxRowSpan && (columnFields == null || columnFields.Contains(a.DataIndex))).Select(m => m.DataIndex).ToArray())
              .BodyStyle(new CellStyle()
                {
                    BorderColor = Color.Black,
                    FontColor = Color.Black,
                    FontSize = 8,
                    IsWrap = false
                })
              .DownloadAsync(fileName).ConfigureAwait(false);
        }
    }
}
