/*
 * Applies category edits sent as a string array: depending on the Action it saves or adds
 * categories, deletes them, or moves them. It talks to CategoryPresenter only through events
 * raised with null arguments, placing the data in keyID, Entity and MoveCatList just before each
 * event.
 */
using System;
using System.Text;
using WELLEVAN.Entity;
using WELLEVAN.Views;

namespace WELLEVAN.Web.UI
{
    public class CategoryCommand : ICommand, ICategoryAction, IAction<Category>
    {
        private CategoryPresenter _presenter;
        private Action act;
        private string[] parameters;
        private Category _entity;
        private int _keyID;
        private string _moveCatList;

        public event EventHandler DataInsert;
        public event EventHandler DataUpdate;
        public event EventHandler DataDelete;
        public event EventHandler DataMove;
        public event EventHandler DataSelectSingle;

        /// <summary>
        /// Lazily creates the presenter and reattaches this object as its Action on every read.
        /// </summary>
        public CategoryPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                    _presenter = new CategoryPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }

        private void PresenterInit()
        {
            Presenter.OnActionLoaded();
        }

        public CategoryCommand(Action act, string[] parameters)
        {
            this.act = act;
            this.parameters = parameters;
        }

        public void Excute()
        {
            // Runs before any branch because each branch raises the Data* events directly, which
            // needs handlers attached by then. Update maps to moving, and other actions do nothing
            // further.
            PresenterInit();
            switch (act)
            {
                case Action.Insert:
                    saveCategory();
                    break;

                case Action.Delete:
                    deleteCategory();
                    break;

                case Action.Update:
                    moveCategory();
                    break;
            }
        }

        /// <summary>
        /// parameters[1] to [5] are parallel comma lists of ids, escaped names, hidden flags,
        /// locked flags and orders. An empty id list skips updates, and parameters[6], if present,
        /// describes a new category.
        /// </summary>
        private void saveCategory()
        {
            if (parameters[1].Length > 0)
            {
                string[] ids = parameters[1].Split(',');
                // Names are unescaped after splitting, so "Tech%2CNews,Life" gives "Tech,News" and
                // "Life".
                string[] names = Array.ConvertAll(parameters[2].Split(','), Uri.UnescapeDataString);
                string[] hiddens = parameters[3].Split(',');
                string[] lockeds = parameters[4].Split(',');
                string[] orders = parameters[5].Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    // Each category is loaded through DataSelectSingle into Entity, overwritten
                    // field by field, then written back by DataUpdate.
                    keyID = Convert.ToInt32(ids[i]);
                    DataSelectSingle(null, null);
                    Category category = Entity;
                    category.CategoryID = Convert.ToInt32(ids[i]);
                    category.Name = names[i];
                    category.Hidden = bool.Parse(hiddens[i]);
                    category.Locked = bool.Parse(lockeds[i]);
                    category.Order = int.Parse(orders[i]);
                    DataUpdate(null, null);
                }
            }
            if (parameters.Length > 6)
                addCategory();
        }

        private void addCategory()
        {
            Category category = new Category();
            // Holds name, hidden, locked and order, all unescaped, for example
            // "New,false,false,3".
            string[] values = Array.ConvertAll(parameters[6].Split(','), Uri.UnescapeDataString);
            category.Name = values[0];
            category.Hidden = bool.Parse(values[1]);
            category.Locked = bool.Parse(values[2]);
            category.Order = Convert.ToInt32(values[3]);
            Entity = category;
            DataInsert(null, null);
        }

        private void deleteCategory()
        {
            // Every element from index 1 on is an id, and each is deleted by its own DataDelete.
            for (int i = 1; i < parameters.Length; i++)
            {
                keyID = Convert.ToInt32(parameters[i]);
                DataDelete(null, null);
            }
        }

        private void moveCategory()
        {
            StringBuilder list = new StringBuilder();
            // The middle elements become MoveCatList and the last one is keyID:
            // {"m","4","9","2","15"} gives "4,9,2" and 15.
            for (int i = 1; i < parameters.Length - 1; i++)
            {
                list.Append(parameters[i]);
                if (i < parameters.Length - 2)
                    list.Append(",");
            }
            keyID = Convert.ToInt32(parameters[parameters.Length - 1]);
            MoveCatList = list.ToString();
            DataMove(null, null);
        }

        public Category Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        public int keyID
        {
            get { return _keyID; }
            set { _keyID = value; }
        }

        public string MoveCatList
        {
            get { return _moveCatList; }
            set { _moveCatList = value; }
        }
    }
}
