/*
 * Builds signatures for a save object and server state into a ListDictionary supplied by the
 * caller.
 */
using System.Collections.Specialized;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IModuleSignatureBuilder 
	{
		void BuildSignatures(object saveObject, object serverState, ListDictionary signaturePoints);
	}
}
