/*
 * Root collection of Document revisions, loaded from the database by a filter Condition and
 * keeping only items the current user can view. Loading goes through Session2 with a private
 * Criteria that wraps the condition, and ends in DataPortal_Fetch. That method builds SQL from a
 * fixed set of select fields and, for users without view-all permission, rewrites the condition
 * for the current user. Results are added either all at once or page by page through a feedback
 * object. Lists made by NewDocumentsList(status) or GetDocumentsList register on the "Document"
 * and "Revision" channels. Their "Deleted" events remove entries, and an "EndUpdate" notification
 * drops a revision whose status no longer matches the list's status.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using Observer;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Summary description for DocumentsList.
	/// </summary>
	[Serializable()]
	[ItemTypeAttribute(typeof(Document))]
    public class DocumentsList : BacchusRootCollectionBase, ISecurableList
	{
		#region Fields
		#endregion
		#region Properties
		/// <summary>
		/// Not serialized, so it is null again after deserialization, and SelectFields rebuilds it
		/// on first use.
		/// </summary>
		[NonSerialized()]
		FieldCollection mSelectFields;
		//Status is not a visible property, but not intended to be changed. By executig the query to get
		//the list that is bound to a given screen, the screen is typically the only one intended to use the record(s) seen.
		//When there is a reason to execute a perform query, e.g. ColumnToProperty mapping, this is done through a 
		//differnet list object, e.g. DocumentsToRow class
		private DocumentStatus mStatus = DocumentStatus.NONE;

		public Document this[int index]
		{
			get	
			{
				// Returns null if the entry is not a Document; an index out of range throws from
				// the underlying list.
				return List[index] as Document;
			}
		}

		/// <summary>
		/// Linear scan that returns the first entry with a matching ID, or null if there is none.
		/// </summary>
		public Document DocumentByID(int ID)
		{
			foreach (Document d in List)
			{
				if (d.ID.Equals(ID))
				{
					return d;
				}
			}
			return null;
		}
		public DocumentStatus Status
		{
			get
			{
				return mStatus;
			}
		}
		#endregion

		#region Public Interface

		#region Methods
		/// <summary>
		/// Duplicates are detected with Document.Equals, so an item equal to one already present is
		/// silently skipped.
		/// </summary>
		public void Add(Document item) 
		{ 
			if (!Contains(item))
			{
				List.Add(item);
			}

		} 

        /// <summary>
        /// Removes a single matching entry; other revisions of the same document stay in the list.
        /// </summary>
        public void RemoveRevision(Document item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }
        
        public FieldCollection SelectFields
		{
			get
			{
				if (mSelectFields == null)
				{
					mSelectFields = GetSelectFields();
				}
				return mSelectFields;
			}
		}

        /// <summary>
        /// Removes every revision that shares the item's DocumentID. Matches are gathered first
        /// because removing from List while enumerating it would break the foreach.
        /// </summary>
        public void RemoveDocument(Document item)
        {
            ArrayList toBeRemoved = new ArrayList();
            
            foreach (Document d in List)
            {
                if(d.DocumentID.Equals(item.DocumentID))
                {
                    toBeRemoved.Add(d);
                }
            }
            foreach (Document d in toBeRemoved)
            {
                List.Remove(d);
            }
        }

        /// <summary>
        /// Builds the fields selected when fetching the documents.
        /// </summary>
        private FieldCollection GetSelectFields()
        {	
            #region Query Fields
            // SQLBuilder.BuildSql uses these dotted paths as the select list for every fetch,
            // whether paged or not.
            FieldCollection fields = new FieldCollection();
            // MLHIDE
            fields.Add("Document.Revision.ID");
            // MLHIDE
            fields.Add("Document.ID");
            // MLHIDE
            fields.Add("Document.Number");
            // MLHIDE
            fields.Add("Document.DocumentTypeID");
            // MLHIDE
            fields.Add("Document.DocumentTypeID.CalculatedPath");
            // MLHIDE
            fields.Add("Document.DocumentTypeID.ReviewPeriodDuration");
            // MLHIDE
            fields.Add("Document.UserDefinedField1ID");
            // MLHIDE
            fields.Add("Document.UserDefinedField1ID.CalculatedPath");
            // MLHIDE
            fields.Add("Document.UserDefinedField2ID");
            // MLHIDE
            fields.Add("Document.UserDefinedField2ID.CalculatedPath");
            // MLHIDE
            fields.Add("Document.UserDefinedField3ID");
            // MLHIDE
            fields.Add("Document.UserDefinedField3ID.CalculatedPath");
            // MLHIDE
            fields.Add("Document.UserDefinedField4ID");
            // MLHIDE
            fields.Add("Document.UserDefinedField4ID.CalculatedPath");
            // MLHIDE
            fields.Add("Document.UserDefinedField5PersonID");
            // MLHIDE
            fields.Add("Document.UserDefinedField5PersonID.FullName");
            // MLHIDE
            fields.Add("Document.Version");
            // MLHIDE
            fields.Add("Document.Revision.OwnerPersonID");
            // MLHIDE
            fields.Add("Document.Revision.OwnerPersonID.FullName");
            // MLHIDE
            fields.Add("Document.Revision.AuthorPersonID");
            // MLHIDE
            fields.Add("Document.Revision.AuthorPersonID.FullName");
            // MLHIDE
            fields.Add("Document.Revision.RevisionReference");
            // MLHIDE
            fields.Add("Document.Revision.Title");
            // MLHIDE
            fields.Add("Document.Revision.StatusID");
            // MLHIDE
            fields.Add("Document.Revision.StatusID.Name");
            // MLHIDE
            fields.Add("Document.Revision.ReviewDate");
            // MLHIDE
            fields.Add("Document.Revision.ActiveDate");
            // MLHIDE
            fields.Add("Document.Revision.ImplementByDate");
            // MLHIDE
            fields.Add("Document.Revision.ChangeDetails");
            // MLHIDE
            fields.Add("Document.Revision.Keywords");
            // MLHIDE
            fields.Add("Document.Revision.CreatedByPersonID");
            // MLHIDE
            fields.Add("Document.Revision.Version");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentName");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentStorageType");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentStorageOptionsDefinition");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentTargetLocation");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentUseUniqueFolder");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentTargetFolderName");
            // MLHIDE
            fields.Add("Document.Revision.AttachmentRemoveFiles");
            // MLHIDE
            fields.Add("Document.Revision.ChangeAttachmentName");
            // MLHIDE
            fields.Add("Document.Revision.ChangeAttachmentStorageType");
            // MLHIDE
            fields.Add("Document.Revision.ChangeAttachmentTargetLocation");
            // MLHIDE
            fields.Add("Document.Revision.ChangeAttachmentTargetFolderName");
            // MLHIDE
            fields.Add("Document.Revision.ChangeAttachmentRemoveFiles");
            // MLHIDE
            fields.Add("Document.Revision.ObsoleteDate");
            // MLHIDE
            fields.Add("Document.Revision.InactiveDate");
            // MLHIDE
            fields.Add("Document.Revision.DateCreated");
            #endregion

            return fields;
        }

        /// <summary>
        /// When the list has a status and the saved document's status differs from it, the entry
        /// with the same ID is removed. For example, a list built for one status drops a revision
        /// after it is saved with another status. If several entries share the ID, the last one
        /// found is removed.
        /// </summary>
        private void UpdateList(Document document)
        {
            if (mStatus == DocumentStatus.NONE)
            {
                return;
            }
            Document toRemove = null;

            foreach (Document d in List)
            {
                if (d.ID == document.ID
                    && document.StatusID != mStatus)
                {
                    toRemove = d;
                }
            }

            if (toRemove != null)
            {
                // Removal happens after the loop so that List is not modified while it is being
                // enumerated.
                RemoveRevision(toRemove);
            }
        }
		/// <summary>
		/// Copies the other list's items through Add, so duplicates are skipped, then raises
		/// DataLoaded. The source list is disposed in the finally block even if copying fails, but
		/// on failure EndUpdate and OnDataLoaded do not run.
		/// </summary>
		public override void ApplyList(RootCollectionBase collection)
		{
			if (!(collection is DocumentsList))
			{
				return;
			}
			DocumentsList tmp = collection as DocumentsList;
			try
			{
				BeginUpdate();

				for (int i = 0; i < tmp.Count; i++)
				{
					Add(tmp[i]);
				}
				EndUpdate();
				OnDataLoaded(EventArgs.Empty);
			}
			finally
			{
                tmp.Dispose();
			}
		}

        /// <summary>
        /// Matches by Document.Equals; the overload below matches by ID only.
        /// </summary>
        public bool Contains(Document item)
        {
            foreach (Document d in List)
            {
                if (d.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }
        public bool Contains(int id)
        {
            foreach (Document d in List)
            {
                if (d.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }


		/// <summary>
		/// The index starts at -1. If GetStrippedCondition leaves it at -1, mStatus keeps its
		/// current value; otherwise the int is cast to DocumentStatus.
		/// </summary>
		private void SetStatus(Condition condition)
		{
			int i = -1;
			DocumentBOUtils.GetStrippedCondition(condition, ref i);
			if (i > -1)
			{
				mStatus = (DocumentStatus)i;
			}
		}
		#endregion
		#endregion

		#region Constructor/Destructor
		private DocumentsList()
		{
		}
		#endregion

		#region Channel Notificaton

		/// <summary>
		/// A revision deletion removes that one entry, while a document deletion removes all of its
		/// revisions through RemoveDocument.
		/// </summary>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent e = evt as ChannelEvent;

			switch (e.Name)
			{
                case "Deleted":
                    if (e.Channel.Equals("Revision"))
                    {
                        RemoveRevision(e.Value as Document);
                    }
                    else if (e.Channel.Equals("Document"))
                    {
                        RemoveDocument(e.Value as Document);
                    }
                    break;
                default:
					break;
			}
		}
		#endregion
		#region Notification
		protected override void OnNotification(EventBase evt)
		{
			SimpleEvent e = evt as SimpleEvent;

			switch (e.Name)
			{
                case "EndUpdate":
                    // UpdateList returns at once for lists whose status is NONE.
                    UpdateList(e.Value as Document);
                    break;
                default:
                    break;
			}
		}

		#endregion

		#region DataAccess
		//this is to avoid using the data portal, which requires some
		//construction using the server for data access
		public static DocumentsList NewDocumentsList()
		{
			// No channel registration and a status of NONE, so this list is not pruned by
			// deletions or status changes.
			return new DocumentsList();
		}
		
		public static DocumentsList NewDocumentsList(DocumentStatus status)
		{
			//this is necesssary. Setting the status requires registering to the channel
			DocumentsList obj = new DocumentsList();
            obj.RegisterToChannel("Document");                                                          //NOTRANS
            obj.RegisterToChannel("Revision");                                                          //NOTRANS
            // The status is set after registering, so the list is already listening when it starts
            // filtering on the status.
            obj.mStatus = status;
			return obj;
		}

		public static DocumentsList GetDocumentsList(Condition condition)
		{
			//just to mark that this list contains revisions
			//this is necesssary that portions of the code know.
			//typically the update mechanism needs to know whether to refresh
			//this list, or not
			DocumentsList obj = Session2.Instance().GetList(new Criteria(condition)) as DocumentsList;
			
            // These registrations were ommitted until someone added more revisions while a list
            // containing them was open. Duh!
            obj.RegisterToChannel("Document");                              //NOTRANS
            obj.RegisterToChannel("Revision");                              //NOTRANS

            obj.SetStatus(condition);
			return obj;
		}

        /// <summary>
        /// The paging variants only hand the criteria and callbacks to the session; they neither
        /// register to channels nor derive a status.
        /// </summary>
        public static IAsyncResult BeginPageDocumentsList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, Object state)
        {
            return Session2.Instance().BeginPageList(new Criteria(condition), listPaged, completed, state);
        }

        public static void EndPageDocumentsList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }

        public static void PageDocumentsList(Condition condition, ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(new Criteria(condition), listPaged, state);
        }

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			// The connection is closed in the finally block and then disposed by the using block,
			// even when Fetch throws.
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					Fetch(cn, crit);
				}
				finally
				{
					cn.Close();
				}
			}
		}

		private void Fetch(IDbConnection conn, Criteria crit)
		{
			Condition condition = crit.mCondition;
            // Without the view-all permission, the condition is rewritten for the current user's
            // ID before SQL is built, so the database returns only rows the user's dynamic roles
            // allow.
            if (!CanViewAll())
            {
                condition = ReplaceConditionViewDynamicRoles(condition, IdentityUtils.GetCurrentUserID());
            }
			string sql = SQLBuilder.BuildSql("Document", condition, SelectFields);             //NOTRANS
			AdoHelper helper = AdoHelper.CreateHelper(Provider);
            // Fill a data table, then construct the data reader from the table. Making use of the fact that the table
            // reader then provides an exposed schema table, which otherwise is not exposed when using a
            // Disconnected Record Set.
            using (DataSet data = new DataSet() { EnforceConstraints = false })
            {
                DataTable table = data.Tables.Add();
                table.Load(helper.ExecuteReader(conn, CommandType.Text, sql));
                using (SafeDataReader reader = new SafeDataReader(table.CreateDataReader()))
                {
                    // A paging callback object on the criteria selects page-by-page delivery
                    // instead of filling this list.
                    if (null != crit.PagingCallbackObject)
                    {
                        FetchPages(reader, crit.PagingCallbackObject);
                    }
                    else
                    {
                        while (reader.Read())
                        {
                            BacchusBusinessBase tmp = Document.GetDocument(reader);
                            // Rows the user may not view are dropped without notice, so Count can
                            // be less than the number of rows returned.
                            if (tmp.CanView)
                            {
                                List.Add(tmp);
                            }
                        }
                    }
                } // using 
            } // using
		} // Fetch(IDataBase, Criteria)

        /// <summary>
        /// numRead counts every row, viewable or not, so a page is flushed after each pageSize rows
        /// read and may hold fewer items. For example, with pageSize 50 and 120 rows, pages go out
        /// at 50 and 100, and a final page carries the last 20. When the row count is an exact
        /// multiple, the final call sends an empty page. A pageSize of zero makes the modulo throw.
        /// </summary>
        private void FetchPages(SafeDataReader reader, OblaVo.CommonInterfaces.IDataFetchFeedback feedback)
        {
            bool cancel = false;
            int numRead = 0;
            int pageSize = feedback.PageSize;      

            DocumentsList page = new DocumentsList();

            // Read runs before cancel is tested, so after a cancel one more row is consumed but
            // not processed, and the final NextPage below still runs.
            while (reader.Read() && !cancel)
            {
                ++numRead;
                Document item = Document.GetDocument(reader);
                if (item.CanView)
                {
                    page.Add(item);
                }
                if (numRead % pageSize == 0)
                {
                    feedback.NextPage(page, numRead, ref cancel);
                    page = new DocumentsList();
                }
            }
            // send off last page
            feedback.NextPage(page, numRead, ref cancel);
        }

        /// <summary>
        /// Static permission check on the view-all command; the result decides whether Fetch
        /// rewrites the condition.
        /// </summary>
        public bool CanViewAll()
        {
            return SecurityUtils.HasStaticPermission(SecurableCommandID.DocumentsCanViewAll);
        }

        public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            return DocumentSecurityUtils.ReplaceConditionViewDynamicRoles(fetchCondition, userID);
        }
        [Serializable]
		private class Criteria : PageableCriteriaBase
		{
			/// <summary>
			/// The filter Condition that Fetch turns into SQL; it is also carried to the session
			/// for paged fetches.
			/// </summary>
			public Condition mCondition = null;

			public Criteria(Condition condition)
				:base(typeof(DocumentsList))
			{
				mCondition = condition;
			}
		}
		#endregion
	}
}
