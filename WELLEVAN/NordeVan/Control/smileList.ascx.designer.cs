namespace NordeVan.Control
{
    public partial class smileList
    {
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
    }
}
