namespace LorbeLiaRestService
{
    public partial class RevisionResults
    {
        protected global::System.Web.UI.WebControls.Literal MainContentHtml;
    }
}
