namespace WELLEVAN.Control
{
    using System;
    using System.Web.UI;

    /// <summary>
    /// Derives from UserControl directly, so it gets no BaseUserControl members.
    /// </summary>
    public class panelCalendar : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
