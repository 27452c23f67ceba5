/*
 * Loads a read-only list of AuditScopeItem rows related to a single scope item, identified by its
 * type and ID. The factory wraps these in a Criteria and casts the result of the session's
 * GetList. DataPortal_Fetch opens a connection and calls the stored procedure named
 * "Select{type}RelatedScopeItems". It then adds one item per row across every result set. All
 * lookups are linear scans over the list.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for RelatedAuditScopeItemsCollection.
 
	/// </summary>
	[Serializable()]
	public class RelatedAuditScopeItemsCollection : BacchusReadOnlyCollectionBase
	{
		#region code generated collection requirement

		public OblaVo.Bacchus.BusinessObjects.Audits.AuditScopeItem this[int index]
		{
			get { return List[index] as OblaVo.Bacchus.BusinessObjects.Audits.AuditScopeItem; }
		}

		/// <summary>
		/// Both Type and ID must match, so the same ID under a different type is skipped. Returns
		/// the first match, or null when there is none.
		/// </summary>
		public AuditScopeItem AuditScopeItemByID(ScopeItemType type, int ID)
		{
			foreach (AuditScopeItem auditScopeItem in this.List)
			{
				if (auditScopeItem.Type.Equals(type))
				{
					if (auditScopeItem.ID.Equals(ID))
					{
						return auditScopeItem;
					}
				}
			}
			return null;
		}

		public bool Contains(AuditScopeItem item)
		{
			foreach (AuditScopeItem auditScopeItem in this.List)
			{
                if (auditScopeItem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ignores Type, so it returns true if the ID exists under any scope item type.
		/// </summary>
		public bool Contains(int ID)
		{
			foreach (AuditScopeItem auditScopeItem in this.List)
			{
				if (auditScopeItem.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}

		#endregion


        #region criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public ScopeItemType mType;
            public int mItemID;

            public Criteria(ScopeItemType type, int ID) : base(typeof(RelatedAuditScopeItemsCollection))
            {
                mType = type;
                mItemID = ID;
            }
        }

        #endregion

        private RelatedAuditScopeItemsCollection()
		{
			/* require use of factory methods */
			AllowSort = true;
			AllowFind = true;
			// make sure the sorting and find method work
		}

		#region factory methods - all parameters require

		public static RelatedAuditScopeItemsCollection GetRelatedAuditScopeItemsCollection(ScopeItemType type, int itemID)
		{
			// Because of the as cast, a GetList result of another type comes back as null rather
			// than throwing.
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new Criteria(type, itemID)) as RelatedAuditScopeItemsCollection;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			using (IDbConnection cnn = CreateConnection())
			{
				cnn.Open();
				try
				{
					//Get collection of items assigned to audit
					Fetch(cnn, criteria as Criteria);
				}
				finally
				{
					// The using block also disposes the connection after this explicit close.
					cnn.Close();
				}
			}
		}

		private void Fetch(IDbConnection conn, Criteria criteria)
		{
			string scopeItemType;

			// Any type not listed, including AreaOfStandard itself, maps to "AreaOfStandard". For
			// example, ScopeItemType.Process gives the procedure name
			// "SelectProcessRelatedScopeItems".
			switch (criteria.mType)
			{
				case ScopeItemType.Department: scopeItemType = "Department"; break;
				case ScopeItemType.Document: scopeItemType = "Document"; break;
				case ScopeItemType.OtherSubject: scopeItemType = "OtherSubject"; break;
				case ScopeItemType.Process: scopeItemType = "Process"; break;
				case ScopeItemType.Supplier: scopeItemType = "Supplier"; break;
				case ScopeItemType.ProductService: scopeItemType = "ProductService"; break;
				default: scopeItemType = "AreaOfStandard"; break;
			}
			
			String sql = String.Format("Select{0}RelatedScopeItems", scopeItemType);
			
			AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
			// The item ID is the only parameter value passed to the procedure.
			using (CSLA.Data.SafeDataReader r = new CSLA.Data.SafeDataReader(helper.ExecuteReader(conn, sql, criteria.mItemID)))
			{
				Fetch(r, true);
			}
		}

		/// <summary>
		/// Load collection with data
		/// </summary>
		/// <param name="reader">Data reader</param>
		/// <param name="textBased">True if reader is based on standard select query</param>
		private void Fetch (CSLA.Data.SafeDataReader reader, bool textBased)
		{
			Locked = false;
			try
			{
				// The outer loop advances with NextResult, so rows from every result set the
				// procedure returns are added to the same list.
				do
				{
					while (reader.Read())
					{
						List.Add(AuditScopeItem.GetAuditScopeItem(reader, true));
					}
				} while (reader.NextResult());
			}
			finally
			{
				// The reader is closed even if GetAuditScopeItem throws partway through, leaving
				// any items added so far in the list.
				reader.Close();
			}
		}

		#endregion
	}
}
