/*
 * Extends the .NET IIdentity with the session details of a signed-in user. These are the licence
 * type, current and original authentication mode, user and department IDs, user hash and full
 * name, session and connection names, and database version details. It also carries culture,
 * remaining login attempts and client type.
 */
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using System.Security.Principal;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IBacchusIdentity : IIdentity, ISecurableIdentity
	{
		OblaVo.Bacchus.BusinessObjects.Security.CountableKeyType AssignedLicenceType          { get; }
		OblaVo.Bacchus.Security.Common.AuthenticationMode AuthenticationMode                  { get; }
		/// <summary>
		/// Kept apart from AuthenticationMode, so the mode in effect now and the original mode can
		/// differ.
		/// </summary>
		OblaVo.Bacchus.Security.Common.AuthenticationMode OriginalAuthenticationMode          { get; }
		int UserID										    { get; }
		string UserHash		                                                            { get; }
		string UserFullName		                                                            { get; }
		string SessionID								    { get; }
		int DepartmentID								    { get; }
		string ActiveDirectoryAlias							    { get; }
		string ConnectionName		                                                            { get; }
		string DatabaseMigrationNumber                                                              { get; }
		int MajorDBVersion								    { get; }
		string Culture									    { get; }
		int LoginFailuresRemaining							    { get; }
		OblaVo.Bacchus.Security.Common.ClientType ClientType					    { get; }
	}
}
