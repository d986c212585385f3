// Stand-in for the maker's Melriria.StringTool library: the files only name its namespace.
namespace Melriria.StringTool
{
}
