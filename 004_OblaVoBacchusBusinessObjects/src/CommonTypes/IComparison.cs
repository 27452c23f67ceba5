/*
 * Pluggable equality test; a change set records propertyChange when AreEqual returns false.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public interface IComparison
    {
        bool AreEqual(object oldState, object newState);
    }
}
