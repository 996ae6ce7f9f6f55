/*
 * Event data for a callback: the writer that output goes to and the raw parameter. Parameters is
 * left null by both constructors until it is assigned.
 */
using System;
using System.Web.UI;

namespace WELLEVAN.WebControls.UI
{
    public class CallBackEventArgs : EventArgs
    {
        public String Parameter;
        public HtmlTextWriter Output;
        public String[] Parameters;

        public CallBackEventArgs(HtmlTextWriter output)
        {
            Output = output;
        }

        public CallBackEventArgs(HtmlTextWriter output, string parameter)
        {
            Output = output;
            Parameter = parameter;
        }
    }
}
