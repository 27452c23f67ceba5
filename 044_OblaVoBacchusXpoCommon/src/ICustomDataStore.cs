using DevExpress.Xpo.DB;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// The store under a CustomDataLayer.
	/// </summary>
	public interface ICustomDataStore : IDataStore
	{
	}
}
