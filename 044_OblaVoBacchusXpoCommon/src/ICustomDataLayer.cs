using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// A data layer over an ICustomDataStore.
	/// </summary>
	public interface ICustomDataLayer : IDataLayer
	{
	}
}
