namespace OA.Core.Entitys
{
    /// <summary>
    /// 实体基类；OA.Core.Entitys.{库名} 下的实体即该库的表
    /// </summary>
    public abstract class EntityBase
    {
    }
}
