/*
 * Minimal contract for objects that expose an XPO Session and an integer ID.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoBase
	{
		Session Session { get; }
		int ID { get; }
	}
}
