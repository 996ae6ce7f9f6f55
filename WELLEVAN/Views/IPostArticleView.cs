/*
 * Contract for an article editing view: extends IErrorView with trackback flags, the current
 * article, a read-only action string and ID, and events for each article action.
 */
using System;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
   public interface IPostArticleView:IErrorView
    {
       bool enableTrackBack { get; set; }
       Article currentArticle { get; set; }
       string act { get;}
       int articleID { get ; }

       string ErrorMsg { get; set; }


       event EventHandler CheckActionError;
       event EventHandler PostArticle;
       event EventHandler EditArticle;
       event EventHandler DeleteArticle;
       event EventHandler InitArticle;

       bool trackAgain { get; set; }
    }
}
