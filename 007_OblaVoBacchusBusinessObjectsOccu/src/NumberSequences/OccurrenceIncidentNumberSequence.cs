using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.Core.NumberSequences;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.NumberSequences
{
	#region OccurrenceIncidentNumberSequence

	/// <summary>
	/// Numbering sequence type for incidents
	/// </summary>
	[Serializable()]
	public class OccurrenceIncidentNumberSequence : NumberSequence<OccurrenceIncidentNumberSequence>
	{

		#region Attributes

		/// <summary>
		/// The report types assigned to the occurrence incident number sequence
		/// </summary>
		[Register("___ALL_EVENTS___")]
		private OccurrenceIncidentNumberSequenceReportTypesCollection mReportTypes = OccurrenceIncidentNumberSequenceReportTypesCollection.NewOccurrenceIncidentNumberSequenceReportTypesCollection();

		#endregion

		#region Constructor(s)

		/// <summary>
		/// Default constructor
		/// </summary>
		private OccurrenceIncidentNumberSequence()
			: base()
		{
			// Every new sequence gets a fresh identifier at construction, including ones that are
			// then filled by Fetch from a reader.
			SetID(NewID);
		}

		#endregion

		#region INumberSequence implementation

		/// <summary>
		/// Load the report types
		/// </summary>
		public override void LoadReferencedItems()
		{
			if (mReportTypes == null) {
				// Reached after ResetChildCollections has cleared the field, so the assignments
				// are read again from the server only when something asks for them.
				mReportTypes = OccurrenceIncidentNumberSequenceReportTypesCollection.GetOccurrenceIncidentNumberSequenceReportTypesCollection(this);
				// Lets the loaded collection finish its lazy-load setup against this sequence as
				// its parent.
				mReportTypes.CompleteLazyLoad(this);
			}
		}

        #endregion

        #region IAssignedReferenceItemCollection implementation


        /// <summary>
        /// Gets the collection containing the assigned report types
        /// </summary>
        public override IAssignedReferenceItemsCollection ReferencedItems
        {
            get { return mReportTypes; }
        }

        /// <summary>
        /// Gets the collection containing the assigned report types
        /// </summary>
        public OccurrenceIncidentNumberSequenceReportTypesCollection AssignedReportTypes
        {
            get { return mReportTypes; }
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// Returns the datafields to be fetched when querying the DB
        /// </summary>
        /// <returns></returns>
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentNumberSequence", false);
        }

        /// <summary>
        /// Create a new instance of OccurrenceIncidentNumberSequence
        /// </summary>
        /// <returns></returns>
        public static OccurrenceIncidentNumberSequence NewOccurrenceIncidentNumberSequence()
        {
            return new OccurrenceIncidentNumberSequence();

		}

		/// <summary>
		/// Retrieves an instance of OccurrenceIncidentNumberSequence from its unique identifier
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static OccurrenceIncidentNumberSequence GetOccurrenceIncidentNumberSequence(int id)
		{
			// The session resolves the criteria, so callers never build the sequence or its report
			// types themselves.
			return (OccurrenceIncidentNumberSequence)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentNumberSequence)));
		}

		/// <summary>
		/// Create a new instance of OccurrenceIncidentNumberSequence
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public static OccurrenceIncidentNumberSequence GetOccurrenceIncidentNumberSequence(SafeDataReader reader)
		{
			OccurrenceIncidentNumberSequence inc = new OccurrenceIncidentNumberSequence();
			// Passing false runs the non-text fetch path; the report types come from the next
			// result set through FetchChildCollectionsFromReader.
			inc.Fetch(reader, false);
			return inc;
		}

		#endregion
		#region Data Access

		/// <summary>
		/// Fecth the child report types
		/// </summary>
		/// <param name="reader"></param>
		protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
		{
			// Advance to the next result set
			reader.NextResult();
			// Load the report type collection from this result set
            mReportTypes = OccurrenceIncidentNumberSequenceReportTypesCollection.GetOccurrenceIncidentNumberSequenceReportTypesCollection(reader);
		}

		/// <summary>
		/// Reset the child collections
		/// </summary>
		protected override void ResetChildCollections()
		{
			// A null collection means "not loaded": LoadReferencedItems reloads it and
			// DoUpdateChildCollections skips it.
			mReportTypes = null;
		}

		/// <summary>
		/// Get the lazy load data (number of referenced items)
		/// </summary>
		protected override void DoGetLazyLoadData()
		{
			using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectOccurrenceIncidentNumberSequenceLazyLoadData", ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), ConnectionID)))
			{
				if (reader.Read())
				{
					// The first column holds the number of report types referencing this sequence.
					mReferencedItemsCount = reader.GetInt32(0);
					// If the procedure returns no row, the count stays marked as not valid.
					mReferencedItemCountIsValid = true;
				}
			}
		}

		/// <summary>
		/// Actions to perform before update
		/// </summary>
		/// <param name="args">Update arguments to feed with sub-events</param>
		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			// Only on delete: every assigned report type is released before the base class removes
			// the sequence.
			if (IsDeleted)
			{
				// The collection may have been reset to null, so it is loaded first; otherwise the
				// loop would find nothing to release.
				LoadReferencedItems();
				foreach (OccurrenceIncidentNumberSequenceReportType reportType in mReportTypes)
				{
					// A ParentID of -1 detaches the report type from this sequence before the
					// disassociation event is raised.
					reportType.ParentID = -1;
					args.AddEvent("ReportType", ChannelEventConstants.DisassociatedFromIncNoSequence, reportType);
				}
			}
			// Runs after the events are queued, so they are part of the same update as the delete.
			base.DoBeforeUpdate(args);
		}

		/// <summary>
		/// Update child collections
		/// </summary>
		/// <param name="args">Update arguments to feed with sub-events</param>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Skipped when the collection was never loaded after a reset; an unloaded collection
			// has no pending changes to save.
			if (mReportTypes != null)
			{
				mReportTypes.Update(this, args);
			}
		}

		#endregion
	}

	#endregion
	#region OccurrenceIncidentNumberSequenceReportType

	/// <summary>
	/// Report type for incident number sequence
	/// </summary>
	[Serializable]
    public class OccurrenceIncidentNumberSequenceReportType : BacchusBusinessBase<OccurrenceIncidentNumberSequenceReportType>, IAssignedReferenceItem
	{
		/// <summary>
		/// Description of the report type
		/// </summary>
		private string mDescription = string.Empty;

		#region Constructor


		/// <summary>
        /// Instantiate a new OccurrenceIncidentNumberSequenceReportType
		/// </summary>
        private OccurrenceIncidentNumberSequenceReportType()
			: base()
		{
			// Rows read from the database are children of a sequence from the start.
			MarkAsChild();
		}

		/// <summary>
		///  Create a new OccurrenceIncidentNumberSequenceReportType from the selected report type
		/// </summary>
		/// <param name="reportType"></param>
        private OccurrenceIncidentNumberSequenceReportType(ROReportType reportType)
			: base()
		{
			// Takes the report type's own ID, so the ID of this assignment is the ID of the report
			// type it links.
			SetID(reportType.ID);
			mDescription = reportType.FullName;
		}

		#endregion

		#region Implementation of IAssignedReferenceItem

		/// <summary>
		/// the description
		/// </summary>
        public string Description
		{
			get { return mDescription; }
		}

		#endregion

		#region Factory Methods

		/// <summary>
        /// Create a new instance of OccurrenceIncidentNumberSequenceReportType
		/// </summary>
		/// <param name="reportType"></param>
		/// <returns></returns>
        internal static OccurrenceIncidentNumberSequenceReportType NewOccurrenceIncidentNumberSequenceReportType(ROReportType reportType)
		{
            return new OccurrenceIncidentNumberSequenceReportType(reportType);
		}

		/// <summary>
        /// Create a new instance of OccurrenceIncidentNumberSequenceReportType
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
        internal static OccurrenceIncidentNumberSequenceReportType GetOccurrenceIncidentNumberSequenceReportType(SafeDataReader reader)
		{
            OccurrenceIncidentNumberSequenceReportType inc = new OccurrenceIncidentNumberSequenceReportType();
			inc.Fetch(reader, true);
			return inc;
		}

		#endregion

		#region Data access

		/// <summary>
		/// Fill the instance variables with the result set against the database
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="textBased"></param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// ID, ParentID and Description must be read before base.Fetch, which reads the shared
			// fields from the same row.
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("ParentID"));
			mDescription = reader.GetString("Description");
			base.Fetch(reader, textBased);
		}

		/// <summary>
		/// Insert and update the instance variables of the current object
		/// </summary>
		/// <param name="args">Update parameters</param>
		protected override void DoInsertUpdate(UpdateEventArgs args)
		{
			int checkFlag = -1;
            // Asks the database, before saving, whether this report type still exists and whether
            // it is already linked to an incident number sequence.
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("CheckReportTypeIncidentNumberSequenceAssociation", ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), ConnectionID)))
			{
				// No row means the report type was deleted; a value above zero means it is already
				// linked elsewhere. The starting -1 is always overwritten.
				if (reader.Read())
					checkFlag = reader.GetInt32(0);
				else
					checkFlag = Int32.MinValue;
			}
			// Each failed check adds a broken rule, which makes IsValid false below.
			if (checkFlag == Int32.MinValue)
				ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", Strings.SReportTypeDeleted));
			else if (checkFlag > 0)
                ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", Strings.SReportTypeIncidentNoSeqAssigned));

			// Only a valid assignment is written and announced; otherwise nothing is saved, no
			// event is raised and the save fails with a concurrency exception.
			if (IsValid)
			{
				base.DoInsertUpdate(args);
				// The association event is queued only after the base insert or update has run.
				args.AddEvent("ReportType", "AssociatedToIncNoSequence", this);
			}
			else
				throw new BacchusConcurrencyException();
		}

		/// <summary>
		/// Perform actions and add sub events before doing a delete update
		/// </summary>
		/// <param name="args"></param>
		protected override void DoDeleteUpdate(UpdateEventArgs args)
		{
			base.DoDeleteUpdate(args);
			// The disassociation event follows the base delete, matching the order used when
			// inserting.
			args.AddEvent("ReportType", "DisassociateFromIncNoSequence", this);
		}

		/// <summary>
		/// Fill and return the parameters collection used by the update stored procedure
		/// </summary>
		/// <returns></returns>
		protected override System.Collections.ObjectModel.Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			System.Collections.ObjectModel.Collection<IDataParameter> parameters = new System.Collections.ObjectModel.Collection<IDataParameter>();
			// The same two parameters are sent for every update type: the report type ID and the
			// sequence it belongs to.
			parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("ParentID", ParentID, -1, "Sql"));
			return parameters;
		}

		#endregion
		#region Other methods

		/// <summary>
		/// Override the default implementation to mark object as child
		/// </summary>
		public void MarkObjectAsChild()
		{
			MarkAsChild();
		}

		#endregion

        #region IBacchusBusinessBase

        /// <summary>
        /// No reload is performed for this object
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Retrieve the corresponding object from the server-side parent object
        /// </summary>
        /// <param name="parentServerObject">Server-side parent object</param>
        /// <returns>The server-side object</returns>
        protected override OccurrenceIncidentNumberSequenceReportType GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // The parent must be an OccurrenceIncidentNumberSequence; the matching server object
            // is found by this item's ID in its assigned report types.
            return (parentServerObject as OccurrenceIncidentNumberSequence).AssignedReportTypes.ItemByID(ID);
        }

        #endregion
    }

	#endregion
	#region OccurrenceIncidentNumberSequenceReportTypesCollection

	/// <summary>
	/// Child of the current class used to handle a collection of report types
	/// </summary>
	[Serializable]
	[Register("___ALL_EVENTS___")]
    public class OccurrenceIncidentNumberSequenceReportTypesCollection : BacchusBusinessListBase<OccurrenceIncidentNumberSequenceReportTypesCollection, OccurrenceIncidentNumberSequenceReportType>, IAssignedReferenceItemsCollection
	{
		#region Constructor(s)

		/// <summary>
		/// Default constructor
		/// </summary>
        private OccurrenceIncidentNumberSequenceReportTypesCollection()
		{
		}

		#endregion
		#region Collection methods

		/// <summary>
		/// Add a new OccurrenceIncidentNumberSequenceReportType to the collection from the report type
		/// </summary>
		/// <param name="reportType"></param>
        public OccurrenceIncidentNumberSequenceReportType AddNewIncidentNumberSequenceReportType(ROReportType reportType)
		{
            OccurrenceIncidentNumberSequenceReportType item = OccurrenceIncidentNumberSequenceReportType.NewOccurrenceIncidentNumberSequenceReportType(reportType);
			// The item is added to the list first and marked as a child afterwards, because the
			// constructor taking a report type does not mark it.
			base.Add(item);
			item.MarkObjectAsChild();
			return item;
		}

		#endregion
		#region IAssignedReferenceItemsCollection

		/// <summary>
		/// Add the item to the server-side list
		/// </summary>
		/// <param name="refItem"></param>
		public void Add(IReferenceItem refItem)
		{
			// Reference items of any other type are ignored without error.
			if (refItem is ROReportType)
				AddNewIncidentNumberSequenceReportType((ROReportType)refItem);
		}

		#endregion
        #region IAssignedReferenceItemCollection implementation

        /// <summary>
        /// Remove an object based on its id
        /// </summary>
        /// <param name="ID">Id of the object to remove</param>
        public void Remove(int ID)
        {
            // Only the first item with a matching ID is removed; an unknown ID leaves the
            // collection unchanged.
            OccurrenceIncidentNumberSequenceReportType toRemove = null;
            // Get the object to delete
            foreach (OccurrenceIncidentNumberSequenceReportType item in this)
            {
                if (item.ID == ID)
                {
                    toRemove = item;
                    break;
                }
            }

            // Do the delete
            if (toRemove != null)
                Remove(toRemove);
        }

        /// <summary>
        /// Indicate if the report types contains a specific ID
        /// </summary>
        /// <param name="ID">ID to lookup for</param>
        /// <returns>True if found</returns>
        public bool Contains(int ID)
        {
            // Linear scan by report type ID.
            foreach (OccurrenceIncidentNumberSequenceReportType item in this)
            {
                if (item.ID == ID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Get assigned item at a specific index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Assigned item</returns>
        public IAssignedReferenceItem ItemAtIndex(int index)
        {
            return this[index];
        }

        #endregion
        #region Factory methods

        /// <summary>
        /// Creates a new instance of the OccurrenceIncidentNumberSequenceReportTypesCollection
        /// </summary>
        /// <returns></returns>
        internal static OccurrenceIncidentNumberSequenceReportTypesCollection NewOccurrenceIncidentNumberSequenceReportTypesCollection()
        {
            return new OccurrenceIncidentNumberSequenceReportTypesCollection();
        }

        /// <summary>
        /// Creates a new server-side instance of the OccurrenceIncidentNumberSequenceReportTypesCollection
        /// </summary>
        /// <returns></returns>
        internal static OccurrenceIncidentNumberSequenceReportTypesCollection GetOccurrenceIncidentNumberSequenceReportTypesCollection(IBacchusGenericBusinessBase parent)
        {
            // Loads the assignments of the given parent sequence through the session, keyed by the
            // parent's ID.
            return (OccurrenceIncidentNumberSequenceReportTypesCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentNumberSequenceReportTypesCollection)));
        }

        /// <summary>
        /// Create a new instance of the OccurrenceIncidentNumberSequenceReportTypesCollection from a data reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        internal static OccurrenceIncidentNumberSequenceReportTypesCollection GetOccurrenceIncidentNumberSequenceReportTypesCollection(SafeDataReader reader)
        {
            OccurrenceIncidentNumberSequenceReportTypesCollection list = new OccurrenceIncidentNumberSequenceReportTypesCollection();
            // Reads every row of the current result set as one assigned report type.
            list.Fetch(reader);
            return list;
        }

        #endregion
        #region Data Access

        /// <summary>
		/// Populate the collection members
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
        protected override OccurrenceIncidentNumberSequenceReportType PopulateChildObject(SafeDataReader reader)
		{
            return OccurrenceIncidentNumberSequenceReportType.GetOccurrenceIncidentNumberSequenceReportType(reader);
		}

		/// <summary>
		/// Indicate the stored procedure name used to load the report type collection
		/// </summary>
		protected override string FetchSprocName
		{
            get { return "SelectOccurrenceIncidentNumberSequenceReportTypesByOccurrenceIncidentNumberSequenceID"; }
		}

		#endregion
	}

	#endregion
	#region OccurrenceIncidentNumberSequencesList

	/// <summary>
	/// List of the incident number sequences
	/// </summary>
	[Serializable()]
	[Subscribe("OccurrenceIncidentNumberSequence")]
    public class OccurrenceIncidentNumberSequencesList : BacchusRootListBase<OccurrenceIncidentNumberSequencesList, OccurrenceIncidentNumberSequence>, INumberSequencesList
	{
		#region Constructor(s)

		/// <summary>
		/// Default constructor
		/// </summary>
        private OccurrenceIncidentNumberSequencesList()
			: base()
		{
			// Registers the list so it receives events about incident number sequences.
			RegisterAndSubscribe();
		}

		#endregion
		#region Creation methods

		/// <summary>
		/// Create a new instance of the incident number sequences list.
		/// </summary>
		/// <returns></returns>
        public static OccurrenceIncidentNumberSequencesList NewOccurrenceIncidentNumberSequencesList()
		{
            return new OccurrenceIncidentNumberSequencesList();
		}

		/// <summary>
		/// Retrieves the list.
		/// </summary>
		/// <returns></returns>
        public static OccurrenceIncidentNumberSequencesList GetOccurrenceIncidentNumberSequencesList()
		{
            // Passes a null condition to the search overload.
            return GetOccurrenceIncidentNumberSequencesList(null);
		}

		/// <summary>
		/// Retrieves the list based on the search condition
		/// </summary>
		/// <param name="searchCondition">The search condition</param>
		/// <returns></returns>
        public static OccurrenceIncidentNumberSequencesList GetOccurrenceIncidentNumberSequencesList(Condition searchCondition)
		{
            return (OccurrenceIncidentNumberSequencesList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentNumberSequencesList)));
		}

		#endregion
		#region Paging Factory methods

		/// <summary>
		/// Go fetch a new list page from the server dataaccess
		/// </summary>
		/// <param name="condition">The search criteria</param>
		/// <param name="listPaged">Delegate to execute on the original thread onces the pour is completed</param>
		/// <param name="completed">Delegate to execute onces the async operation is completed</param>
		/// <param name="state">State of the pending operation</param>
		/// <returns></returns>
        public static IAsyncResult BeginPageOccurrenceIncidentNumberSequencesList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, object state)
		{
            // The listPaged callback runs for each page; completed runs once when the whole fetch
            // ends.
            return Session.Instance().BeginPageList(new DefaultCriteria(condition, typeof(OccurrenceIncidentNumberSequencesList)), listPaged, completed, state);
		}

		/// <summary>
		/// Inform that the async begin page is completed
		/// </summary>
		/// <param name="ar">The fetch results</param>
        public static void EndPageOccurrenceIncidentNumberSequencesList(IAsyncResult ar)
		{
            Session.Instance().EndPageList(ar);
		}

		#endregion
		#region Data access

		/// <summary>
		/// Get the database fields to select information from
		/// </summary>
		/// <returns>A collection of fields to retrieve from the database</returns>
		protected override FieldCollection GetSelectFields()
		{
            return OccurrenceIncidentNumberSequence.GetSelectProperties();
		}

		/// <summary>
		/// Populate the fetch list
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
        protected override OccurrenceIncidentNumberSequence PopulateObject(SafeDataReader reader)
		{
            // Each row becomes a sequence via the reader factory, which also reads its report
            // types from the next result set.
            return OccurrenceIncidentNumberSequence.GetOccurrenceIncidentNumberSequence(reader);
		}

		/// <summary>
		/// Create a new instance of the list
		/// </summary>
		/// <returns></returns>
		protected override OccurrenceIncidentNumberSequencesList GetNewList()
		{
            return NewOccurrenceIncidentNumberSequencesList();
        }

        /// <summary>
        /// Determine the context to use for the fetch
        /// </summary>
        /// <returns></returns>
        protected override string GetFetchContext()
        {
            // Must match the Subscribe name on this class.
            return "OccurrenceIncidentNumberSequence";
        }

		#endregion
	}

	#endregion
}
