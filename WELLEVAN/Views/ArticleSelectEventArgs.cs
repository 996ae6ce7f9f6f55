/*
 * Carries the selected article to event handlers. The article is fixed at construction and exposed
 * read-only.
 */
using System;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public class ArticleSelectEventArgs : EventArgs
    {
        Article _article;
        public ArticleSelectEventArgs(Article article)
        { _article = article; }
        public Article CurrentArticle { get { return _article; } }
    }
}
