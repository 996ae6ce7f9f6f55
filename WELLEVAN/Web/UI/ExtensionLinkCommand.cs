/*
 * Applies batch changes to extension links, described by a string array, and acts as the view for
 * ExtensionLinkPresenter. Excute first calls the presenter's OnActionLoaded, then raises data
 * events, passing data through the Entity and keyID properties. The events are raised with no null
 * check, so handlers must be attached by the time OnActionLoaded returns. Slot 0 of the array is
 * never read. For Insert, slots 1–5 hold parallel comma lists of ids, names, urls, extensions and
 * orders, and slot 6 optionally holds one new row.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Entity;
    using WELLEVAN.Views;
    using WELLEVAN.Views.Admin;

    

    public class ExtensionLinkCommand : ICommand,WELLEVAN.Views.IAction<WELLEVAN.Entity.ExtensionLink>
    {
        private WELLEVAN.Views.Admin.ExtensionLinkPresenter _presenter;
        private Action act;
        private string[] parameters;
        private WELLEVAN.Entity.ExtensionLink _entity;
        private int _keyID;     
        
        #region Implementation of IAction<T> Interface members.
        /// <summary>
        /// 插入实体事件(同时也是获取插入的Entity实体时触发事件)
        /// </summary>
        public event System.EventHandler DataInsert;
        /// <summary>
        /// 处理更新实体事件,同时也是获取更新的Entity实体时触发的事件
        /// </summary>
        public event System.EventHandler DataUpdate;
        /// <summary>
        /// 当用户删除实体时触发的事件
        /// </summary>
        public event System.EventHandler DataDelete;
        /// <summary>
        /// 当用户要求获取一个实体数据时触发的事件
        /// </summary>
        public event System.EventHandler DataSelectSingle;

        public WELLEVAN.Views.Admin.ExtensionLinkPresenter Presenter
        {
            get
            {
                // The presenter is created once, but Action is reassigned on every read, so it
                // always points back at this command.
                if (_presenter == null)
                    _presenter = new WELLEVAN.Views.Admin.ExtensionLinkPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }
        #endregion
        
        ///
        ///初始化Presenter
        ///
        private void PresenterInit()
        {
            Presenter.OnActionLoaded();
             
        }

        public ExtensionLinkCommand(Action act,string[] parameters)
        {
            this.act=act;
            this.parameters = parameters;
        }
        public void Excute()
        {
            PresenterInit();
            // Insert first updates existing rows and adds a new row only when slot 6 exists.
            // Actions other than Insert and Delete do nothing after presenter setup.
            switch(act)
            {
                case Action.Insert:
                    UpdateAction();
                    if(parameters.Length>6)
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
            // Every element after index 0 is an id, e.g. {"x","3","7"} raises DataDelete for ids 3
            // and 7.
            for(int i=0;i<parameters.Length;i++)
            {
                if(i>0)
                {
                    keyID = Convert.ToInt32(parameters[i]);
                    this.DataDelete(null, null);
                }
            }
        }
        private void InsertAction()
        {
            // The row's fields are URL-escaped and comma-joined as name,url,extensions,order, so a
            // comma inside a field survives; the order field must parse as an integer.
            string[] newInsert = Array.ConvertAll(parameters[6].Split(','), Uri.UnescapeDataString)
                ;
            ExtensionLink entity = new ExtensionLink();
            entity.LinkName = newInsert[0];
            entity.LinkURL = newInsert[1];
            entity.Extensions = newInsert[2];
            entity.Order = Convert.ToInt32(newInsert[3]);
            // New links added here always get Type 1.
            entity.Type = 1;
            this.Entity = entity;
            this.DataInsert(null, null);
        }
        private void UpdateAction()
        {
            // An empty id list skips all updates; otherwise parameters must reach index 5.
            if (parameters[1].Length > 0)
            {
                // The lists line up by position, so each one needs at least as many entries as
                // ids. For example, ids "4,9" with names "a,b" gives id 4 the name "a" and id 9
                // the name "b".
                string[] names = Array.ConvertAll(parameters[2].Split(','), Uri.UnescapeDataString);
                string[] urls = Array.ConvertAll(parameters[3].Split(','), Uri.UnescapeDataString);
                string[] extensions = Array.ConvertAll(parameters[4].Split(','), Uri.UnescapeDataString);
                string[] orders = parameters[5].Split(',');
                string[] ids = parameters[1].Split(',');

                for (int i = 0; i < ids.Length; i++)
                {
                    keyID = Convert.ToInt32(ids[i]);
                    // The entity is read straight after the event, so the DataSelectSingle handler
                    // must load the record for keyID into Entity; that object is edited in place,
                    // then DataUpdate is raised.
                    this.DataSelectSingle(null, null); //先设置好要更新的实体
                    WELLEVAN.Entity.ExtensionLink entity = this.Entity;
                    entity.LinkName = names[i];
                    entity.LinkURL = urls[i];
                    entity.Extensions = extensions[i];
                    entity.Order = Convert.ToInt32(orders[i]);
                    this.DataUpdate(null, null);
                }
            }
        }
        /// <summary>
        /// Shared slot: the command sets it before DataInsert, and event handlers fill it on
        /// DataSelectSingle.
        /// </summary>
        public WELLEVAN.Entity.ExtensionLink Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        /// <summary>
        /// Holds the id that the next DataSelectSingle or DataDelete refers to.
        /// </summary>
        public int keyID
        {
            get { return _keyID; }
            set
            {
               
                _keyID = value;
            }
        }


    }
}
