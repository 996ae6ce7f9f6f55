namespace WELLEVAN.Entity
{
    /// <summary>
    /// 友情链接类型 (DbProvider.GetLinks 的参数)
    /// </summary>
    public enum LinkItemType
    {
    }
}
