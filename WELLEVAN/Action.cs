/*
 * Three distinct values, insert 0, update 1 and delete 2, plus two aliases.
 */
namespace WELLEVAN
{
    /// <summary>
    /// 验证器的操作类型。有的代码写小写，有的写大写，两种写法取同一值。
    /// </summary>
    public enum Action
    {
        insert,
        update,
        delete,
        Update = update,
        Delete = delete
    }
}
