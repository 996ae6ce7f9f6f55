/*
 * Saves smiley edits for the admin pages. Insert updates existing smileys from parallel
 * comma-separated lists and may add one new smiley; Delete removes smileys by ID. This command
 * writes through SmileData directly. The presenter is still initialized first, while Entity, keyID
 * and the Data* events are not touched here.
 */
using System;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Views;

namespace WELLEVAN.Web.UI
{
    public class SmileCommand : ICommand, IAction<WELLEVAN.Entity.Smile>
    {
        private SmilePresenter _presenter;
        private Action act;
        private String[] parameters;

        #region IAction<Entity.Smile> Members

        /// <summary>
        /// Creates the presenter once and re-points its Action at this command on every access.
        /// </summary>
        public SmilePresenter Presenter
        {
            get
            {
                if (_presenter == null)
                    _presenter = new SmilePresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }

        private void PresenterInit()
        {
            Presenter.OnActionLoaded();
        }

        #endregion

        public SmileCommand(Action act, String[] parameters)
        {
            this.act = act;
            this.parameters = parameters;
        }

        public void Excute()
        {
            PresenterInit();
            switch (act)
            {
                case Action.Insert:

                    // parameters[1] holds the IDs, [2] the image names and [3] the codes, matched
                    // by position. An empty ID list is skipped because splitting "" yields one
                    // empty string, which Convert.ToInt32 would reject.
                    if (parameters[1].Length > 0)
                    {
                        String[] keyIDArray = parameters[1].Split(new char[] {','});
                        // Values are split on commas before they are unescaped, so an escaped
                        // comma survives inside a value: "a%2Cb" becomes "a,b". The image and code
                        // lists need at least as many entries as the ID list.
                        String[] imageArray = Array.ConvertAll(parameters[2].Split(new char[] {','}), Uri.UnescapeDataString);
                        String[] codeArray = Array.ConvertAll(parameters[3].Split(new char[] {','}), Uri.UnescapeDataString);

                        for (int i = 0; i < keyIDArray.Length; i++)
                        {
                            Entity.Smile smile = new Entity.Smile();
                            smile.SmID = System.Convert.ToInt32(keyIDArray[i]);
                            smile.Image = imageArray[i];
                            smile.Code = codeArray[i];

                            SmileData.UpdateSmile(smile);
                        }
                    }

                    // A fifth entry holds the new smiley as "code,image": ":-),smile.gif" gives
                    // Code ":-)" and Image "smile.gif".
                    if (parameters.Length > 4)
                    {
                        String[] array = Array.ConvertAll(parameters[4].Split(new char[] {','}), Uri.UnescapeDataString);

                        WELLEVAN.Entity.Smile newSmile = new Entity.Smile();
                        newSmile.Code = array[0];
                        newSmile.Image = array[1];

                        SmileData.InsertSmile(newSmile);
                    }

                    break;
                case Action.Delete:

                    // Index 0 is skipped and every later entry is one smiley ID to delete, so an
                    // array of length 1 deletes nothing.
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (i > 0)
                        {
                            SmileData.DeleteSmile(Convert.ToInt32(parameters[i]));
                        }
                    }

                    break;
            }
        }


        #region ICommand 成员

        private WELLEVAN.Entity.Smile _entity;

        public WELLEVAN.Entity.Smile Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        private int _keyID;

        public int keyID
        {
            get { return _keyID; }
            set { _keyID = value; }
        }

        public event EventHandler DataInsert;

        public event EventHandler DataUpdate;

        public event EventHandler DataDelete;

        public event EventHandler DataSelectSingle;

        #endregion
    }
}
