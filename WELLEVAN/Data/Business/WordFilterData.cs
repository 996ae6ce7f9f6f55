/*
 * Each access of the property queries DbProvider and builds a new list, so repeated reads repeat
 * the query.
 */
using System.Collections.Generic;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 过滤词：过滤词的修改直接经 DbProvider 进行，所以这里不缓存，每次读数据库。
    /// </summary>
    public class WordFilterData
    {
        public static List<WELLEVAN.Entity.WordFilter> WordFilter
        {
            get { return new List<WELLEVAN.Entity.WordFilter>(DbProvider.Instance().GetWordFilter()); }
        }
    }
}
