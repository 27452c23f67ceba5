using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// DepartmentOtherSubject business object specialized from BacchusBusinessBase class
    /// </summary>   
    [Serializable()]
    public class DepartmentOtherSubject : BacchusBusinessBase, IRelationship
    {
        #region Business Methods

        string mOtherSubjectDescription = string.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubject"/> class
        /// </summary>
        private DepartmentOtherSubject()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubject"/> class
        /// </summary>
        /// <param name="otherSubjectID">the OtherSubjectID value</param>
        private DepartmentOtherSubject(System.Int32 otherSubjectID) : this()
        {	
            SetID(otherSubjectID);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubject"/> class
        /// </summary>
        /// <param name="otherSubjectID">the OtherSubjectID value</param>
        /// <param name="description">The OtherSubjectDescription value</param>
        private DepartmentOtherSubject(
            System.Int32 otherSubjectID, 
            string description) : this(otherSubjectID)
        {	
            mOtherSubjectDescription = description;
        }

        /// <summary>
        /// Gets the departmentID value
        /// </summary>
        public System.Int32 DepartmentID
        {
            get
            {
                return ParentID;
            }	
        }

        [VisibilityAttribute(VisibilityTargets.GridOnly)]
        public System.String OtherSubjectDescription
        {
            get
            {
                return mOtherSubjectDescription;
            }	
        }

        /// <summary>
        /// Creates an instance of the unique ID for this business object
        /// </summary>
        public override string ToString()
        {
            // The key combines department and subject so two links to the same subject from
            // different departments differ, e.g. department 3 and subject 7 give
            // "DepartmentOtherSubject/3/7".
            return ("DepartmentOtherSubject/" + DepartmentID.ToString() + "/" + ID.ToString());
        }

        /// <summary>
        /// Generates a Hashcode for the Unique ID of this business object
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same composite string as ToString, so equal keys always give equal hash
            // codes.
            return ("DepartmentOtherSubject/" + DepartmentID.ToString() + "/" + ID.ToString()).GetHashCode();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubject"/> class
        /// </summary>
        internal static DepartmentOtherSubject NewDepartmentOtherSubject()
        { 
            return new DepartmentOtherSubject();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubject"/> class for the 
        /// specified parameters
        /// </summary>
        internal static DepartmentOtherSubject NewDepartmentOtherSubject(System.Int32 otherSubjectID)
        {
            return new DepartmentOtherSubject(otherSubjectID);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubject"/> class for the 
        /// specified parameters
        /// </summary>
        internal static DepartmentOtherSubject NewDepartmentOtherSubject(
            System.Int32 otherSubjectID, 
            string description)
        {
            return new DepartmentOtherSubject(otherSubjectID, description);
        }

        /// <summary>
        /// Gets an instance of a <see cref="DepartmentOtherSubject"/> class from the Data Source
        /// </summary>
        /// <param name="reader">The SafeDataReader object with the values of the DepartmentOtherSubject</param>
        internal static DepartmentOtherSubject GetDepartmentOtherSubject(SafeDataReader reader)
        {
            DepartmentOtherSubject returnObject = new DepartmentOtherSubject();		
            returnObject.Fetch(reader);
            return returnObject;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Fills the object from the current reader row and marks it old, so a loaded link is not
        /// inserted again on save.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {		
            SetID(reader.GetInt32("OtherSubjectID"));
            mOtherSubjectDescription = reader.GetString("OtherSubjectDescription");
            SetParentID(reader.GetInt32("DepartmentID"));
            MarkOld();
        }

        /// <summary>
        /// The link may already be stored, so the insert is skipped when the count for this
        /// department and subject pair is not zero, making a repeated save harmless.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The cast to int assumes the procedure returns an integer count; a null or other type
            // throws here.
            int exists = (int)helper.ExecuteScalar(args.Transaction, "CountDepartmentOtherSubjects",ParentID, ID);            
            if(exists == 0  )
            {
                base.DoInsertUpdate(helper, args);
            }
        }

        /// <summary>
        /// The link is deleted by its composite key of department and subject, not by ID alone.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteDepartmentOtherSubjectByPK", ParentID, ID);
        }

        /// <summary>
        /// Finds the matching link in the server-side parent department by subject ID; with no
        /// parent there is nothing to match, so it returns null.
        /// </summary>
        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                Department serverParent = (Department)parentServerObject;
                return (DepartmentOtherSubject)serverParent.DepartmentOtherSubjectsCollection.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Insert uses the base parameters, while update and delete pass only the composite key of
        /// department and subject.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                ArrayList pList = new ArrayList();
                pList.Add(ConnectionFactory.GetParameter("@DepartmentID", DepartmentID, -1, "Sql"));
                pList.Add(ConnectionFactory.GetParameter("@OtherSubjectID", ID, -1, "Sql"));
                return (IDataParameter[])pList.ToArray(typeof(IDataParameter));
            }
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        [Serializable]
        class Criteria : CriteriaBase
        {
            public Criteria() : base (typeof(DepartmentOtherSubject))
            {
            }
        }
        /// <summary>
        /// Left empty, so a refetch does not reload the link from the database.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region IRelationship Members

        /// <summary>
        /// The display name is the subject description, which is empty unless it was given at
        /// creation or loaded from the database.
        /// </summary>
        public override string FriendlyName
        {
            get { return mOtherSubjectDescription; }
        }

        public string Description
        {
            get { return OtherSubjectDescription; }
        }

        /// <summary>
        /// In the relationship the department is the source and the other subject is the target.
        /// </summary>
        public int TargetID
        {
            get { return ID; }
        }

        public int SourceID
        {
            get { return DepartmentID; }
        }    

        #endregion

    }
}
