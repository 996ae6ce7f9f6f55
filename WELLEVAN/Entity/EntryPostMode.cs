namespace WELLEVAN.Entity
{
    /// <summary>
    /// 日志的浏览模式 (log_mode)
    /// </summary>
    public enum EntryPostMode
    {
        Public = 1
    }
}
