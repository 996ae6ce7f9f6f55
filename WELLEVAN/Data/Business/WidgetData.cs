/*
 * Keeps the widget list as one cached entry filled from DbProvider, answers ID lookups from it,
 * and after each write to the database removes WidgetKey so the next read reloads it.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 侧栏部件：整个列表缓存，写入后清除。
    /// </summary>
    public class WidgetData
    {
        private static readonly string WidgetKey = "WidgetKey";

        public static List<Widget> GetWidget()
        {
            ContentCache cache = ContentCache.Instantiate();
            List<Widget> list = (List<Widget>)cache[WidgetKey];
            if (list == null)
            {
                list = new List<Widget>(DbProvider.Instance().GetWidget());
                cache.Insert(WidgetKey, list, CacheDuration.Long);
            }
            return list;
        }

        /// <summary>
        /// 没有该部件时为 null
        /// </summary>
        public static Widget GetWidgetByID(int keyID)
        {
            // The match is the cached Widget itself; changing its fields without UpdateWidget
            // changes only the cached copy until WidgetKey is removed.
            return GetWidget().Find(w => w.WidgetID == keyID);
        }

        /// <summary>
        /// 插入后 objWidget.WidgetID 为新 ID
        /// </summary>
        public static void InsertWidget(Widget objWidget)
        {
            // The provider's return value replaces any WidgetID the caller had set.
            objWidget.WidgetID = DbProvider.Instance().InsertWidget(objWidget);
            ContentCache.Instantiate().Remove(WidgetKey);
        }

        public static void UpdateWidget(Widget entity)
        {
            DbProvider.Instance().UpdateWidget(entity);
            ContentCache.Instantiate().Remove(WidgetKey);
        }

        public static void DeleteWidget(int pluginID)
        {
            DbProvider.Instance().DeleteWidget(pluginID);
            ContentCache.Instantiate().Remove(WidgetKey);
        }
    }
}
