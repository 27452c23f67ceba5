/*
 * Represents one link between a process and another subject as a child object. Its own ID is the
 * other subject's ID and its ParentID is the process ID. Instances come only from the factory
 * methods, either new or read from the current row of a data reader. On save, an insert first asks
 * the database whether the pair already exists. Deletes and other non-insert updates send only the
 * two keys. The ID pair also drives ToString, GetHashCode and the IRelationship members.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CSLA;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;

using OblaVo.Bacchus.Security.Common;

using Aspose.Cells;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// BusinessBase
    ///
    /// Other Subjects are references to other modules.
    /// </summary>
    [Serializable]
	public partial class ProcessOtherSubject : BacchusBusinessBase, IRelationship
	{		
		#region Fields

		/// <summary>
		/// Display text for the linked subject. It stays empty unless the two-argument constructor
		/// or Fetch fills it. OtherSubjectDescription, FriendlyName and Description all return it.
		/// </summary>
		private string mOtherSubjectDescription = string.Empty;
		
		#endregion
		
		#region Contructors

        /// <summary>
        /// Every other constructor chains here, so every instance is marked as a child and is saved
        /// through its owning collection.
        /// </summary>
        private ProcessOtherSubject()
		{ 
			/* require use of factory methods */
            MarkAsChild();
		}
        private ProcessOtherSubject(int otherSubjectID) : this()
        {
            SetID(otherSubjectID);
        }
        private ProcessOtherSubject(int otherSubjectID, string description)
            : this(otherSubjectID)
        {
            mOtherSubjectDescription = description;
        }
		
		#endregion

        #region Properties

        /// <summary>
        /// Returns the inherited ParentID, which Fetch fills from the ProcessID column.
        /// </summary>
        public int ProcessID
        {
            get { return ParentID; }
        }

        [VisibilityAttribute(VisibilityTargets.Read)]
        public string OtherSubjectDescription
        {
            get { return mOtherSubjectDescription; }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return "ProcessOtherSubject/" + ProcessID.ToString() + "/" + ID.ToString();
        }

        /// <summary>
        /// Hashes the same text that ToString builds. For example, process 5 and subject 12 hash
        /// "ProcessOtherSubject/5/12". The hash depends on ParentID and ID, so it changes if either
        /// is set after the object is placed in a hashed container.
        /// </summary>
        public override int GetHashCode()
        {
            return ("ProcessOtherSubject/" + ProcessID.ToString() + "/" + ID.ToString()).GetHashCode();
        }

        #endregion

        #region Factory Methods

        internal static ProcessOtherSubject NewProcessOtherSubject()
        {
            return new ProcessOtherSubject();
        }

        internal static ProcessOtherSubject NewProcessOtherSubject(int otherSubjectID)
        {
            return new ProcessOtherSubject(otherSubjectID);
        }

        internal static ProcessOtherSubject NewProcessOtherSubject(int otherSubjectID, string description)
        {
            return new ProcessOtherSubject(otherSubjectID, description);
        }

        /// <summary>
        /// The reader must already be positioned on a row that has OtherSubjectID,
        /// OtherSubjectDescription and ProcessID columns.
        /// </summary>
        internal static ProcessOtherSubject GetProcessOtherSubject(SafeDataReader reader)
        {
            ProcessOtherSubject newObject = new ProcessOtherSubject();
            newObject.Fetch(reader);
            return newObject;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// MarkOld comes after the fields are set, so the object counts as an existing database row
        /// rather than a new one.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("OtherSubjectID"));
            mOtherSubjectDescription = reader.GetString("OtherSubjectDescription");
            SetParentID(reader.GetInt32("ProcessID"));
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The stored procedure counts the rows for this process and subject pair. The base
            // insert runs only when that count is zero, so saving a pair that already exists adds
            // no second row.
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountProcessOtherSubjects", ParentID, ID);
            if (count == 0)
                base.DoInsertUpdate(helper, args);
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Deletes by the process ID and subject ID pair and does not call the base delete.
            helper.ExecuteNonQuery(args.Transaction, "DeleteProcessOtherSubjectByPK", ParentID, ID);
        }

        #endregion

        #region Server Side Methods

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds this object's counterpart by looking up its ID in the parent Process's
            // collection. With no parent object, null is returned.
            if (parentServerObject != null)
                return (parentServerObject as Process).ProcessOtherSubjectsCollection.ItemByID(this.ID);
            else
                return null;
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Only inserts keep the full base parameter set. Every other update type gets the
            // two-key list built below.
            if (updateType == BusinessBaseUpdateType.Insert)
                return base.GetParametersCollection(updateType);

            // The child common properties are removed because this object does not have the normal sprocs "UpdateProcessOtherSubjectObject"
            ArrayList parameters = new ArrayList();
            parameters.Add(ConnectionFactory.GetParameter("@ProcessID", ProcessID, -1));
            parameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", ID, -1));
            return (parameters.ToArray(typeof(IDataParameter)) as IDataParameter[]);
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(ProcessOtherSubject))
            {
            }
        }
        #endregion
        
        #region BacchusBusinessBase2 overrides

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        /// <summary>
        /// The empty body means a refetch leaves the fields unchanged.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region IReferenceItemFriendlyName Members

        public override string FriendlyName
        {
            get { return mOtherSubjectDescription; }
        }

        #endregion

        #region IRelationship Members

        /// <summary>
        /// Description, TargetID and SourceID present the link as a relationship from the process
        /// (source) to the other subject (target).
        /// </summary>
        public string Description
        {
            get { return OtherSubjectDescription; }
        }

        public int TargetID
        {
            get { return ID; }
        }

        public int SourceID
        {
            get { return ProcessID; }
        }

        #endregion
	}
    
}
