/*
 * Client-side command channel that sends a named command with untyped arguments and gets back an
 * untyped result.
 */
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoClientCommandChannel
	{
		object Do(string command, object args);
	}	
}
