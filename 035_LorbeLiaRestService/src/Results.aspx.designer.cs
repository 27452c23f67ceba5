namespace LorbeLiaRestService
{
    public partial class Results
    {
        protected global::System.Web.UI.WebControls.Literal MainContentHtml;
    }
}
