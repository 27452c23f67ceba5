/*
 * Holds one entry of a copy-holder list template: either a person or a group, plus a copy type,
 * copy number and comment. Instances are made only through the factory methods: new ones get an ID
 * from Session2.NewID, and loaded ones are filled from a SafeDataReader row by Fetch. Setters of
 * saved fields call MarkDirtyNotify only when the value really changes, while the name fields are
 * display data that are neither marked dirty nor saved. Before saving, CheckSimpleRules checks
 * field lengths and asks the parent CopyHolderTemplatesCollection whether the copy number is
 * already used. GetParametersCollection then builds the stored-procedure parameters.
 */
using System;
using System.Data;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;


using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class CopyHolderTemplate : BacchusBusinessBase
	{
		#region Attributes

		/// <summary>
		/// -1 means no person is assigned; CopyholderName and the save parameters work with this
		/// sentinel.
		/// </summary>
		int mCopyHolderPersonID							= -1;
		string mCopyHolderPersonName					= string.Empty;

        string mDepartmentDescription = string.Empty;
        string mCustomerDescription = string.Empty;
        string mSupplierDescription = string.Empty;
        /// <summary>
        /// Cached display value; while it is empty, the DepartmentOrganisation getter derives it
        /// from the three descriptions above.
        /// </summary>
        string mDepartmentOrganisation = string.Empty;

		/// <summary>
		/// -1 means no group; any other value makes IsGroup true and puts the group name first in
		/// CopyholderName.
		/// </summary>
		int mCopyHolderGroupID							= -1;
		string mCopyHolderGroupName						= string.Empty;

		int mCopyTypeID									= -1;
		string mCopyTypeName							= string.Empty;

		int mCreatedByPersonID							= -1;
		/// <summary>
		/// Read-only flag that only Fetch sets.
		/// </summary>
		bool mCopyHolderIsArchived;

		string mCopyNumber								= string.Empty;
		string mComment									= string.Empty;

		//size constants
		private const int NumberLength                  = 200;
		private const int CommentLength					= 200;


		#endregion //Attributes

		#region Constructors

		/// <summary>
		/// Every factory path runs through here, so each instance is a child object, and
		/// mCopyTypeID, which starts at -1, becomes 1 through AssignClientDefaults.
		/// </summary>
		private CopyHolderTemplate()
		{
			MarkAsChild();
			AssignClientDefaults();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so child marking and defaults are applied
		/// before the ID is set.
		/// </summary>
		private CopyHolderTemplate(int ID) : this()
		{
			SetID(ID);
		}


		#endregion

		#region Properties

		public int CopyHolderListTemplateID
		{
			get { return ParentID; }
		}

		public int CopyHolderPersonID
		{
			get
			{ 
				return mCopyHolderPersonID; 
			}
			set
			{
				// Assigning the same value again leaves the object clean, because only a real
				// change marks it dirty.
				if (value != mCopyHolderPersonID)
				{
					mCopyHolderPersonID = value;
					MarkDirtyNotify("CopyHolderPersonID", mCopyHolderPersonID, "");
				}
			}
		}

		/// <summary>
		/// Display-only: the setter does not mark dirty and the value is not among the save
		/// parameters.
		/// </summary>
		[Visibility(VisibilityTargets.Reference), SystemKeyField("CopyHolderPersonID")]
		public string CopyHolderPersonName
		{
			get
			{
				return mCopyHolderPersonName;
			}
			set
			{
				mCopyHolderPersonName = value;
			}
		}

        public string DepartmentOrganisation
        {
            get
            {
                // An empty or whitespace value falls back to the department, then the customer,
                // then the supplier description, and caches the result. Example: department "",
                // customer "Sales", supplier "Parts" gives "Sales". If all three are blank, the
                // empty supplier text is cached and the fallback runs again on the next read.
                if (mDepartmentOrganisation.Trim().Length == 0)
                {
                    if (mDepartmentDescription.Trim().Length > 0)
                    {
                        mDepartmentOrganisation = mDepartmentDescription;
                    }
                    else if (mCustomerDescription.Trim().Length > 0)
                    {
                        mDepartmentOrganisation = mCustomerDescription;
                    }
                    else
                    {
                        mDepartmentOrganisation = mSupplierDescription;
                    }

                }
                return mDepartmentOrganisation;
            }
            set
            {
                mDepartmentOrganisation = value;
            }
        }

		public int CopyHolderGroupID
		{
			get
			{ 
				return mCopyHolderGroupID; 
			}
			set
			{
				if (value != mCopyHolderGroupID)
				{
					mCopyHolderGroupID = value;
					MarkDirtyNotify("CopyHolderGroupID", mCopyHolderGroupID, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Reference), SystemKeyField("CopyHolderGroupID")]
		public string CopyHolderGroupName
		{
			get
			{
				return mCopyHolderGroupName;
			}
			set
			{
				mCopyHolderGroupName = value;
			}
		}

		public string CopyholderName
		{
			get
			{
				// The group wins whenever it is set; otherwise any person ID of 0 or more gives
				// the person name. Example: group -1 and person 7 gives the person name; both -1
				// gives "Unassigned".
				if (mCopyHolderGroupID != -1)
				{
					return mCopyHolderGroupName;
				} 
				else
				{
					if (mCopyHolderPersonID > -1)
					{
						return mCopyHolderPersonName;
					} 
					else
					{
						return "Unassigned";
					}
				}
			}
		}

		public int CopyTypeID
		{
			get
			{ 
				return mCopyTypeID; 
			}
			set
			{
				if (value != mCopyTypeID)
				{
					mCopyTypeID = value;
					MarkDirtyNotify("CopyTypeID", mCopyTypeID, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Reference), SystemKeyField("CopyTypeID")]
		public string CopyTypeName
		{
			get
			{
				return mCopyTypeName;
			}
			set
			{
				mCopyTypeName = value;
			}
		}

		[Visibility(VisibilityTargets.Reference)]
		public int CreatedByPersonID
		{
			get
			{ 
				return mCreatedByPersonID; 
			}
		}

		public bool IsGroup
		{
			get
			{ 
				// Uses the same test as the first branch of CopyholderName.
				return mCopyHolderGroupID != -1;
			}
		}


		[Visibility(VisibilityTargets.Reference)]
		public string CopyNumber
		{
			get
			{ 
				return mCopyNumber; 
			}
			set
			{
				if (value != mCopyNumber)
				{
					mCopyNumber = value;
					MarkDirtyNotify("CopyNumber", mCopyNumber, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Reference)]
		public string Comment
		{
			get
			{ 
				return mComment; 
			}
			set
			{
				if (value != mComment)
				{
					mComment = value;
					MarkDirtyNotify("Comment", mComment, "");
				}
			}
		}

		public bool CopyHolderIsArchived
		{
			get { return mCopyHolderIsArchived; }
		}


		#endregion //Properties


		private bool IsCopyNumberDuplicate()
		{
			//Returns true when copy number is not unique
			if (mCopyNumber.Trim().Length == 0)
			{
				return false;
			}

			// An item that is not held by a CopyHolderTemplatesCollection has nothing to compare
			// against and passes the check.
			CopyHolderTemplatesCollection parentCollection = Parent as CopyHolderTemplatesCollection;
			if (parentCollection == null)
			{
				return false;
			}
			else
			{
				return parentCollection.IsCopyNumberDuplicate(this);
			}

		}


		#region Factory Methods

		internal static CopyHolderTemplate NewCopyHolderTemplate()
		{
			// Person and group both stay -1, so CopyholderName returns "Unassigned" until one of
			// them is set.
			return new CopyHolderTemplate(Session2.NewID);

		}
		
		internal static CopyHolderTemplate NewCopyHolderTemplate(int templateID, bool isGroup)
		{
			CopyHolderTemplate copyHolderRow = new CopyHolderTemplate(Session2.NewID);

			// Writes the field directly, without the setter, so no dirty notification is raised;
			// the other ID stays -1, and the caller sets the matching name.
			if (isGroup)
				copyHolderRow.mCopyHolderGroupID = templateID;
			else
				copyHolderRow.mCopyHolderPersonID = templateID;

			return copyHolderRow;
		}


		internal static CopyHolderTemplate GetCopyHolderTemplate(SafeDataReader reader)
		{
			// Uses the parameterless constructor because Fetch takes the ID from the row.
			CopyHolderTemplate copyHolderRow = new CopyHolderTemplate();
			copyHolderRow.Fetch(reader);
			return copyHolderRow;
		}

		#endregion //Factory Methods

		#region Data Access

		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("CopyHolderListTemplateID"));

			mCopyHolderPersonID		                = reader.GetInt32("CopyHolderPersonID");
			mCopyHolderPersonName	                = reader.GetString("CopyHolderPersonName");

            mCopyHolderGroupID = reader.GetInt32("CopyHolderGroupID");
            mCopyHolderGroupName = reader.GetString("CopyHolderGroupName");

            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mCustomerDescription = reader.GetString("CustomerDescription");
            mSupplierDescription = reader.GetString("SupplierDescription");
            // Cleared so that the DepartmentOrganisation getter derives the value from the
            // descriptions just read.
            mDepartmentOrganisation = string.Empty;

            mCopyTypeID = reader.GetInt32("CopyTypeID");
            mCopyTypeName = reader.GetString("CopyTypeName");
            mCopyNumber = reader.GetString("CopyNumber");
            mComment = reader.GetString("Comment");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCopyHolderIsArchived = reader.GetBoolean("CopyHolderIsArchived");

            // Copies up to 8 bytes of the Version column into VersionString, starting at offset 0.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            

			mOID = ID;
			// Marks the object as already persisted, so a later save is not treated as a new
			// insert.
			MarkOld();

		}

		#region Save..
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{

			// Without a parent server object there is nothing to look up. Otherwise the matching
			// item is found by this object's ID in the parent list template's collection.
			if (parentServerObject == null)
				return null;

            CopyHolderListTemplate copyHolderListTemplateServerObject = parentServerObject as CopyHolderListTemplate;

            return copyHolderListTemplateServerObject.CopyHolderTemplatesCollection.ItemByID(ID);
            
        }
		protected override void CopyValuesTo (BacchusBusinessBase dbObj)
		{
            CopyHolderTemplate CopyHolderTemplateObject = dbObj as CopyHolderTemplate;

            // Does nothing when dbObj is not a CopyHolderTemplate. The descriptions, creator and
            // archive flag are not copied; only the editable fields and their names are.
            if (CopyHolderTemplateObject == null)
                return;

            mCopyHolderPersonID                             = CopyHolderTemplateObject.CopyHolderPersonID;
            mCopyHolderPersonName                           = CopyHolderTemplateObject.CopyHolderPersonName;

            mCopyHolderGroupID                              = CopyHolderTemplateObject.CopyHolderGroupID;
            mCopyHolderGroupName                            = CopyHolderTemplateObject.CopyHolderGroupName;

            mCopyTypeID                                     = CopyHolderTemplateObject.CopyTypeID;
            mCopyTypeName                                   = CopyHolderTemplateObject.CopyTypeName;


            mCopyNumber                                     = CopyHolderTemplateObject.CopyNumber;
            mComment                                        = CopyHolderTemplateObject.Comment;

        }

		protected override void AssignClientDefaults ()
		{
			// Only the -1 sentinel is replaced, so a copy type that is already set is kept.
			if (mCopyTypeID == -1)
			{
				mCopyTypeID = 1;
			}
		}

		protected override void AssignServerDefaults ()
		{
			// Filled only while still unset, so fetched rows keep the stored creator and new rows
			// get the current user.
			if (mCreatedByPersonID == -1)
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();

			base.AssignServerDefaults();
		}


		protected override void CheckSimpleRules()
		{

			// Each rule key is prefixed with the ID so items in the same list keep separate
			// entries. A true condition breaks the rule; for example, a copy number 201 characters
			// long after trimming breaks NumberLengthExceeded.
			BrokenRules.Assert(ID + "NumberLengthExceeded", 
				"The copy number specified exceeds the maximum length of " + NumberLength, 
				"CopyNumber", mCopyNumber.Trim().Length > NumberLength);

			BrokenRules.Assert(ID + "CommentLengthExceeded", 
				"The comment specified exceeds the maximum length of " + CommentLength, 
				"Comment", mComment.Trim().Length > CommentLength);

			// The uniqueness check relies on the parent collection, so it only has an effect for
			// items inside a CopyHolderTemplatesCollection.
			BrokenRules.Assert(ID + "NumberNotUnique", 
				"The copy number specified is not unique within the collection", 
				"CopyNumber", IsCopyNumberDuplicate());

			base.CheckSimpleRules();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Inserts return the base parameter list in full, so the parameters built below are
			// used only for other update types.
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				return base.GetParametersCollection(updateType);
			}

			ArrayList parameters = new ArrayList();

			// Only Modify sends @ID; any other non-insert type sends the remaining fields without
			// it.
			if (updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter ("@ID", ID, -1, "Sql"));

			parameters.Add(ConnectionFactory.GetParameter ("@CopyHolderListTemplateID", CopyHolderListTemplateID, -1, "Sql"));

			parameters.Add(ConnectionFactory.GetParameter ("@CopyHolderPersonID", mCopyHolderPersonID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter ("@CopyHolderGroupID", mCopyHolderGroupID, -1, "Sql"));

			parameters.Add(ConnectionFactory.GetParameter ("@CopyTypeID", mCopyTypeID, -1, "Sql"));


			parameters.Add(ConnectionFactory.GetParameter ("@CopyNumber", mCopyNumber, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter ("@Comment", mComment, string.Empty, "Sql"));

			if (updateType == BusinessBaseUpdateType.Insert)
			{
				parameters.Add(ConnectionFactory.GetParameter ("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));

			}



			return (IDataParameter[]) parameters.ToArray(typeof (IDataParameter));
		}

		#endregion //Save..

		#region Refresh..

		/// <summary>
		/// Carries only the item ID; NewCriteria builds it from the current ID.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;


			public Criteria(int ID) : base(typeof(CopyHolderTemplate))
			{
				mID = ID;
			}

		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{

		}

		#endregion //Refresh
		#endregion //Data Access

		/// <summary>
		/// The numeric ID as text, for example "42".
		/// </summary>
		public override string FriendlyName
        {
            get { return ID.ToString();  }
        }
	}
}
