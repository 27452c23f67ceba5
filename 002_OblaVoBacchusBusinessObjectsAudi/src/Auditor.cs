/*
 * Represents one person assigned as auditor to an audit: a child object whose ID is the person ID
 * and whose parent is an AuditorsCollection. Instances come from the factory methods, built from
 * an ID or a person object, or from a reader row in Fetch. Fetch fills the department, note and
 * archive state, then asks the security service for per-instance permissions before marking the
 * object old. Setting IsLeadAuditor to true hands control to the collection, which clears the flag
 * on every other auditor. Saves skip the write when the audit and person pair is already stored,
 * and validation flags duplicate and unassigned persons.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;

using CSLA.Server;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	///		Business Object for Auditor
	/// </summary>
	[Serializable]
	public class Auditor : BacchusBusinessBase, IArchived
	{

		#region Fields

		private bool mIsLeadAuditor = false;
		private bool mIsArchived = false;

		/// <summary>
		/// From a person object this is copied at construction; from the database Fetch falls back
		/// across three columns to fill it.
		/// </summary>
		private string mPersonName = String.Empty;
		private string mDepartmentOrganisationName = String.Empty;
		private string mNote = String.Empty;

		#endregion

		#region Constructors

		private Auditor() : base()
		{
			MarkAsChild();
		}

		private Auditor(int personID, bool isLeadAuditor) : this()
		{
			SetID(personID);
			mIsLeadAuditor = isLeadAuditor;
		}

		/// <summary>
		/// This form takes the department from DepartmentOrganisationPath, while the ROPerson form
		/// below reads DepartmentOrganisationDescription.
		/// </summary>
		private Auditor(PersonBase person, bool isLeadAuditor) : this()
		{
			SetID(person.ID);

			mPersonName = person.FullName;
            mDepartmentOrganisationName = person.DepartmentOrganisationPath;

			mIsLeadAuditor = isLeadAuditor;
		}

        private Auditor(ROPerson person, bool isLeadAuditor)
            : this()
        {
            SetID(person.ID);

            mPersonName = person.FullName;
            mDepartmentOrganisationName = person.DepartmentOrganisationDescription;

            mIsLeadAuditor = isLeadAuditor;
        }

		#endregion

		#region Business Properties And Methods

		/// <summary>
		/// Gets the ID of the parent audit.
		/// </summary>
		public int AuditID
		{
			get
			{
				return ParentID;
			}
		}

		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		[Attributes.SystemKeyField("ID")]
		public string PersonName
		{
			get { return mPersonName; }
			// Unlike the lead and note setters, this marks the object dirty on every assignment,
			// even when the value is unchanged.
			set
			{
				mPersonName = value;
				MarkDirtyNotify("PersonName", mPersonName);
			}
		}

		/// <summary>
		/// Gets or sets the department organisation name.
		/// </summary>
		/// <value>Name of the department organisation.</value>
		public string DepartmentOrganisationName
		{
			get { return mDepartmentOrganisationName; }
			set
			{
				mDepartmentOrganisationName = value;
				MarkDirtyNotify("DepartmentOrganisationName", mDepartmentOrganisationName);
			}
		}

		/// <summary>
		/// Gets or sets the lead auditor flag.
		/// </summary>
		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public bool IsLeadAuditor
		{
			get { return mIsLeadAuditor; }
			set
			{
				if (value != mIsLeadAuditor)
				{
					mIsLeadAuditor = value;
					MarkDirtyNotify("IsLeadAuditor", mIsLeadAuditor);
					// Only a change to true calls ValidateLeadAuditor, which sets IsLeadAuditor to
					// false on each other lead through this same setter. Those false changes do
					// not call back, so there is no recursion, and the collection then raises
					// LeadAuditorInvalid.
					if (mIsLeadAuditor == true)
					{
						(Parent as AuditorsCollection).ValidateLeadAuditor(this);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the auditor'note.
		/// </summary>
		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public string Note
		{
			get { return mNote; }
			set
			{
				if (value != mNote)
				{
					mNote = value;
					MarkDirtyNotify("Note", mNote);
				}
			}
		}

		/// <summary>
		/// Does nothing when the parent is not an AuditorsCollection; the collection's Remove
		/// raises LeadAuditorInvalid when the removed auditor was lead.
		/// </summary>
		public void RemoveFromCollection()
		{
			AuditorsCollection auditors = Parent as AuditorsCollection;

            if (auditors != null)
            {
                auditors.Remove(this);
            }
		}

		/// <summary>
		/// Gets a value indicating whether this live auditor is a duplicate
		/// </summary>
		/// <returns></returns>
		private bool IsDuplicateAuditor()
		{
			// An unassigned auditor (ID -1) or one with no parent is never a duplicate. Otherwise
			// the collection reports true once the same ID occurs a second time, so both entries
			// of person 42 added twice report it.
			if (ID != -1 && Parent != null)
			{
				AuditorsCollection auditors = Parent as AuditorsCollection;
				if (auditors != null)
				{
					return auditors.IsAuditorDuplicate(ID);
				}
			}

			return false;
		}

		/// <summary>
		/// Walks up two levels, from auditor to collection to Audit, and returns null when there is
		/// no parent.
		/// </summary>
		public Audit GetParentAudit()
		{
			if (Parent != null)
			{
				return (Parent as AuditorsCollection).GetParentAudit();
			}

			return null;
		}

		#endregion

		#region IArchived Implementation

		/// <summary>
		/// Gets a flag indicating whether the Live Audit participant has been archived.
		/// </summary>
		public bool IsArchived
		{
			get { return mIsArchived; }
		}

		#endregion

		#region ToString Overloads

		public override string ToString()
		{
			return "Auditor/" + AuditID.ToString() + "/" + ID.ToString();
		}

		#endregion

		#region GetHashCode Overloads

		/// <summary>
		/// Hashes the ToString text, e.g. "Auditor/7/42" for person 42 on audit 7.
		/// </summary>
		public override int GetHashCode()
		{
			return ("Auditor/" + AuditID.ToString() + "/" + ID.ToString()).GetHashCode();
		}

		#endregion

		#region Factory Methods

		internal static Auditor NewAuditor()
		{
			return new Auditor();
		}

		internal static Auditor NewAuditor(int personID, bool isLeadAuditor)
		{
			return new Auditor(personID, isLeadAuditor);
		}

		internal static Auditor NewAuditor(PersonBase person, bool isLeadAuditor)
		{
			return new Auditor(person, isLeadAuditor);
		}

        internal static Auditor NewAuditor(ROPerson person, bool isLeadAuditor)
        {
            return new Auditor(person, isLeadAuditor);
        }

		internal static Auditor GetAuditor(SafeDataReader reader)
		{
			Auditor auditor = new Auditor();
			auditor.Fetch(reader);
			return auditor;
		}

		private void Fetch(SafeDataReader reader)
		{
            SetID(reader.GetInt32("PersonID"));
            SetParentID(reader.GetInt32("AuditID"));
            mPersonName = reader.GetString("PersonName");
            mIsLeadAuditor = reader.GetBoolean("IsLeadAuditor");
            mDepartmentOrganisationName = reader.GetString("DepartmentOrg");
            // When DepartmentOrg is empty, CustomerPath is tried and then SupplierPath. For
            // example, an empty DepartmentOrg with CustomerPath "Sales/North" gives "Sales/North".
            if (mDepartmentOrganisationName == string.Empty)
            {
                mDepartmentOrganisationName = reader.GetString("CustomerPath");
            }

            if (mDepartmentOrganisationName == string.Empty)
            {
                mDepartmentOrganisationName = reader.GetString("SupplierPath");
            }
			mNote = reader.GetString("Note");
			
			// IsPersonDeleted becomes the archive flag that IsArchived exposes for IArchived.
			this.mIsArchived = reader.GetBoolean("IsPersonDeleted");

			reader.GetBytes("Version", 0, this.VersionString, 0, 8);

			// Security is applied after SetID, so the permission request carries this person's ID.
			ApplySecurity();
			MarkOld();
		}

		/// <summary>
		/// Reads the session and user IDs from the current thread's principal, whose identity must
		/// be a BacchusIdentity or the cast throws. Stores the permissions the security client
		/// returns for this auditor in ExtendedSecurityInfo.
		/// </summary>
		private void ApplySecurity()
		{
			SecurityClient client = OblaVo.Bacchus.ServiceClient.SecurityClient.GetInstance();
			BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;

			ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(identity.SessionID, this,
				SecurableObjectType.Auditor, identity.UserID, base.ID);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Runs the base insert or update only when CountAuditors, within the save transaction,
		/// finds no row for this audit and person, so a person already stored on the audit is not
		/// written again.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountAuditors", ParentID, ID);
			if (count == 0)
			{
				base.DoInsertUpdate(helper, args);
			}
		}

		/// <summary>
		/// Deletes by the parent ID taken from args together with the person ID.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteNonQuery(args.Transaction, "DeleteAuditorByPK", args.Parent.ID, ID);
		}

		/// <summary>
		/// Looks up the database copy in the parent Audit's AuditorsCollection by person ID; null
		/// when no parent is given.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				return (parentServerObject as Audit).AuditorsCollection.ItemByID(ID);
			}

			return null;
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Only the lead flag and the note are copied; the name and department stay as loaded.
			Auditor dbItem = dbObj as Auditor;
			if (dbItem != null)
			{
				// Concurrency checking is handled at the collection level only, not needed at the
				// individual item level.
				mIsLeadAuditor = dbItem.IsLeadAuditor;
				mNote = dbItem.Note;
			}
		}

		#endregion

		#region Broken Rules

		/// <summary>
		/// Each rule key is prefixed with the ID, e.g. "42AuditorNotUnique", so the keys differ per
		/// person. An auditor with ID -1 breaks only NoPersonAssigned, since IsDuplicateAuditor
		/// returns false for it.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			BrokenRules.Assert(String.Format("{0}AuditorNotUnique", ID), "This person is already assigned as an auditor on this audit", "PersonID", IsDuplicateAuditor());
			BrokenRules.Assert(String.Format("{0}NoPersonAssigned", ID), "You must select a person for the auditor", "PersonID", (ID == -1));
		}

		#endregion

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes use the base parameters; inserts and updates send the audit, person, lead
			// flag and note listed here.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			System.Collections.ArrayList parameters = new System.Collections.ArrayList();

			parameters.Add(ConnectionFactory.GetParameter("@AuditID", AuditID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@PersonID", ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@IsLeadAuditor", mIsLeadAuditor, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Note", mNote, String.Empty, "Sql"));

			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		protected override void ReFetch() { }

		#region Criteria

		/// <summary>
		/// The criteria carry the audit and person IDs; their fields default to -1.
		/// </summary>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(this.AuditID, ID);
		}

        [Serializable]
		private class Criteria : CriteriaBase
		{
			public int mAuditID = -1;
			public int mPersonID = -1;

            public Criteria(int auditID, int personID)
                : base(typeof(Auditor))
            {
				mAuditID = auditID;
				mPersonID = personID;
			}
		}

		#endregion

		#region IFriendlyName Implementation

		/// <summary>
		/// Uses the person name, which stays empty for an auditor built from an ID alone unless
		/// PersonName is set.
		/// </summary>
		public override string FriendlyName
		{
			get { return mPersonName; }
		}

		#endregion

	}
}
