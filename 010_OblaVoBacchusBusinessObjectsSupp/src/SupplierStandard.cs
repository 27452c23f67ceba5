using System;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    /// <summary>
    /// Supplier standard business object class
    /// </summary>
    [Serializable]
	public class SupplierStandard : BacchusBusinessBase
    {
		#region Business Methods

        /// <summary>
        /// Lost for number, this is the length constraint on the Number field.
        /// </summary>
        private const int NumberLength = 20;

        /// <summary>
        /// Lost for scope, this is the length constraint on the Scope field.
        /// </summary>
        private const int ScopeLength = 200;

        /// <summary>
        /// -1 means no type or assessment body has been chosen. GetParametersCollection passes -1
        /// as the default for these parameters.
        /// </summary>
        private int mTypeID = -1;
        private string mNumber = String.Empty;
        private int mAssessmentBodyID = -1;
        private string mScope = String.Empty;
        private string mComment = String.Empty;
        private string mTypePath = String.Empty;
        private string mAssessmentBodyPath = String.Empty;
		private int mSupplierID = -1;
		
		/// <summary>
        /// Creates a instance of this class
        /// </summary>
		private SupplierStandard()
		{
			// Marked as a child, so it is saved through its parent SupplierStandardsCollection.
			MarkAsChild();
		}

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="ID"></param>
		private SupplierStandard(int ID)
            : this()
        {
			//set the new primary key ID for the supplier.
			SetID(ID);
		}


        ///<summary>
        /// Parent Supplier ID
        ///</summary>
        public int SupplierID
        {
            get
            {
                return mSupplierID;
            }
            set
            {
                if (value != mSupplierID)
                {
                    mSupplierID = value;
                    MarkDirtyNotify("SupplierID", mSupplierID);
                }
            }
        }

        ///<summary>
		/// Get or set type ID
		///</summary>
		public int TypeID
		{
			get
			{
				return mTypeID;
			}
			set
			{
				if (value != mTypeID)
				{
					mTypeID = value;
                    MarkDirtyNotify("TypeID", mTypeID);
				}
			}
		}

        ///<summary>
		/// Get or set the value of the Number field.
		///</summary>
        [Visibility(VisibilityTargets.SupplierListHierarchy)]
		public string Number
		{
			get
			{
				return mNumber;
			}
			set
			{
				if (value != mNumber)
				{
					mNumber = value;
					MarkDirtyNotify("Number", mNumber);
				}
			}
		}

        ///<summary>
        /// Get or set assessment body
        ///</summary>
        public int AssessmentBodyID
        {
            get
            {
                return mAssessmentBodyID;
            }
            set
            {
                if (value != mAssessmentBodyID)
                {
                    mAssessmentBodyID = value;
                    MarkDirtyNotify("AssessmentBodyID", mAssessmentBodyID);
                }
            }
        }

        ///<summary>
		/// Get or set the value of the Scope field.
		///</summary>
        [Visibility(VisibilityTargets.SupplierListHierarchy)]
		public string Scope
		{
			get
			{
				return mScope;
			}
			set
			{
				if (value != mScope)
				{
					mScope = value;
					MarkDirtyNotify("Scope", mScope);
				}
			}
		}

		///<summary>
		/// Get or set the value of the Comment field.
		///</summary>
        [Visibility(VisibilityTargets.SupplierListHierarchy)]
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
					MarkDirtyNotify("Comment", mComment);
				}
			}
		}

        /// <summary>
        /// Type's tree path
        /// </summary>
        [Visibility(VisibilityTargets.SupplierListHierarchy)]
        [SystemKeyField("TypeID")]
        public string TypePath
        {
            get { return mTypePath; }
            // The path setters do not mark the object dirty. Changing a path alone does not
            // trigger a save, and paths are not written in GetParametersCollection.
            set { mTypePath = value; }
        }

        /// <summary>
        /// Assessment body tree path
        /// </summary>
        [Visibility(VisibilityTargets.SupplierListHierarchy)]
        [SystemKeyField("AssessmentBodyID")]
        public string AssessmentBodyPath
        {
            get { return mAssessmentBodyPath; }
            set { mAssessmentBodyPath = value; }
        }

        /// <summary>
        /// Get the parent supplier by walking up the hierarchy
        /// </summary>
        /// <returns>The parent supplier, or null</returns>
        public Supplier GetParentSupplier()
        {
            if (Parent != null)
            {
                // This assumes the parent is a SupplierStandardsCollection. Any other parent type
                // gives a null from the cast and then throws.
                return (Parent as SupplierStandardsCollection).GetParentSupplier();
            }
            else
            {
                return null;
            }
        }

		#endregion

		#region Factory Methods

        /// <summary>
        /// Factory method to create a new instance of the SupplierStandard class
        /// </summary>
        /// <returns>Instance of SupplierStandard.</returns>
        public static SupplierStandard NewSupplierStandard()
		{
			// Session2.NewID supplies the provisional key. On insert the @ID parameter sends -1 in
			// its place.
			return new SupplierStandard(Session2.NewID);
		}
		#endregion

		#region Data Access (Server-side Code)

        /// <summary>
        /// ADO.Net 2.0 implementation of the DataPortal_Create        
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            SetID(crit.mID);
        }
		#endregion

		#region Factory Methods (Server)
        /// <summary>
        /// Calls the Fetch method to build an object containing the data
        /// held in the form field SafeDataReader.
        /// </summary>
        /// <param name="reader">data retrieved from the database
        /// using the Supplier.DataPortal_Fetch method.</param>
        internal static SupplierStandard GetSupplierStandards(
            CSLA.Data.SafeDataReader reader)
        {
            SupplierStandard childObj = new SupplierStandard();
            childObj.Fetch(reader);
            return childObj;
        }

        /// <summary>
        /// Loads a SupplierStandard object from the reader provided.
        /// </summary>
        /// <param name="reader">SafeDataReader encapsulating data fetched 
        /// from the database</param>
        private void Fetch(CSLA.Data.SafeDataReader reader)
        {
			//Load data from the incoming data reader.
			//Note! The FIELD names should ALWAYS match the database column name
            SetID(reader.GetInt32("ID"));
            // Field names must match the database column names.
            mSupplierID = reader.GetInt32("SupplierID");
            mTypeID = reader.GetInt32("TypeID");
			mNumber = reader.GetString("Number");
            mAssessmentBodyID = reader.GetInt32("AssessmentBodyID");
			mScope = reader.GetString("Scope");
			mComment = reader.GetString("Comment");
            mTypePath = reader.GetString("TypePath");
            mAssessmentBodyPath = reader.GetString("AssessmentBodyPath");

            // The 8-byte row version is read for concurrency checks when the object is saved.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            // mOID records the ID loaded from the database. MarkOld then flags the object as
            // existing and clean.
            mOID = ID;
            MarkOld();
        }

        /// <summary>
        /// Get the server-side equivalent of this object
        /// </summary>
        /// <param name="parentServerObject">The server-side parent of this object</param>
        /// <returns></returns>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The matching child is found by ID in the server-side parent's collection. A
                // parent that is not a Supplier throws here.
                return (parentServerObject as Supplier).SupplierStandardsCollection.ItemByID(ID);
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// Override to copy the values of the given database object into this object
		/// </summary>
		/// <param name="dbObj"></param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			SupplierStandard supStand = dbObj as SupplierStandard;

			if ( supStand != null )
			{
				// SupplierID is not copied, so the parent link stays as it is on this object.
				mTypeID = supStand.TypeID;
				mNumber = supStand.Number;
				mAssessmentBodyID = supStand.AssessmentBodyID;
                mScope = supStand.Scope;
				mComment = supStand.Comment;
                mAssessmentBodyPath = supStand.AssessmentBodyPath;
                mTypePath = supStand.TypePath;
            }
		}

        /// <summary>
        /// See; <see cref="BacchusBusinessBase"/>
        /// </summary>
		protected override void CheckDelayedRules()
		{
			base.CheckDelayedRules();
		}

        /// <summary>
        /// See; <see cref="BacchusBusinessBase"/>
        /// </summary>
		protected override void CheckSimpleRules()
		{
			// The length is measured after trimming, the same as the value that is saved. Example:
			// "AB12  " counts as 4 characters.
			BrokenRules.Assert("NumberLengthExceeded",
                               string.Format(
                                   "The length of the Number field has exceeded the maximum length of {0}",
                                   NumberLength.ToString()), "Number",
                               (mNumber.Trim().Length > NumberLength));
			BrokenRules.Assert("ScopeLengthExceeded",
                               string.Format(
                                   "The length of the Scope field has exceeded the maximum length of {0}",
                                   ScopeLength.ToString()), "Scope",
                               (mScope.Trim().Length > ScopeLength));

			base.CheckSimpleRules();
		}

        /// <summary>
        /// Overrides; <see cref="BacchusBusinessBase.GetParametersCollection"/>.
        /// </summary>
        protected override System.Data.IDataParameter[]
            GetParametersCollection
            (BusinessBaseUpdateType updateType)
        {
            // The default simply returns the version and contains nothing incremental to the 
            // existing parameters
            if (updateType ==
                BusinessBaseUpdateType.Modify)
            {
                // A version-only update needs only the base parameters.
                return base.GetParametersCollection(updateType);
			}

            System.Collections.ArrayList parameterList =
                new System.Collections.ArrayList();
          
            // If this is an INSERT, make sure the ID is set to -1
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameterList.Add(
                    ConnectionFactory.GetParameter("@ID", ID, -1));
            }

            // The parent link is sent from ParentID, not from mSupplierID.
            parameterList.Add(ConnectionFactory.GetParameter(
                "@Supplier", ParentID, String.Empty));
            parameterList.Add(ConnectionFactory.GetParameter(
                "@TypeID", mTypeID, -1));
			// The text is saved trimmed, while the object keeps the untrimmed value in memory.
			parameterList.Add(ConnectionFactory.GetParameter(
                "@Number", mNumber.Trim(), String.Empty));
            parameterList.Add(ConnectionFactory.GetParameter(
                "@AssessmentBodyID", mAssessmentBodyID, -1));
			parameterList.Add(ConnectionFactory.GetParameter(
                "@Scope", mScope.Trim(), String.Empty));
			parameterList.Add(ConnectionFactory.GetParameter(
                "@Comment", mComment.Trim(), String.Empty));

            return (System.Data.IDataParameter[])parameterList.ToArray(typeof(System.Data.IDataParameter));
        }

        /// <summary>
        /// Creates a new criteria for this dependent object
        /// </summary>
        /// <returns>New criteria</returns>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        /// <summary>
        /// Re-fetches data for object
        /// </summary>
		protected override void ReFetch()
		{
            // not supported
        }
		#endregion

		#region Pseudo Properties

		///<summary>
		/// A friendly name for the item
		///</summary>
		public override string FriendlyName
		{
			get
			{
				return ID.ToString();
			}
		}
		#endregion

		#region Criteria

        /// <summary>
        /// Overloaded <see cref="CriteriaBase"/> class
        /// </summary>
        [Serializable]
		private new class Criteria : CriteriaBase
		{
			public int mID = -1;

			public Criteria(int ID)
				: base(typeof (SupplierStandard))
			{
                mID = ID;
			}
		}

		#endregion
    }
}
