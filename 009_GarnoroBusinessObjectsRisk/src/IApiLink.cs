/*
 * Lets an API object produce a RiskApiLink pointing at its details page.
 */
namespace Garnoro.BusinessObjects.Risk
{
    public interface IApiLink
    {
        RiskApiLink GetLink();
    }
}
