/*
 * Declares a contract for turning an input string into report text.
 */
namespace OblaVo.Bacchus.Common.Reporting
{
    public interface IReportData
    {
        string GetTextValue(string input);
    }
}
