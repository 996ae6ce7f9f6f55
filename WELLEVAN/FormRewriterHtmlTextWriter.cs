/*
 * Two HtmlTextWriter wrappers that change attributes as they are written. One forces name and id
 * to a server control's ID; the other points the request's first form action at the raw request
 * URL.
 */
using System.Web;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public class RewriteFormHtmlTextWriter2 : HtmlTextWriter
{
    public Control control;
    public RewriteFormHtmlTextWriter2(HtmlTextWriter writer, Control control)
        : base(writer)
    {
        // Output goes straight to the wrapped writer's underlying TextWriter.
        InnerWriter = writer.InnerWriter;
        this.control = control;
    }

    public override void WriteAttribute(string name, string value, bool fEncode)
    {

        if (name == "name" || name == "id")
        {
            value = control.ID;
        }

        // Runs after the ID rewrite so a radio button's name becomes its Name, letting buttons in
        // one group share it.
        if (control is HtmlInputRadioButton) {
            HtmlInputRadioButton radioButton = control as HtmlInputRadioButton;
            if (name == "name") {
                value = radioButton.Name;
            }
        }

        base.WriteAttribute(name, value, fEncode);
    }
}

public class RewriteFormHtmlTextWriter : HtmlTextWriter
{
    public RewriteFormHtmlTextWriter(HtmlTextWriter writer)
        : base(writer)
    {
        InnerWriter = writer.InnerWriter;
    }

    public RewriteFormHtmlTextWriter(TextWriter writer)
        : base(writer)
    {
        InnerWriter = writer;
    }

    public override void WriteAttribute(string name, string value, bool fEncode)
    {
        if (name == "action")
        {
            HttpContext context = HttpContext.Current;
            // HttpContext.Items lasts one request, so only the first action written per request is
            // replaced.
            if (context.Items["ActionAlreadyWritten"] == null)
            {
                value = context.Request.RawUrl;

                context.Items["ActionAlreadyWritten"] = true;
            }
        }
        base.WriteAttribute(name, value, fEncode);
    }
}
