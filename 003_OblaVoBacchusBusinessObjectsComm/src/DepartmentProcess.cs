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
    /// DepartmentProcess business object specialized from BacchusBusinessBase class
    /// </summary>   
    [Serializable()]
    public class DepartmentProcess : BacchusBusinessBase, IRelationship
    {
        #region Business Methods

        string mProcessDescription = string.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcess"/> class
        /// </summary>
        private DepartmentProcess()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcess"/> class
        /// </summary>
        /// <param name="processID">the ProcessID value</param>
        private DepartmentProcess(System.Int32 processID) : this()
        {	
            SetID(processID);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcess"/> class
        /// </summary>
        /// <param name="processID">the ProcessID value</param>
        /// <param name="description">The ProcessDescription value</param>
        private DepartmentProcess(
            System.Int32 processID, 
            string description) : this(processID)
        {	
            mProcessDescription = description;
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
        public System.String ProcessDescription
        {
            get
            {
                return mProcessDescription;
            }	
        }

        /// <summary>
        /// Creates an instance of the unique ID for this business object
        /// </summary>
        public override string ToString()
        {
            // The key combines department and process, e.g. department 3 and process 7 give
            // "DepartmentProcess/3/7".
            return ("DepartmentProcess/" + DepartmentID.ToString() + "/" + ID.ToString());
        }

        /// <summary>
        /// Generates a Hashcode for the Unique ID of this business object
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same composite string as ToString, so equal keys always give equal hash
            // codes.
            return ("DepartmentProcess/" + DepartmentID.ToString() + "/" + ID.ToString()).GetHashCode();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcess"/> class
        /// </summary>
        internal static DepartmentProcess NewDepartmentProcess()
        { 
            return new DepartmentProcess();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcess"/> class for the 
        /// specified parameters
        /// </summary>
        internal static DepartmentProcess NewDepartmentProcess(System.Int32 processID)
        {
            return new DepartmentProcess(processID);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcess"/> class for the 
        /// specified parameters
        /// </summary>
        internal static DepartmentProcess NewDepartmentProcess(
            System.Int32 processID, 
            string description)
        {
            return new DepartmentProcess(processID, description);
        }

        /// <summary>
        /// Gets an instance of a <see cref="DepartmentProcess"/> class from the Data Source
        /// </summary>
        /// <param name="reader">The SafeDataReader object with the values of the DepartmentProcess</param>
        internal static DepartmentProcess GetDepartmentProcess(SafeDataReader reader)
        {
            DepartmentProcess returnObject = new DepartmentProcess();		
            returnObject.Fetch(reader);
            return returnObject;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Fills the object from the current reader row and marks it old, so a loaded link is not
        /// inserted again.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {		
            SetID(reader.GetInt32("ProcessID"));
            mProcessDescription = reader.GetString("ProcessDescription");
            SetParentID(reader.GetInt32("DepartmentID"));
            MarkOld();
        }

        /// <summary>
        /// The insert is skipped when the pair already exists, so a repeated save does not add a
        /// second row.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int exists = (int)helper.ExecuteScalar(args.Transaction, "CountDepartmentProcesses",ParentID, ID);            
            // Only a count of exactly zero leads to an insert.
            if(exists == 0  )
            {
                base.DoInsertUpdate(helper, args);
            }
        }

        /// <summary>
        /// The link is deleted by its composite key of department and process.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteDepartmentProcessByPK", ParentID, ID);
        }

        /// <summary>
        /// Finds the matching link in the server-side parent department by process ID; with no
        /// parent it returns null.
        /// </summary>
        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                Department serverParent = (Department)parentServerObject;
                return (DepartmentProcess)serverParent.DepartmentProcessesCollection.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Insert uses the base parameters, while update and delete pass only the composite key.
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
                pList.Add(ConnectionFactory.GetParameter("@ProcessID", ID, -1, "Sql"));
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
            public Criteria() : base (typeof(DepartmentProcess))
            {
            }
        }
        /// <summary>
        /// Left empty, so a refetch does not reload the link.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region IRelationship Members

        public override string FriendlyName
        {
            get { return mProcessDescription; }
        }

        public string Description
        {
            get { return ProcessDescription; }
        }

        /// <summary>
        /// The department is the source and the process is the target of the relationship.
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
