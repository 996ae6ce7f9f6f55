namespace WELLEVAN
{
    /// <summary>
    /// 缓存时长（秒）
    /// </summary>
    public enum CacheDuration
    {
        Medium = 600,
        Long = 3600
    }
}
