/*
 * Saves widget edits through the presenter's events. Insert first rewrites every listed widget,
 * then adds a new one when an eighth parameter is present; Delete removes widgets by ID. Loads,
 * updates and deletes identify the target through keyID, while the widget itself travels in
 * Entity. Each of these values is set just before its event is raised, and PresenterInit runs
 * first because the events are raised without a null check.
 */
using System;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Views.Admin;

namespace WELLEVAN.Web.UI
{
    public class WidgetCommand : ICommand, IAction<WELLEVAN.Entity.Widget>
    {
        private WidgetPresenter _presenter;
        private Action act;
        private String[] parameters;

        #region IAction<Entity.Widget> Members

        /// <summary>
        /// Creates the presenter once and re-points its Action at this command on every access.
        /// </summary>
        public WidgetPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                    _presenter = new WidgetPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }

        private void PresenterInit()
        {
            Presenter.OnActionLoaded();
        }

        #endregion

        public WidgetCommand(Action act, String[] parameters)
        {
            this.act = act;
            this.parameters = parameters;
        }

        public void Excute()
        {
            PresenterInit();
            switch (act)
            {
                // An insert request always carries the update lists too; when no new widget is
                // sent, it only saves the edits.
                case Action.Insert:

                    UpdateAction();
                    if (parameters.Length > 7)
                    {
                        InsertAction();
                    }

                    break;
                case Action.Delete:

                    DeleteAction();

                    break;
            }
        }

        private void DeleteAction()
        {
            // Entry 0 is skipped. Each later entry is one widget ID, which is placed in keyID
            // before DataDelete is raised for it.
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i > 0)
                {
                    this.keyID = Convert.ToInt32(parameters[i]);
                    DataDelete(null, null);
                }
            }
        }

        /// <summary>
        /// parameters[7] holds five escaped, comma-separated fields in fixed order: hidden, type,
        /// title, name, order. "false,1,My%20Links,links,3" gives Hidden false, Type 1, Title "My
        /// Links", Name "links" and Order 3. Hidden must read true or false, because
        /// Convert.ToBoolean rejects forms such as 1.
        /// </summary>
        private void InsertAction()
        {
            String[] values = Array.ConvertAll(parameters[7].Split(new char[] {','}), Uri.UnescapeDataString);

            WELLEVAN.Entity.Widget e = new WELLEVAN.Entity.Widget();

            e.Hidden = Convert.ToBoolean(values[0]);
            e.Type = Convert.ToInt32(values[1]);
            e.Title = values[2];
            e.Name = values[3];
            e.Order = Convert.ToInt32(values[4]);
            e.InstallTime = System.DateTime.Now;
            e.Content = string.Empty;

            this.Entity = e;
            DataInsert(null, null);
        }

        /// <summary>
        /// parameters[1] to [6] are parallel lists of IDs, hidden flags, types, titles, names and
        /// orders, matched by position. Every list needs at least as many entries as the ID list,
        /// and an empty ID list skips the update.
        /// </summary>
        private void UpdateAction()
        {
            if (parameters[1].Length > 0)
            {
                String[] hiddenArray = parameters[2].Split(new char[] {','});
                String[] typeArray = parameters[3].Split(new char[] {','});
                // Only titles and names are unescaped after the split, so only these two may
                // contain escaped commas.
                String[] titleArray = Array.ConvertAll(parameters[4].Split(new char[] {','}), Uri.UnescapeDataString);
                String[] nameArray = Array.ConvertAll(parameters[5].Split(new char[] {','}), Uri.UnescapeDataString);
                String[] orderArray = parameters[6].Split(new char[] {','});

                String[] keyIDArray = parameters[1].Split(new char[] {','});

                for (int i = 0; i < keyIDArray.Length; i++)
                {
                    this.keyID = Convert.ToInt32(keyIDArray[i]);
                    // DataSelectSingle must fill Entity for the current keyID. The loaded widget
                    // is then edited in place, so its Content and InstallTime keep their stored
                    // values.
                    DataSelectSingle(null, null);

                    WELLEVAN.Entity.Widget e = this.Entity;

                    e.Hidden = Convert.ToBoolean(hiddenArray[i]);
                    e.Type = Convert.ToInt32(typeArray[i]);
                    e.Title = titleArray[i];
                    e.Name = nameArray[i];
                    e.Order = Convert.ToInt32(orderArray[i]);

                    DataUpdate(null, null);
                }
            }
        }

        #region ICommand 成员

        private WELLEVAN.Entity.Widget _entity;

        public WELLEVAN.Entity.Widget Entity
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
