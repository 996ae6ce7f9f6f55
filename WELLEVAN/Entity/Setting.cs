namespace WELLEVAN.Entity
{
    /// <summary>
    /// 站点设置 (blog_Settings). Type 为 0 时值在 Value0, 否则在 Value1.
    /// </summary>
    public class Setting
    {
        public string Name { get; set; }
        public int Type { get; set; }
        public int Value0 { get; set; }
        public string Value1 { get; set; }
    }
}
