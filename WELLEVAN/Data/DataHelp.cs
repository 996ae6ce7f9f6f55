/*
 * Binds one page of an in-memory list to a Repeater. Each public method hands its typed list to
 * the generic Bind. Bind sets the pager's record count from the list, then copies out the slice
 * that the pager's StartRecordIndex and PageSize point at.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using WELLEVAN.Entity;

namespace WELLEVAN.Data
{
    /// <summary>
    /// 把整个列表按分页控件的当前页绑定到 Repeater
    /// </summary>
    public static class DataHelp
    {
        public static void GetUser(AspNetPager pager, Repeater repeater, List<User> list)
        {
            Bind(pager, repeater, list);
        }

        public static void GetTrackBack(AspNetPager pager, Repeater repeater, List<TrackBack> list)
        {
            Bind(pager, repeater, list);
        }

        public static void GetGuestBook(AspNetPager pager, Repeater repeater, List<GuestBook> list)
        {
            Bind(pager, repeater, list);
        }

        public static void GetComment(AspNetPager pager, Repeater repeater, List<Comment> list)
        {
            Bind(pager, repeater, list);
        }

        private static void Bind<T>(AspNetPager pager, Repeater repeater, List<T> list)
        {
            pager.RecordCount = list.Count;
            // StartRecordIndex counts from 1, so 1 is subtracted. For example, with 25 items,
            // StartRecordIndex 21 and PageSize 10, start is 20 and the count is min(10, 5), so the
            // last 5 items bind. Clamping to list.Count gives an empty page instead of a GetRange
            // exception when the index is past the end.
            int start = Math.Min(pager.StartRecordIndex - 1, list.Count);
            repeater.DataSource = list.GetRange(start, Math.Min(pager.PageSize, list.Count - start));
            repeater.DataBind();
        }
    }
}
