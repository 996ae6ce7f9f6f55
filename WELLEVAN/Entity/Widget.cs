/*
 * Property bag for one sidebar widget with display, ordering and installation fields. Content is a
 * free-form string, and Type, Order and Rate are plain integers whose meaning is not enforced
 * here.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 侧栏插件 (blog_Widget)
    /// </summary>
    public class Widget
    {
        public int WidgetID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public bool Hidden { get; set; }
        public int Type { get; set; }
        public int Order { get; set; }
        public int Rate { get; set; }
        public DateTime InstallTime { get; set; }
        public bool IsInstall { get; set; }
        public string Content { get; set; }
    }
}
