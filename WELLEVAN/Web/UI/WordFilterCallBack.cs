/*
 * Handles word filter callbacks: "wordFilter" renders wordFilter.ascx. "addWordFilter",
 * "deleteWordFilter" and "updateWordFilter" first change filters through DbProvider and then
 * render the same view into e.Output. Each filter has a match text, a replacement, a regex flag
 * and a byte mode.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.WebControls.UI;
    using System.Web.UI;

    public class WordFilterCallBack : CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            base.ExtendClientID = "textContent";
            base.Callback += new CallBackEventHanlder(this.WordFilterCallBack_Callback);
            base.OnLoad(e);
        }

        private void WordFilterCallBack_Callback(object sender, CallBackEventArgs e)
        {
            Control control = base.Page.LoadControl("Control/wordFilter.ascx");
            switch (e.Parameter)
            {
                case "addWordFilter":
                {
                    WordFilter filter = new WordFilter();
                    // Text and replacement are taken raw; Convert.ToBoolean accepts "true"/"false"
                    // in any case, and Convert.ToByte throws unless the mode is 0 to 255.
                    filter.Text = e.Parameters[1];
                    filter.Replace = e.Parameters[2];
                    filter.RegExp = Convert.ToBoolean(e.Parameters[3]);
                    filter.Mode = Convert.ToByte(e.Parameters[4]);
                    DbProvider.Instance().InsertWordFilter(filter);
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
                case "deleteWordFilter":
                {
                    // Index 0 is skipped; every later entry is a filter id to delete.
                    for (int i = 0; i < e.Parameters.Length; i++)
                    {
                        if (i > 0)
                        {
                            DbProvider.Instance().DeleteWordFilter(Convert.ToInt32(e.Parameters[i]));
                        }
                    }
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
                case "updateWordFilter":
                    // An empty id list means nothing is updated and nothing is rendered.
                    if (e.Parameters[1].Length > 0)
                    {
                        // Parallel comma lists indexed together. Text and replacement are
                        // URI-unescaped, so they may contain encoded commas; for example, text
                        // "a%2Cb" becomes "a,b". Regex flags go through bool.Parse, and a list
                        // shorter than the ids throws IndexOutOfRangeException.
                        string[] filterIds = e.Parameters[1].Split(new char[] { ',' });
                        string[] filterTexts = Array.ConvertAll(e.Parameters[2].Split(new char[] { ',' }), Uri.UnescapeDataString);
                        string[] filterReplaces = Array.ConvertAll(e.Parameters[3].Split(new char[] { ',' }), Uri.UnescapeDataString);
                        string[] filterRegExps = e.Parameters[4].Split(new char[] { ',' });
                        string[] filterModes = e.Parameters[5].Split(new char[] { ',' });
                        for (int j = 0; j < filterIds.Length; j++)
                        {
                            // The stored filter is loaded first so only the fields sent in the
                            // request change.
                            WordFilter wordFilterByID = DbProvider.Instance().GetWordFilterByID(Convert.ToInt32(filterIds[j]));
                            wordFilterByID.Text = filterTexts[j];
                            wordFilterByID.Replace = filterReplaces[j];
                            wordFilterByID.RegExp = bool.Parse(filterRegExps[j]);
                            wordFilterByID.Mode = Convert.ToByte(filterModes[j]);
                            DbProvider.Instance().UpdateWordFilter(wordFilterByID);
                        }
                        base.Controls.Add(control);
                        control.RenderControl(e.Output);
                    }
                    return;

                case "wordFilter":
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
            }
        }
    }
}
