/*
 * Saves or deletes word filters from the string parameters; index 0 is not read. Saving updates
 * each filter whose ID appears in the ID list, taking its fields from the parallel lists at the
 * same position. It then inserts one new filter when parameter 6 is non-empty. Deleting removes
 * every ID from index 1 onward.
 */
using System;
using WELLEVAN.Data;
using WELLEVAN.Entity;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 过滤词命令
    /// 保存: [1] ids, [2] texts, [3] replaces, [4] regexps, [5] modes (逗号分隔), [6] 新增 "text,replace,regexp,mode"；值中的逗号、% 写作 %2C、%25
    /// 删除: [1..n] ids
    /// </summary>
    public class WordFilterCommand : ICommand
    {
        private Action act;
        private String[] parameters;

        public WordFilterCommand(Action act, String[] parameters)
        {
            this.act = act;
            this.parameters = parameters;
        }

        public void Excute()
        {
            switch (act)
            {
                case Action.Insert:
                    // Updates need all five lists and a non-empty ID list. The lists are matched
                    // by position, so each must hold at least as many items as the ID list.
                    if (parameters.Length > 5 && parameters[1].Length > 0)
                    {
                        String[] keyIDArray = parameters[1].Split(',');
                        // Text and replacement are unescaped only after splitting, so an escaped
                        // comma (%2C) stays inside a single value.
                        String[] textArray = Array.ConvertAll(parameters[2].Split(','), Uri.UnescapeDataString);
                        String[] replaceArray = Array.ConvertAll(parameters[3].Split(','), Uri.UnescapeDataString);
                        String[] regExpArray = parameters[4].Split(',');
                        String[] modeArray = parameters[5].Split(',');

                        for (int i = 0; i < keyIDArray.Length; i++)
                        {
                            WordFilter filter = DbProvider.Instance().GetWordFilterByID(Convert.ToInt32(keyIDArray[i]));
                            filter.Text = textArray[i];
                            filter.Replace = replaceArray[i];
                            // Convert.ToBoolean accepts only "True" or "False", in any letter
                            // case.
                            filter.RegExp = Convert.ToBoolean(regExpArray[i]);
                            filter.Mode = Convert.ToByte(modeArray[i]);
                            DbProvider.Instance().UpdateWordFilter(filter);
                        }
                    }

                    if (parameters.Length > 6 && parameters[6].Length > 0)
                    {
                        // For example, "bad,good,false,1" inserts a non-regex filter that replaces
                        // bad with good, with mode 1.
                        String[] array = Array.ConvertAll(parameters[6].Split(','), Uri.UnescapeDataString);

                        WordFilter newFilter = new WordFilter();
                        newFilter.Text = array[0];
                        newFilter.Replace = array[1];
                        newFilter.RegExp = Convert.ToBoolean(array[2]);
                        newFilter.Mode = Convert.ToByte(array[3]);
                        DbProvider.Instance().InsertWordFilter(newFilter);
                    }
                    break;
                case Action.Delete:
                    for (int i = 1; i < parameters.Length; i++)
                    {
                        DbProvider.Instance().DeleteWordFilter(Convert.ToInt32(parameters[i]));
                    }
                    break;
            }
        }
    }
}
