/*
 * Represents one link between an OtherSubject and a process, held as a child object. Its own ID is
 * the process ID, and its ParentID is the owning OtherSubject's ID. The internal New factories set
 * only the ID and an optional description. GetOtherSubjectProcess fills all three values from a
 * data reader row and marks the object as already stored. When saved, it inserts only if the
 * parent/process pair is not already in the database, deletes by that pair, and supplies the two
 * keys as parameters; the IRelationship members expose the same pair with the description as text.
 */
using System;
using System.Text;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class OtherSubjectProcess : BacchusBusinessBase, IRelationship
    {
        /// <summary>
        /// Set only by the two-argument constructor or by Fetch, so it stays empty for objects made
        /// by the parameterless or ID-only factories.
        /// </summary>
        private string mProcessDescription = string.Empty;

        #region Business Properties

        /// <summary>
        /// Read-only alias for ParentID, which in this class is set only by Fetch from the
        /// OtherSubjectID column.
        /// </summary>
        public int OtherSubjectID
        {
            get { return this.ParentID; }
        }

        [Visibility(VisibilityTargets.UserInterface)]
        public string ProcessDescription
        {
            get { return mProcessDescription; }
        }

        #endregion

        /// <summary>
        /// Joins type name, parent ID and own ID: parent 12 with process 5 gives
        /// "OtherSubjectProcess/12/5".
        /// </summary>
        public override string ToString()
        { 
            return string.Concat("OtherSubjectProcess/", this.OtherSubjectID.ToString(), "/", this.ID.ToString());
        }

        /// <summary>
        /// Hashes the same string that ToString builds, so any two objects with the same parent and
        /// process ID get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return string.Concat("OtherSubjectProcess/", this.OtherSubjectID.ToString(), "/", this.ID.ToString()).GetHashCode();
        }

        #region Factory Methods

        /// <summary>
        /// Every constructor chain ends here, so each instance is a child and is saved through its
        /// parent rather than on its own.
        /// </summary>
        private OtherSubjectProcess()
        {
            MarkAsChild();
        }

        private OtherSubjectProcess(int processID) : this()
        {
            this.SetID(processID);
        }

        private OtherSubjectProcess(int processID, string description) : this(processID)
        {
            this.mProcessDescription = description;
        }


        internal static OtherSubjectProcess NewOtherSubjectProcess()
        {
            return new OtherSubjectProcess();
        }

        internal static OtherSubjectProcess NewOtherSubjectProcess(int processID)
        {
            return new OtherSubjectProcess(processID);
        }

        internal static OtherSubjectProcess NewOtherSubjectProcess(int processID, string description)
        {
            return new OtherSubjectProcess(processID, description);
        }

        internal static OtherSubjectProcess GetOtherSubjectProcess(SafeDataReader reader)
        {
            OtherSubjectProcess acj = new OtherSubjectProcess();
            acj.Fetch(reader);
            return acj;
        }

        /// <summary>
        /// Reads the key, description and parent columns, then calls MarkOld last so the loaded
        /// object counts as already stored rather than new.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("ProcessID"));
            this.mProcessDescription = reader.GetString("ProcessDescription");
            this.SetParentID(reader.GetInt32("OtherSubjectID"));
            this.MarkOld();

        }
        #endregion

        #region Persistence overrides
        /// <summary>
        /// Counts existing rows for this parent and process inside the same transaction. Only a
        /// count of 0 lets the base insert/update run, so saving a link that already exists writes
        /// nothing.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountOtherSubjectProcesses", this.ParentID, this.ID);
            if (count == 0)
                base.DoInsertUpdate(helper, args);
        }

        /// <summary>
        /// The parent ID comes from the update arguments' parent object, not from this object's
        /// ParentID.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteOtherSubjectProcessByPK", args.Parent.ID, this.ID);
        }

        /// <summary>
        /// Looks up the child with the same ID in the parent's process collection; without a parent
        /// the result is null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return (parentServerObject as OtherSubject).OtherSubjectProcessesCollection.ItemByID(this.ID);
            else
                return null;
        }
        #endregion

        #region Data Portal Methods

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(OtherSubjectProcess)) { }
        }
        #endregion

        /// <summary>
        /// Get the parameters as an array
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete keeps the base class parameters; every other update type sends just the two
            // keys, e.g. @OtherSubjectID 12 and @ProcessID 5.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                ArrayList parameters = new ArrayList();

                parameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", this.OtherSubjectID));
                parameters.Add(ConnectionFactory.GetParameter("@ProcessID", this.ID));

                return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
            }
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        protected override void ReFetch()
        {

        }

        #region IRelationship Members

        /// <summary>
        /// Both this and Description return the process description, so both are empty unless one
        /// was supplied or loaded.
        /// </summary>
        public override string FriendlyName
        {
            get { return mProcessDescription; }
        }

        public string Description
        {
            get { return this.ProcessDescription; }
        }

        /// <summary>
        /// TargetID is the process ID and SourceID the owning OtherSubject's ID, matching the two
        /// keys sent to the database.
        /// </summary>
        public int TargetID
        {
            get { return this.ID; }
        }

        public int SourceID
        {
            get { return this.OtherSubjectID; }
        }

        #endregion

    }
}
