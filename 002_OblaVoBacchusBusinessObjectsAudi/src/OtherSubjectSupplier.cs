/*
 * Represents the relationship between an OtherSubject and a supplier, kept as a child object. The
 * ID is the supplier ID, and ParentID is the ID of the OtherSubject it belongs to. The internal
 * factories create new links with an ID and an optional description. GetOtherSubjectSupplier
 * builds a stored link from a reader row. On save, the overrides insert the pair only when it is
 * not yet in the database, delete it by the pair, and send the two keys as parameters;
 * IRelationship maps the parent to SourceID and the supplier to TargetID.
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
    public class OtherSubjectSupplier : BacchusBusinessBase, IRelationship
    {
        /// <summary>
        /// Filled only by the two-argument constructor or by Fetch; otherwise empty.
        /// </summary>
        private string mSupplierDescription = string.Empty;

        #region Business Properties

        /// <summary>
        /// Returns ParentID, which this class sets only in Fetch.
        /// </summary>
        public int OtherSubjectID
        {
            get { return this.ParentID; }
        }

        [Visibility(VisibilityTargets.UserInterface)]
        public string SupplierDescription
        {
            get { return mSupplierDescription; }
        }

        #endregion

        /// <summary>
        /// Example: parent 3 and supplier 20 give "OtherSubjectSupplier/3/20".
        /// </summary>
        public override string ToString()
        { 
            return string.Concat("OtherSubjectSupplier/", this.OtherSubjectID.ToString(), "/", this.ID.ToString());
        }

        /// <summary>
        /// Derived from the same string as ToString, so equal parent and supplier IDs hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return string.Concat("OtherSubjectSupplier/", this.OtherSubjectID.ToString(), "/", this.ID.ToString()).GetHashCode();
        }

        #region Factory Methods

        /// <summary>
        /// Each constructor path marks the object as a child, to be saved through its parent.
        /// </summary>
        private OtherSubjectSupplier()
        {
            MarkAsChild();
        }

        private OtherSubjectSupplier(int supplierID) : this()
        {
            this.SetID(supplierID);
        }

        private OtherSubjectSupplier(int supplierID, string description) : this(supplierID)
        {
            this.mSupplierDescription = description;
        }


        internal static OtherSubjectSupplier NewOtherSubjectSupplier()
        {
            return new OtherSubjectSupplier();
        }

        internal static OtherSubjectSupplier NewOtherSubjectSupplier(int supplierID)
        {
            return new OtherSubjectSupplier(supplierID);
        }

        internal static OtherSubjectSupplier NewOtherSubjectSupplier(int supplierID, string description)
        {
            return new OtherSubjectSupplier(supplierID, description);
        }

        internal static OtherSubjectSupplier GetOtherSubjectSupplier(SafeDataReader reader)
        {
            OtherSubjectSupplier acj = new OtherSubjectSupplier();
            acj.Fetch(reader);
            return acj;
        }

        /// <summary>
        /// Sets ID, description and parent from the row, then MarkOld so the object is treated as
        /// already in the database.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("SupplierID"));
            this.mSupplierDescription = reader.GetString("SupplierDescription");
            this.SetParentID(reader.GetInt32("OtherSubjectID"));
            this.MarkOld();

        }
        #endregion

        #region Persistence overrides
        /// <summary>
        /// Counts rows already holding this parent and supplier in the current transaction. Only at
        /// 0 does the base insert/update run, so re-saving an existing link writes nothing.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountOtherSubjectSuppliers", this.ParentID, this.ID);
            if (count == 0)
                base.DoInsertUpdate(helper, args);
        }

        /// <summary>
        /// Uses the parent object from the update arguments for the first key and this object's ID
        /// for the second.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteOtherSubjectSupplierByPK", args.Parent.ID, this.ID);
        }

        /// <summary>
        /// Finds the same supplier by ID in the parent's supplier collection, or returns null
        /// without a parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return (parentServerObject as OtherSubject).OtherSubjectSuppliersCollection.ItemByID(this.ID);
            else
                return null;
        }
        #endregion

        #region Data Portal Methods

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(OtherSubjectSupplier)) { }
        }
        #endregion

        /// <summary>
        /// Get the parameters as an array
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses base parameters; other update types pass @OtherSubjectID and @SupplierID
            // only, e.g. 3 and 20.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                ArrayList parameters = new ArrayList();

                parameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", this.OtherSubjectID));
                parameters.Add(ConnectionFactory.GetParameter("@SupplierID", this.ID));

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
        /// FriendlyName and Description both return the supplier description, empty unless supplied
        /// or loaded.
        /// </summary>
        public override string FriendlyName
        {
            get { return mSupplierDescription; }
        }

        public string Description
        {
            get { return this.SupplierDescription; }
        }

        /// <summary>
        /// TargetID is the supplier ID and SourceID the OtherSubject's ID.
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
