using System.Collections.Generic;

namespace WELLEVAN.Data.Business
{
	public class TrackBackData
	{
		static readonly string TrackBackKey = "TrackBackKey";

		
		/// <summary>
		/// 得到引用列表
		/// </summary>
		/// <returns></returns>
		public static List<WELLEVAN.Entity.TrackBack> GetTrackBack()
		{
			ContentCache cache = ContentCache.Instantiate();
			// Callers get and change this same cached list instance.
			List<WELLEVAN.Entity.TrackBack> tbs = (List<WELLEVAN.Entity.TrackBack>)cache[TrackBackKey];

			if (tbs == null)
			{
				tbs = new List<WELLEVAN.Entity.TrackBack>(DbProvider.Instance().GetTrackBack());
                
                if (tbs != null)
				    cache.Insert(TrackBackKey, tbs, CacheDuration.Long);
			}

			return tbs;

		}

		public static WELLEVAN.Entity.TrackBack GetTrackBackByID(int id)
		{
			return GetTrackBack().Find(t => t.ID == id);
		}

        public static WELLEVAN.Entity.TrackBack GetTrackBackByName(string title, string excerpt)
        {
            return GetTrackBack().Find(t => t.Title == title && t.Excerpt == excerpt);
        }
		
		/// <summary>
		/// 插入引用
		/// </summary>
		/// <param name="tb"></param>
		public static void InsertTrackBack(WELLEVAN.Entity.TrackBack tb)
		{
			// The list is read before the database insert, so a list loaded here does not hold tb yet.
			List<WELLEVAN.Entity.TrackBack> tbs = GetTrackBack();
			DbProvider.Instance().InsertTrackBack(tb);
			// Adds to the front of the shared cached list, so readers see the newest entry first
			// without reloading from the database.
			tbs.Insert(0, tb);			
			
			new TrackBackFacade(tb, true);	//外观模式 记录更新状态

		}
		
		/// <summary>
		/// 删除引用
		/// </summary>
		/// <param name="id"></param>
		public static void DeleteTrackBack(int id)
		{
			// The lookup runs before the database delete, so an expired list reloads with the entry
			// still in it; an unknown id changes no counter.
			WELLEVAN.Entity.TrackBack tb = GetTrackBackByID(id);
			DbProvider.Instance().DeleteTrackBack(id);
			if (tb != null)
				new TrackBackFacade(tb, false);			//外观模式 记录更新状态
			GetTrackBack().Remove(tb);

		}

	}
}
