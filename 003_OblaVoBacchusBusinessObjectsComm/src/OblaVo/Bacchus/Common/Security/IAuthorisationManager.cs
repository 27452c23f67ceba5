/*
 * Answers licensing and permission questions: the incidents licence, a module licence by ID, and a
 * command allowed either overall or for one securable object. Refresh reloads its state.
 */
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.Common.Security
{
    public interface IAuthorisationManager  
	{
        bool IsIncidentsLicenced { get; }
		bool IsLicensed( int moduleID );
		bool IsAllowed( SecurableCommandID cmdID );
		bool IsAllowed( SecurableCommandID cmdID, ISecurable objToQuery );
		void Refresh();
	}
}
