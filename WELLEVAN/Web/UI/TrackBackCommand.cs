/*
 * Carries out one trackback admin action against the request of the page that hosts a callback.
 * Excute stores that request, hands this command to a TrackBackPresenter as its Action and calls
 * OnActionLoaded, then dispatches on the Action given to the constructor. Delete removes the id in
 * form field "id", DeleteMulit removes each id in the comma list "Ids", and Insert does nothing.
 * Each delete sets keyID and raises DataDelete with a null sender and null arguments. The other
 * three events are exposed but never raised here.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Data;
    using WELLEVAN.Views;
    using WELLEVAN.WebControls.UI;

    public class TrackBackCommand : ICommand, IAction<WELLEVAN.Entity.TrackBack>
    {
        private int _keyID;
        private WELLEVAN.Entity.TrackBack _entity;
        private TrackBackPresenter _presenter;
        private EventHandler _dataDelete;
        private EventHandler _dataInsert;
        private EventHandler _dataSelectSingle;
        private EventHandler _dataUpdate;
        private Action act;
        private CallBackBase callback;
        private System.Web.HttpRequest request;
        public event EventHandler DataDelete
        {
            add
            {
                this._dataDelete += value;
            }
            remove
            {
                this._dataDelete -= value;
            }
        }

        public event EventHandler DataInsert
        {
            add
            {
                this._dataInsert += value;
            }
            remove
            {
                this._dataInsert -= value;
            }
        }

        public event EventHandler DataSelectSingle
        {
            add
            {
                this._dataSelectSingle += value;
            }
            remove
            {
                this._dataSelectSingle -= value;
            }
        }

        public event EventHandler DataUpdate
        {
            add
            {
                this._dataUpdate += value;
            }
            remove
            {
                this._dataUpdate -= value;
            }
        }

        /// <summary>
        /// The request is not read until Excute, so construction needs only the action and the
        /// callback control.
        /// </summary>
        public TrackBackCommand(Action act, CallBackBase callBack)
        {
            this.act = act;
            this.callback = callBack;
        }

        private void DeleteAction()
        {
            this.keyID = Convert.ToInt32(this.request.Form["id"]);
            // keyID is set before the event is raised, since the event itself carries no data.
            this._dataDelete(null, null);
        }

        private void DeleteMulitTrackback()
        {
            string ids = this.request.Form["Ids"];
            // For Ids "3,7,9" the event is raised three times, with keyID 3, 7 and 9; an empty
            // entry, such as one from a trailing comma, makes int.Parse throw.
            foreach (string id in ids.Split(new char[] { ',' }))
            {
                this.keyID = int.Parse(id);
                this._dataDelete(null, null);
            }
        }

        public void Excute()
        {
            // The request must be captured first, because both delete helpers read their form
            // fields from it.
            this.request = this.callback.Page.Request;
            this.PresenterInit();
            switch (this.act)
            {
                case Action.Insert:
                    return;

                case Action.DeleteMulit:
                    this.DeleteMulitTrackback();
                    return;

                case Action.Delete:
                    this.DeleteAction();
                    return;
            }
        }

        public WELLEVAN.Entity.TrackBack Entity
        {
            get
            {
                return this._entity;
            }
            set
            {
                this._entity = value;
            }
        }

        private void PresenterInit()
        {
            this.Presenter.OnActionLoaded();
        }

        public TrackBackPresenter Presenter
        {
            get
            {
                // Created once and reused, but its Action is reassigned to this command on every
                // access.
                if (this._presenter == null)
                {
                    this._presenter = new TrackBackPresenter();
                }
                this._presenter.Action = this;
                return this._presenter;
            }
        }

        public int keyID
        {
            get
            {
                return this._keyID;
            }
            set
            {
                this._keyID = value;
            }
        }
    }
}
