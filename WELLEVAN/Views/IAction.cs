/*
 * Declares two one-string callback delegates and a generic view contract holding an entity and
 * key, with insert, update, delete and single-select events.
 */
using System;

namespace WELLEVAN.Views
{
   public delegate void CallError(string error);
   public delegate void CallSuccess(string message);
   #region IAction
   public interface IAction<T>
   {
       T Entity { get; set; }
       int keyID { get; set; }
       event EventHandler DataInsert;
       event EventHandler DataUpdate;
       event EventHandler DataDelete;
       event EventHandler DataSelectSingle;
   }

   #endregion

}
