/*
 * Returns a DevExpress XPO data layer chosen by connection id.
 */
using DevExpress.Xpo;
namespace OblaVo.Bacchus.Security.Configuration
{
    public interface IDataLayerProvider
    {
        IDataLayer GetDataLayer(string connectionId);
    }
}
