/*
 * Adjusts trackback counters when a trackback is added or removed: constructing it with true adds
 * one and false subtracts one, on both the article with the trackback's LogID and the blog-wide
 * PingTrackCount.
 */
using WELLEVAN.Entity;


namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 类功能说明。TrackBack的业务层处理
    /// </summary>
    public class TrackBackFacade
    {
        TrackBack tb = null;

        public TrackBackFacade(TrackBack tb,bool addordelete)
        {
            this.tb = tb;
            UpdateWhenDeleteInsert(addordelete);
        }

        public void UpdateWhenDeleteInsert(bool addordelete)
        {
            int change = 1;
            //发布的时候为1，删除为-1
            if (!addordelete) change = -1;
            Article art = ArticleData.GetArticleByID(tb.LogID);
            //对应文章的引用计数加1
            art.TrackBackCount += change;
            //在Blodinfo中的Pingtrack计数加1
            BlogInfo.Instance().PingTrackCount +=change;
        }
    }
}
