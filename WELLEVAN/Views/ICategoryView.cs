/*
 * Contract for a view exposing a settable list of categories.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public interface  ICategoryView
    {
        List<Category> CatList { get; set; }
    }
}
