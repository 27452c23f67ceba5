/*
 * Declares a select that returns the result rows together with dynamic security info.
 */
namespace OblaVo.Bacchus.Xpo.Common
{
    using DevExpress.Xpo.DB;
    public interface IXpoExtendedSelect
    {
        ExtendedSelectedData CustomSelectData(params SelectStatement[] selects);
    }

}
