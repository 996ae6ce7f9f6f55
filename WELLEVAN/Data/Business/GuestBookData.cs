/*
 * Passes straight through to DbProvider: the list is copied into a new List<GuestBook> on each
 * call, and single entries come back as the provider returns them.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 留言：留言的添加、修改、删除直接经 DbProvider 进行，所以这里不缓存，每次读数据库。
    /// </summary>
    public class GuestBookData
    {
        public static List<GuestBook> GetPageGuestBook()
        {
            return new List<GuestBook>(DbProvider.Instance().GetGuestBook());
        }

        public static GuestBook GetGuestBookByID(int keyID)
        {
            return DbProvider.Instance().GetGuestBookByID(keyID);
        }
    }
}
