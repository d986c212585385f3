/*
 * View models sent to the client. They cover a list's page position, a menu node that nests child
 * nodes of its own type, the signed-in user with two separate menu lists, and a key/title pair for
 * picking employees.
 */
using System.Collections.Generic;

namespace OA.WebApi.ViewModles
{
    public class PaginationBase
    {
        /// <summary>
        /// In the tests Total counts every matching row or group, not only the ones on the page.
        /// For example, page 2 of size 2 over three groups returns one group with total 3.
        /// </summary>
        public PaginationBase(int pageNo, int pageSize, int total)
        {
            PageNo = pageNo;
            PageSize = pageSize;
            Total = total;
        }

        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public int Total { get; set; }
    }

    public class Menu
    {
        public string Title { get; set; }
        public string Key { get; set; }
        public string Component { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Children, Menu and MenuPop start as empty lists, so a node or user with nothing added
        /// serializes them as [] rather than null.
        /// </summary>
        public List<Menu> Children { get; set; } = new List<Menu>();
    }

    public class UserViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Avatar { get; set; }
        public int Status { get; set; }
        public string LastLoginIp { get; set; }
        public long LastLoginTime { get; set; }
        public long CreateTime { get; set; }
        public int Deleted { get; set; }
        public string RoleId { get; set; }
        public List<Menu> Menu { get; set; } = new List<Menu>();
        public List<Menu> MenuPop { get; set; } = new List<Menu>();
    }

    public class EmployeeSimpleInfo
    {
        public int Key { get; set; }
        public string Title { get; set; }
    }
}
