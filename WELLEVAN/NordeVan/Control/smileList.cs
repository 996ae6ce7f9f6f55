/*
 * Lists smileys from SmileData in Repeater1 and writes a line break into every fourth item, so
 * they wrap in rows of four.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace NordeVan.Control
{
    /// <summary>
    /// 表情列表
    /// </summary>
    public partial class smileList : WELLEVAN.Control.BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Repeater1.DataSource = WELLEVAN.Data.Business.SmileData.GetSmile();
            Repeater1.DataBind();
        }
        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item ||
            e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal br = (Literal)e.Item.FindControl("brLiteral");

                if (e.Item.ItemIndex>0)
                {
                    // position is 1-based: ItemIndex 3, 7 and 11 give positions 4, 8 and 12, and
                    // each of those items gets a br in its brLiteral.
                    int position = e.Item.ItemIndex + 1;
                    if(position%4==0)
                    {
                        br.Text = "<br>";

                    }
                }
            }
        }
    }
}
