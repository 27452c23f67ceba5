/*
 * Builds the list of attachment paths to delete together with an audit. GetAuditDeleteStatusCheck
 * requests the object from Session2 with a Criteria holding the audit ID and the deleteFindings
 * flag. DataPortal_Fetch runs the SelectAuditLinkedAttachmentPaths stored procedure, and
 * PopulateDeleteInfo turns its rows into PathDeleteInfo entries in ManagedAttachmentsToDelete.
 */
using System;

using CSLA;
using OblaVo.Bacchus.DataAccess;
using System.Collections;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Collections.Generic;
using OblaVo.Bacchus.ServiceClient;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable()]
	public class AuditDeleteStatusCheck : BacchusReadOnlyBase
	{

		#region Constructors
		private AuditDeleteStatusCheck()
		{
			mManageAttachmentsToDelete = new ArrayList();
		}
		#endregion//Constructors



		#region Public properties

		public ArrayList ManagedAttachmentsToDelete
		{
			get
			{
				return mManageAttachmentsToDelete;
			}
		}
		#endregion

		#region Static methods

		public static AuditDeleteStatusCheck GetAuditDeleteStatusCheck(int auditID, bool deleteFindings)
		{
			Session2 session = Session2.Instance();
			CriteriaBase criteria = new Criteria(auditID, deleteFindings);

			return session.GetObject(criteria) as AuditDeleteStatusCheck;
		}

		#endregion

		#region Data Access

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mAuditID = -1;
		    public bool mDeleteFindings;

            public Criteria(int auditID, bool deleteFindings) : base(typeof(AuditDeleteStatusCheck))
			{
				mAuditID = auditID;
			    this.mDeleteFindings = deleteFindings;
			}
		}

	    /// <summary>
		/// Load object with data.
		/// </summary>
		/// <param name="criteria">Criteria identifying the audit</param>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			
			
			Fetch(crit.mAuditID, crit.mDeleteFindings );
		}


		private void Fetch(int auditID, bool deleteFindings)
		{
			using (IDbConnection conn=CreateConnection())
			{
				conn.Open();
				try
				{
				    AdoHelper adoHelper = AdoHelper.CreateHelper( Provider );
				    // The procedure receives the audit ID and the flag. Its first result set is
				    // always read; a second result set is read only when deleteFindings is true.
				    using (SafeDataReader attachmentPathsReader = new SafeDataReader(
                        adoHelper.ExecuteReader(
								conn, "SelectAuditLinkedAttachmentPaths", auditID, deleteFindings)))
					{
				        PopulateDeleteInfo(attachmentPathsReader, deleteFindings);
				    }				
				}
				finally 
				{
					conn.Close();
				}
			}
		}

		#endregion

	    private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, bool deleteFindings)
	    {
            // Keys must be distinct: SortedList.Add throws ArgumentException on a repeated path,
            // including one present in both result sets.
            var attachmentToDelete = new System.Collections.SortedList();
            while (attachmentPathsReader.Read())
            {
                attachmentToDelete.Add(attachmentPathsReader.GetString(0), true);
            }

            if (deleteFindings)
            {
                // Moves the reader to the second result set before reading further paths.
                attachmentPathsReader.NextResult();
                while (attachmentPathsReader.Read())
                {
                    attachmentToDelete.Add(attachmentPathsReader.GetString(0), true);
                }
            }

            foreach (DictionaryEntry entry in attachmentToDelete)
            {
                // Inserting each entry at index 0 reverses the sorted order, so paths a, b, c end
                // up as c, b, a; every entry carries the true value stored above.
                mManageAttachmentsToDelete.Insert(0, new PathDeleteInfo((string)entry.Key, (bool)entry.Value));
            }
        }
	    #region Managed attachments

	    private ArrayList mManageAttachmentsToDelete;
		#endregion
	}

}
