namespace LorbeLiaRestService
{
    public partial class Waiting
    {
        protected global::System.Web.UI.WebControls.Label WaitingLabel;
    }
}
