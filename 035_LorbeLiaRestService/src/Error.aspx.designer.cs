namespace LorbeLiaRestService
{
    public partial class Error
    {
        protected global::System.Web.UI.WebControls.Literal MainContentText;
    }
}
