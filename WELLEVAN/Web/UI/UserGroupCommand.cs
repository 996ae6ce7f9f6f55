/*
 * Applies user-group edits from a string array through UserGroupPresenter events. Insert first
 * rewrites the listed groups and then adds one if a fifth element exists, and Delete removes each
 * listed id. Only Insert and Delete are handled.
 */
using System;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Views.Admin;

namespace WELLEVAN.Web.UI
{
    public class UserGroupCommand : ICommand, IAction<UserGroup>
    {
        private UserGroupPresenter _presenter;
        private Action act;
        private string[] parameters;
        private UserGroup _entity;
        private int _keyID;

        public event EventHandler DataInsert;
        public event EventHandler DataUpdate;
        public event EventHandler DataDelete;
        public event EventHandler DataSelectSingle;

        /// <summary>
        /// Lazily creates the presenter and reattaches this object as its Action on every read.
        /// </summary>
        public UserGroupPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                    _presenter = new UserGroupPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }

        private void PresenterInit()
        {
            Presenter.OnActionLoaded();
        }

        public UserGroupCommand(Action act, string[] parameters)
        {
            this.act = act;
            this.parameters = parameters;
        }

        public void Excute()
        {
            // Runs first because the actions below raise the Data* events directly. Other Action
            // values do nothing further.
            PresenterInit();
            switch (act)
            {
                case Action.Insert:
                    UpdateAction();
                    if (parameters.Length > 4)
                        InsertAction();
                    break;

                case Action.Delete:
                    DeleteAction();
                    break;
            }
        }

        private void InsertAction()
        {
            // parameters[4] is "name,rights", and both parts are unescaped.
            string[] values = Array.ConvertAll(parameters[4].Split(','), Uri.UnescapeDataString);
            UserGroup group = new UserGroup();
            group.Name = values[0];
            group.Rights = values[1];
            Entity = group;
            DataInsert(null, null);
        }

        private void DeleteAction()
        {
            // Every element from index 1 on is a group id, and each is removed by its own
            // DataDelete.
            for (int i = 1; i < parameters.Length; i++)
            {
                keyID = Convert.ToInt32(parameters[i]);
                DataDelete(null, null);
            }
        }

        private void UpdateAction()
        {
            // parameters[1] to [3] are parallel comma lists of ids, escaped names and rights.
            // Rights are not unescaped, and the names and rights lists each need at least as many
            // entries as the ids.
            string[] ids = parameters[1].Split(',');
            string[] names = Array.ConvertAll(parameters[2].Split(','), Uri.UnescapeDataString);
            string[] rights = parameters[3].Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                // Each group is loaded via DataSelectSingle into Entity, overwritten, then saved
                // by DataUpdate.
                keyID = Convert.ToInt32(ids[i]);
                DataSelectSingle(null, null);
                UserGroup group = Entity;
                group.GroupID = Convert.ToInt32(ids[i]);
                group.Name = names[i];
                group.Rights = rights[i];
                DataUpdate(null, null);
            }
        }

        public UserGroup Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        public int keyID
        {
            get { return _keyID; }
            set { _keyID = value; }
        }
    }
}
