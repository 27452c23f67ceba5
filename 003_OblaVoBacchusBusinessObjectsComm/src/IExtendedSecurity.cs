/*
 * Older per-command security check, marked obsolete. The attribute points to ISecurable and an
 * authorisation manager instead.
 */
using System;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Obsolete("This interface has been replaced with a new Security infrastructure comprising an Authourisation manager and ISecurable")]
	public interface IExtendedSecurity
	{        
	        bool CheckSecurityIsValid(SecurableCommandID command);
	}
}
