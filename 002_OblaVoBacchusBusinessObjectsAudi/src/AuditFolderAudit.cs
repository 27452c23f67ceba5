/*
 * Represents one audit's link within an audit folder, as a child object. Its ID is set from the
 * audit ID passed in, or read from a data reader row.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Description of AuditFolderAudit.
	/// </summary>
    [Serializable()]
	public class AuditFolderAudit : FolderRelatedObject
	{
        #region Constructor

        private AuditFolderAudit():base()
		{
            MarkAsChild();
        }

        private AuditFolderAudit(int ID)
            : this()
        {
            SetID(ID);
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// The object's ID is the given audit ID, not a new session ID.
        /// </summary>
        internal static AuditFolderAudit NewAuditFolderAudit(int auditID)
        {
            return new AuditFolderAudit(auditID);
        }

        internal static AuditFolderAudit GetAuditFolderAudit(SafeDataReader reader)
        {
            AuditFolderAudit folderAudit = new AuditFolderAudit();
            folderAudit.Fetch(reader);
            return folderAudit;
        }
        #endregion
	}
}
