/*
 * User control whose load handler is empty.
 */
namespace WELLEVAN.Control
{
    using WELLEVAN;
    using System;

    public class Tags : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
