/*
 * Design-time designer that draws the standard placeholder box in place of a control's real
 * output; Header uses it.
 */
using System.ComponentModel;
using System.Web.UI.Design;

namespace WELLEVAN.Control
{
    /// <summary>
    /// 设计时显示占位符的设计器
    /// </summary>
    public class EmptyDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            return CreatePlaceHolderDesignTimeHtml();
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }
    }
}
