/*
 * Extends IAction for categories with a MoveCatList string and a DataMove event.
 */
using System;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
   public interface ICategoryAction:IAction<Category>
    {
       string MoveCatList { get; set; }
       event EventHandler DataMove;
    }
}
