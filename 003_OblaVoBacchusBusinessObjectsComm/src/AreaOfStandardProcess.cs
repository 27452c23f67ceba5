/*
 * Represents one link between an AreaOfStandard, stored as the parent ID, and a process, stored as
 * the object's own ID, with the process description. Instances come from the factories, either
 * blank or from a process ID and description, or from a data row through Fetch, which marks them
 * as existing. On save, an insert is sent only if a count query finds no row for the area and
 * process pair. Deletes and all parameter sets other than insert use both IDs as the key.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;
using CSLA.Server;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.Metadata;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class AreaOfStandardProcess : BacchusBusinessBase, IRelationship
    {
        #region " Variables "

        /// <summary>
        /// Empty by default, so objects made without a description return an empty string rather
        /// than null.
        /// </summary>
        private string mProcessDescription = string.Empty;
		#endregion

        #region " Properties "

        public int AreaOfStandardID { get { return ParentID; } }
        [VisibilityAttribute(VisibilityTargets.Grid)]
        public string ProcessDescription { get { return mProcessDescription; } }
		#endregion

		#region " Misc "

        public override string ToString()
        {
            // Builds the key from both IDs; area 2 and process 9 give "AreaOfStandardProcess/2/9".
            string idString;
            idString = AreaOfStandardID.ToString ();
            idString += "/" + ID.ToString();
            return "AreaOfStandardProcess/" + idString;
        }

        public override int GetHashCode()
        {
            // Uses the hash of the same text as ToString, so it depends only on the two IDs.
            string idString;
            idString = AreaOfStandardID.ToString ();
            idString += "/" + ID.ToString();
            return ("AreaOfStandardProcess/" + idString).GetHashCode();
        }

		#endregion

        #region " Constructeur / Factory "

        private AreaOfStandardProcess()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the object is already a child before its ID
        /// is set.
        /// </summary>
        private AreaOfStandardProcess(int processID) : this()
        {
            SetID(processID);
        }

        private AreaOfStandardProcess(int processID, string description) : this(processID)
        {
            mProcessDescription = description;
        }

        internal static AreaOfStandardProcess NewAreaOfStandardProcess()
        {
            return new AreaOfStandardProcess();
        }

        internal static AreaOfStandardProcess NewAreaOfStandardProcess(int processID)
        {
            return new AreaOfStandardProcess(processID);
        }

        internal static AreaOfStandardProcess NewAreaOfStandardProcess(int processID, string description)
        {
            return new AreaOfStandardProcess(processID, description);
        }

        internal static AreaOfStandardProcess GetAreaOfStandardProcess(SafeDataReader reader)
        {
            AreaOfStandardProcess obj = new AreaOfStandardProcess();
            obj.Fetch(reader);
            return obj;
        }
        #endregion

        #region " Data Access Methods "

        private void Fetch(SafeDataReader reader)
        {
            // Maps the ProcessID, ProcessDescription and AreaOfStandardID columns, and MarkOld
            // then records that the object came from storage.
            SetID(reader.GetInt32("ProcessID"));
            mProcessDescription = reader.GetString("ProcessDescription");
            SetParentID(reader.GetInt32("AreaOfStandardID"));
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int count = 0;
            // The scalar must be an int. A nonzero count skips the base insert, so re-saving an
            // existing link sends no insert.
            count = (int)helper.ExecuteScalar(args.Transaction, "CountAreaOfStandardProcesses", this.ParentID, this.ID);
            if (count == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Removes the row by the area and process IDs together rather than going through the
            // base delete.
            helper.ExecuteNonQuery(args.Transaction, "DeleteAreaOfStandardProcessByPK", this.ParentID, this.ID);
        }

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Null comes back when there is no parent server object; otherwise the match is looked
            // up by process ID in that parent's process collection.
            if (parentServerObject != null)
            {
                AreaOfStandard obj = parentServerObject as AreaOfStandard;
                return obj.AreaOfStandardProcessesCollection.ItemByID(this.ID);
            }
            return null;
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                // Only inserts use the base parameter set; other update types get the two key
                // parameters.
                return base.GetParametersCollection(updateType);
            }
            ArrayList parameters = new ArrayList();
            parameters.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", this.AreaOfStandardID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@ProcessID", this.ID, -1, "Sql"));
            return (IDataParameter[])parameters.ToArray(typeof(System.Data.IDataParameter));
        }

        protected override CriteriaBase NewCriteria()
        {
            return new AreaOfStandardProcess.Criteria();
        }

        /// <summary>
        /// Empty, so a refetch leaves the current values untouched.
        /// </summary>
        protected override void ReFetch()
        {
        }
        #endregion

        #region " Implementation of IRelationship "

        public override string FriendlyName
        {
            get { return mProcessDescription; }
        }

        /// <summary>
        /// Description and FriendlyName return the same text; SourceID is the area and TargetID the
        /// process.
        /// </summary>
        public string Description
        {
            get { return ProcessDescription; }
        }

        public int TargetID
        {
            get { return ID; }
        }

        public int SourceID
        {
            get { return AreaOfStandardID; }
        }
        #endregion

        #region " Criteria "
		
		/// <summary>
		/// Holds no data and is what NewCriteria returns.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Criteria() : base(typeof (AreaOfStandardDepartment))
			{
			}
		}
		
		#endregion
    }
}
