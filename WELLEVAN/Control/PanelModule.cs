/*
 * An abstract server control base that renders a template supplied as an inner property in markup,
 * wrapped in a div with class panel-content. View state is reported as off, and each read of lang
 * returns the string dictionary from the shared Language instance.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using WELLEVAN.Resources;

namespace WELLEVAN.Control
{
    [Designer(typeof(EmptyDesigner))]
   public abstract class PanelModule:System.Web.UI.Control
   {
       private string _title;
       private ITemplate _itemTemplate;
       #region properties
       public virtual string Title
       {
           get { return _title; }
           set { _title = value; }
       }


       [PersistenceMode(PersistenceMode.InnerProperty)]
       public virtual ITemplate ItemTemplate
       {
           get { return _itemTemplate; }
           set { _itemTemplate = value; }
       }

       /// <summary>
       /// Only the getter is overridden, and it always returns false, so view state stays off for
       /// this control whatever value is assigned.
       /// </summary>
       public override bool EnableViewState
       {
           get
           {
               return false;
           }
           
       }
       public Dictionary<string, string> lang
       {
           get
           {
               return Language.Instance().getLanguage();
           }
       }
       #endregion

       protected override void CreateChildControls()
       {
           Controls.Add(new LiteralControl("<div class=\"panel-content\">"));
           // The template's controls are added between the two literals, so they render inside the
           // wrapper div; a missing ItemTemplate causes a NullReferenceException here.
           _itemTemplate.InstantiateIn(this);
           Controls.Add(new LiteralControl("</div>"));
           base.CreateChildControls();
       }
   }
}
