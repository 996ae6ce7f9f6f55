/*
 * Fills the view's trackback list when the view initializes, and handles the delete action. The
 * list is narrowed by the view's category and article IDs when they are positive. Delete runs
 * TrackBackValidate on the stored trackback and removes it only if validation succeeds; otherwise
 * the error callback throws.
 */
using System;
using System.Collections.Generic;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Data;
using WELLEVAN.Validate;

namespace WELLEVAN.Views
{
    public class TrackBackPresenter : Presenter<ITrackBackView, IAction<TrackBack>>
    {
        #region 变量事件 event

        User currentUser = BlogInfo.Instance().CurrentUser;
        Right power = BlogInfo.Instance().CurrentUser.Group.Power;
        Dictionary<string, string> lang = Language.Instance().getLanguage();
        #endregion

        public override void OnViewInitialized()
        {
            base.OnViewInitialized();
            DataList();
        }

        public override void OnActionLoaded()
        {
            this.Action.DataDelete += new EventHandler(Action_DataDelete);
            base.OnActionLoaded();
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            // Copied to a local so that the lookup and the delete callback use the same ID.
            int keyID = this.Action.keyID;
            new TrackBackValidate(WELLEVAN.Action.delete, keyID).Validate(TrackBackData.GetTrackBackByID(keyID),
                delegate { TrackBackData.DeleteTrackBack(keyID); },
                delegate(string error) { throw new Exception(error); });
        }

        private void DataList()
        {
            List<TrackBack> trb = TrackBackData.GetTrackBack();
            if (View.catID > 0)
            {
                trb = trb.FindAll(delegate(TrackBack tb)
                {
                    return tb.Article.CategoryID ==View.catID;
                });
            }

            // Both filters can apply together: with catID 2 and logID 9, only trackbacks on
            // article 9 in category 2 remain.
            if (View.logID > 0)
            {
                trb = trb.FindAll(delegate(TrackBack tb)
                {
                    return tb.LogID == View.logID;
                });
            }
            View.tbList = trb;
        }
    }
}
