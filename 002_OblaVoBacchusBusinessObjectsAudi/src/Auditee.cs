/*
 * Represents one person assigned as auditee to an audit, as a child of AuditeesCollection; ID is
 * the person ID and ParentID is the audit ID. An auditee is created through the internal factories
 * from a person object or a person ID, or loaded from a data reader row, which also applies
 * instance permissions and marks it old. On save, insert and update are skipped when the database
 * already counts this person on the audit; delete uses the audit and person IDs. Validation flags
 * a missing person (ID -1) and the same person appearing twice in the parent collection.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.Collections;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.CommonTypes;

using OblaVo.Bacchus.BusinessObjects.Audits.Utils ;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient ;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Security ;


using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{

	[Serializable()]
	public class Auditee : BacchusBusinessBase , IArchived 
	{

        #region private fields
        
        /// <summary>
        /// Set only from the IsPersonDeleted column during fetch and reported through IsArchived.
        /// </summary>
        private bool mIsArchived;
		private string mPersonName=string.Empty;
        private string mNote = string.Empty;
        private string mDepartmentOrganisationName = string.Empty;
      
		#endregion

        #region Business Methods

		#region public properties

		public int AuditID
		{
			get
			{
				// The audit ID is kept as the parent ID, which Fetch sets from the AuditID column.
				return ParentID;
			}
		}


        [VisibilityAttribute(VisibilityTargets.View)]
        [SystemKeyField("ID")]
        public string PersonName
		{
			get
			{
				return mPersonName;
			}
			set
			{
				// Unlike Note, assigning the same value still marks the object dirty.
				mPersonName=value;
				MarkDirtyNotify("PersonName",mPersonName);
			}
		}

	  
        public string DepartmentOrganisationName
        {
            get
            {
                return mDepartmentOrganisationName;
            }
            set
            {
                mDepartmentOrganisationName = value;
                MarkDirtyNotify("DepartmentOrganisationName", mDepartmentOrganisationName);
            }
        }


        [VisibilityAttribute(VisibilityTargets.View)]
        public string Note
        {
            get
            {
                return mNote;
            }
            set
            {
                // Equal values are ignored, so reassigning the current note does not mark the
                // object dirty.
                if (value != mNote)
                {
                    mNote = value;
                    MarkDirtyNotify("Note", mNote);
                }
            }
        }


	    #endregion

        public void RemoveFromCollection()
        {
            // Acts only when the parent is an AuditeesCollection; with any other parent, or none,
            // the call does nothing.
            if (Parent as AuditeesCollection != null)
            {
                (Parent as AuditeesCollection).Remove(this);
            }
        }
        



		#endregion



		#region validation rules

		private bool IsDuplicateAuditee()
		{
			// An auditee with no person (ID -1) is never reported as a duplicate here; the
			// NoPersonAssigned rule covers that case instead.
			if (ID!=-1  && Parent!=null)
			{
				AuditeesCollection auditees = Parent as AuditeesCollection;

				if (auditees != null)
				{ 				 
					return auditees.IsAuditeeDuplicate(ID);
				}
				
			}
			return false;
		}


		#endregion



		#region Business Methods


		public Audit GetParentAudit()
		{
			if (Parent != null)
			{
				// The direct cast throws InvalidCastException for a parent of another type instead
				// of returning null.
				return ((AuditeesCollection)this.Parent).GetParentAudit();
			}
			else
			{
				return null;
			}   
		}
		#endregion


		#region Constructors
		/// <summary>
		/// Every constructor chains here, so each auditee is marked as a child object.
		/// </summary>
		private Auditee()
		{  MarkAsChild();}

		private Auditee(PersonBase person):this()
		{
			SetID(person.ID);
			mPersonName=person.FullName;
		    mDepartmentOrganisationName = person.DepartmentOrganisationPath;

		}


		/// <summary>
		/// Sets only the person ID; the name and department stay empty until they are fetched or
		/// copied in.
		/// </summary>
		private Auditee(int personID) : this()					
		{
			SetID(personID);

		}


        private Auditee(ROPerson person)
            : this()
        {
            SetID(person.ID);
            mPersonName = person.FullName;
            // Unlike the PersonBase constructor, this one takes the department text from
            // DepartmentOrganisationDescription rather than a path.
            mDepartmentOrganisationName = person.DepartmentOrganisationDescription;

        }
        #endregion



		#region Factory Methods


		internal static Auditee NewAuditee()
		{
			return new Auditee();
		}


		internal static Auditee NewAuditee(PersonBase person)
		{
			return new Auditee(person);
		}



		internal static Auditee NewAuditee(int personID)
		{
			return new Auditee(personID);
		}

        internal static Auditee NewAuditee(ROPerson person)
        {
            return new Auditee(person);
        }

		internal static Auditee GetAuditee(SafeDataReader reader)
		{
			Auditee item=new Auditee();

			item.Fetch(reader);
			
			return item;
		}


		private void Fetch(SafeDataReader reader )
		{

			// Columns are read by name: PersonID becomes ID and AuditID becomes the parent ID.
			SetID(reader.GetInt32("PersonID"));
		    SetParentID(reader.GetInt32("AuditID"));

            mPersonName = reader.GetString("PersonName");
            mDepartmentOrganisationName = reader.GetString("DepartmentOrg");
            // The department falls back to CustomerPath and then SupplierPath, each tried only
            // while the value is still empty; if all three are empty it stays empty.
            if (mDepartmentOrganisationName == string.Empty)
            {
                mDepartmentOrganisationName = reader.GetString("CustomerPath");
            }
            if (mDepartmentOrganisationName == string.Empty)
            {
                mDepartmentOrganisationName = reader.GetString("SupplierPath");
            }

			mNote = reader.GetString("Note");
			mIsArchived = reader.GetBoolean("IsPersonDeleted");
		    // Copies 8 bytes of the Version column into VersionString.
		    reader.GetBytes("Version", 0, VersionString, 0, 8);

			// Security runs after ID is set because the permissions lookup uses it; MarkOld then
			// flags the object as loaded rather than new.
			ApplySecurity() ;
			MarkOld();

		}

		
		private void ApplySecurity()
		{
			SecurityClient client = SecurityClient.GetInstance();
			// The cast requires the thread principal's identity to be a BacchusIdentity; any other
			// identity makes it throw.
			var bi = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(bi.SessionID, this, SecurableObjectType.Auditee, bi.UserID, ID);
		}
        #endregion


        #region Data Access

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mAuditID = -1;
			public int mPersonID = -1;

			public Criteria(int auditID, int personID) : base(typeof(Auditee))
			{
				mAuditID = auditID;
				mPersonID = personID;
			}
		}

		
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// check is there's already an auditee of this type
			// before inserting new one
		    var alreadyExists =
		        (int) helper.ExecuteScalar(args.Transaction, "CountAuditees", ParentID, ID)> 0;

		    // A CountAuditees result above zero for this audit and person skips the base
		    // insert/update entirely, so an existing row, note included, is left as it is.
		    if (!alreadyExists) base.DoInsertUpdate(helper, args);
		}

		protected override  void  DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Deletes using the parent's ID taken from args and this auditee's person ID.
			helper.ExecuteNonQuery(args.Transaction, "DeleteAuditeeByPK", args.Parent.ID, ID);
		}

		#region GetServerObject
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
		    // Finds this person in the server-side audit's auditees; a null parent yields null.
		    return parentServerObject == null ? null : (parentServerObject as Audit).AuditeesCollection.ItemByID(ID);
		}
		#endregion


		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Copies the note, name and department from the given object into this one; an
			// argument that is not an Auditee leaves this object unchanged.
			var dbAuditee =dbObj as Auditee;
		    if (dbAuditee != null)
		    {
		        mNote = dbAuditee.Note;
		        mPersonName = dbAuditee.PersonName;
                mDepartmentOrganisationName = dbAuditee.DepartmentOrganisationName;
                
		    }
		}

		#region Validation rules
        protected override void CheckSimpleRules()
		{
           

			// Rule names carry the ID so that each auditee's rules stay separate, for example
			// 12AuditeeNotUnique for person 12.
			BrokenRules.Assert(string.Format("{0}AuditeeNotUnique", ID), "The audite must not already be assigned to the audit", "PersonID", IsDuplicateAuditee());
			BrokenRules.Assert(string.Format("{0}NoPersonAssigned", ID), "You must select a person for this auditee", "PersonID", ID==-1 );
		}
        #endregion
		#region Prepare command
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters; insert and update pass the audit ID, person ID and
            // note.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            var parametersList = new ArrayList();

            parametersList.Add(ConnectionFactory.GetParameter("@AuditID", AuditID, -1, "Sql"));
            parametersList.Add(ConnectionFactory.GetParameter("@PersonID", ID, -1, "Sql"));
            parametersList.Add(ConnectionFactory.GetParameter("@Note", mNote, -1, "Sql"));


            return (IDataParameter[])parametersList.ToArray(typeof(IDataParameter));
        }
					
		#endregion
		#region ReFetch
		protected override void ReFetch()
		{
			//nothing is done here;

		}
		#endregion

		#region New Criteria
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(AuditID,ID);
		}
		#endregion

        #endregion

        public override string FriendlyName
        {
            get
            {
                return mPersonName;
            }
        }

#region IArchivedimplementation

        public bool IsArchived
        {
            get
            {
                return mIsArchived;
            }
        }
#endregion

        public override string ToString()
        {
          // Builds a key of the form Auditee/auditID/personID, for example Auditee/5/12;
          // GetHashCode hashes the same string.
          return "Auditee/" + ParentID.ToString() + "/" + ID.ToString();
        }

        public override int GetHashCode()
        {
            return ("Auditee/" + ParentID.ToString() + "/" + ID.ToString()).GetHashCode();
        }
    }
}
