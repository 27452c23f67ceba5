using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// The object layer a CustomSession is built on.
	/// </summary>
	public interface ICustomObjectLayer : IObjectLayerEx
	{
	}
}
