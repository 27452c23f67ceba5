/*
 * Holds a link between a supplier and an "other subject" as a child object with no stored fields
 * except a display description. ID comes from the OtherSubjectID column and ParentID from the
 * SupplierID column. An insert first counts existing rows for the pair and inserts only when none
 * exist. A delete calls a key-based stored procedure directly. ToString and GetHashCode are both
 * built from ParentID and ID, and the IRelationship members map these two IDs to source and
 * target.
 */
using System;
using CSLA;
using CSLA.Data;
using CSLA.Core;
using System.Collections;
using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierOtherSubject : BacchusBusinessBase, IRelationship
    {
        #region Fields

        // non persisted fields
        private string mOtherSubjectDescription = string.Empty;

        #endregion

        #region Constructors
        private SupplierOtherSubject()
        {
            // Marked as a child of its supplier.
            MarkAsChild();
        }

        /// <summary>
        /// Sets only the ID; ParentID stays unset until Fetch or the save path sets it.
        /// </summary>
        private SupplierOtherSubject(int otherSubjectID)
            : this()
        {
            SetID(otherSubjectID);
        }

            /// <summary>
            /// The description is kept for display only; GetParametersCollection sends just the two
            /// IDs.
            /// </summary>
            private SupplierOtherSubject(int otherSubjectID, 
            string description):this(otherSubjectID )
        {
            mOtherSubjectDescription = description;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Despite the name, this returns ParentID, which Fetch fills from the SupplierID column.
        /// </summary>
        public int OtherSubjectID
        {
            get { return ParentID; }
        }

        [Visibility(VisibilityTargets.ExpandedGridPanel)]
        public string OtherSubjectDescription
        {
            get{return mOtherSubjectDescription;}
        }
        #endregion


        /// <summary>
        /// Example: ParentID 12 and ID 7 give "SupplierOtherSubject/12/7".
        /// </summary>
        public override string ToString()
        {
            return "SupplierOtherSubject/" +
                this.OtherSubjectID.ToString() + "/" + this.ID.ToString();
        }

        /// <summary>
        /// Hashes the same string as ToString, so links with equal ParentID and ID hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ("SupplierOtherSubject/" +
                this.OtherSubjectID.ToString() + "/" + this.ID.ToString()).GetHashCode();
        }

        #region Factory Methods

        internal static SupplierOtherSubject NewSupplierOtherSubject()
        {
            return new SupplierOtherSubject();
        }

        internal static SupplierOtherSubject NewSupplierOtherSubject(
            int otherSubjectID)
        {
            return new SupplierOtherSubject(otherSubjectID);
        }

        internal static SupplierOtherSubject NewSupplierOtherSubject(
            int otherSubjectID, 
            string description)
        {
            return new SupplierOtherSubject(otherSubjectID, description);
        }

        internal static SupplierOtherSubject GetSupplierOtherSubject(
            SafeDataReader reader)
        {
            SupplierOtherSubject otherSubject = new SupplierOtherSubject();
            otherSubject.Fetch(reader);
            return otherSubject;
        }

        #region Data Access

        /// <summary>
        /// Reads ID, description and parent from the row; MarkOld makes later saves modify rather
        /// than insert.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("OtherSubjectID"));
            this.mOtherSubjectDescription = reader.GetString("OtherSubjectDescription");
            this.SetParentID(reader.GetInt32("SupplierID"));
            MarkOld();
        }

        /// <summary>
        /// Counts rows for this ParentID and ID inside the same transaction and calls the base
        /// insert only when the count is 0, so an existing link is not inserted twice. The scalar
        /// must be an int for the cast.
        /// </summary>
        protected override void DoInsertUpdate(
            GotDotNet.ApplicationBlocks.Data.AdoHelper helper,
            UpdateEventArgs args)
        {
            int count = (int)helper.ExecuteScalar(
                args.Transaction,
                "CountSupplierOtherSubjects",
                this.ParentID, this.ID);

            if (count == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
        }

        /// <summary>
        /// Deletes by args.Parent.ID and this ID with its own stored procedure call instead of the
        /// base delete.
        /// </summary>
        protected override void DoDeleteUpdate(
            GotDotNet.ApplicationBlocks.Data.AdoHelper helper,
            UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(
                args.Transaction,
                "DeleteSupplierOtherSubjectByPK",
                args.Parent.ID, this.ID);
        }

        /// <summary>
        /// Finds the matching link by ID in the parent server Supplier's collection, and returns
        /// null without a parent server object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(
            BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Supplier).SupplierOtherSubjectsCollection.ItemByID(this.ID);
            }
            return null;
        }

        protected override System.Data.IDataParameter[] GetParametersCollection(
            BusinessBaseUpdateType updateType)
        {
            // Insert and modify send the same two parameters; only delete uses the base set.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parameters = new ArrayList();
            // @OtherSubjectID receives ID and @SupplierID receives ParentID, matching the columns
            // read in Fetch.
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@OtherSubjectID", this.ID, -1, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@SupplierID", this.ParentID, -1, "Sql"));
            return (System.Data.IDataParameter[])parameters.ToArray(typeof(System.Data.IDataParameter));
        }

        /// <summary>
        /// The Criteria carries no values, only this type.
        /// </summary>
        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(SupplierOtherSubject))
            {

            }
        }

        protected override void ReFetch()
        {
        }
        #endregion
        #endregion

        /// <summary>
        /// Shows the description, which is empty unless a factory or Fetch set it.
        /// </summary>
        public override string FriendlyName
        {
            get { return this.mOtherSubjectDescription; }
        }

        #region IRelationship Members

        
        public string Description
        {
            get { return this.OtherSubjectDescription; }
        }

        /// <summary>
        /// Target is this object's own ID.
        /// </summary>
        public int TargetID
        {
            get { return this.ID; }
        }

        /// <summary>
        /// Source is OtherSubjectID, which is ParentID.
        /// </summary>
        public int SourceID
        {
            get { return this.OtherSubjectID; }
        }
        #endregion
    }
}
