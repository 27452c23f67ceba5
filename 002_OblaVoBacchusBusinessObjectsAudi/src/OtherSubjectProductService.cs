/*
 * Represents the link between an OtherSubject and a product or service, as a child object. Its ID
 * is the product/service ID, and its ParentID is the ID of the OtherSubject that owns it. The New
 * factories set the ID and, optionally, the description. GetOtherSubjectProductService loads ID,
 * description and parent from a reader row and marks the object as stored. Saving inserts the pair
 * only if the database does not already hold it, deleting removes it by the same pair, and the
 * IRelationship members report the parent as source and the product/service as target.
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
    public class OtherSubjectProductService : BacchusBusinessBase, IRelationship
    {
        /// <summary>
        /// Empty unless given to the two-argument constructor or read by Fetch.
        /// </summary>
        private string mProductServiceDescription = string.Empty;

        #region Business Properties

        /// <summary>
        /// Alias for ParentID; only Fetch sets that value in this class, from the OtherSubjectID
        /// column.
        /// </summary>
        public int OtherSubjectID
        {
            get { return this.ParentID; }
        }

        [Visibility(VisibilityTargets.UserInterface)]
        public string ProductServiceDescription
        {
            get { return mProductServiceDescription; }
        }

        #endregion

        /// <summary>
        /// Key built from type name, parent ID and own ID, e.g. parent 4 and product/service 9 give
        /// "OtherSubjectProductService/4/9".
        /// </summary>
        public override string ToString()
        { 
            return string.Concat("OtherSubjectProductService/", this.OtherSubjectID.ToString(), "/", this.ID.ToString());
        }

        /// <summary>
        /// Hash of the ToString key, so equal parent and product/service IDs always produce the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return string.Concat("OtherSubjectProductService/", this.OtherSubjectID.ToString(), "/", this.ID.ToString()).GetHashCode();
        }

        #region Factory Methods

        /// <summary>
        /// All constructors chain here, so every instance is marked as a child and is persisted
        /// through its parent.
        /// </summary>
        private OtherSubjectProductService()
        {
            MarkAsChild();
        }

        private OtherSubjectProductService(int ID) : this()
        {
            this.SetID(ID);
        }

        private OtherSubjectProductService(int ID, string description) : this(ID)
        {
            this.mProductServiceDescription = description;
        }


        internal static OtherSubjectProductService NewOtherSubjectProductService()
        {
            return new OtherSubjectProductService();
        }

        internal static OtherSubjectProductService NewOtherSubjectProductService(int ID)
        {
            return new OtherSubjectProductService(ID);
        }

        internal static OtherSubjectProductService NewOtherSubjectProductService(int ID, string description)
        {
            return new OtherSubjectProductService(ID, description);
        }

        internal static OtherSubjectProductService GetOtherSubjectProductService(SafeDataReader reader)
        {
            OtherSubjectProductService acj = new OtherSubjectProductService();
            acj.Fetch(reader);
            return acj;
        }

        /// <summary>
        /// Loads the three columns, then calls MarkOld last so the object is seen as an existing
        /// record, not a new one.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("ProductServiceID"));
            this.mProductServiceDescription = reader.GetString("ProductServiceDescription");
            this.SetParentID(reader.GetInt32("OtherSubjectID"));
            this.MarkOld();

        }
        #endregion

        #region Persistence overrides
        /// <summary>
        /// Queries the count of rows for this parent and product/service within the save
        /// transaction. The base insert/update runs only when that count is 0, so an existing link
        /// is left untouched.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountOtherSubjectProductServices", this.ParentID, this.ID);
            if (count == 0)
                base.DoInsertUpdate(helper, args);
        }

        /// <summary>
        /// Deletes by the parent taken from the update arguments together with this object's ID.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteOtherSubjectProductServiceByPK", args.Parent.ID, this.ID);
        }

        /// <summary>
        /// Returns the child with this ID from the parent's product/service collection, or null
        /// when there is no parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return (parentServerObject as OtherSubject).OtherSubjectProductServicesCollection.ItemByID(this.ID);
            else
                return null;
        }
        #endregion

        #region Data Portal Methods

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(OtherSubjectProductService)) { }
        }
        #endregion

        /// <summary>
        /// Get the parameters as an array
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete falls back to the base parameters; insert and update send only
            // @OtherSubjectID and @ProductServiceID, e.g. 4 and 9.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                ArrayList parameters = new ArrayList();

                parameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", this.OtherSubjectID));
                parameters.Add(ConnectionFactory.GetParameter("@ProductServiceID", this.ID));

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
        /// FriendlyName and Description both give the product/service description, empty when none
        /// was supplied or loaded.
        /// </summary>
        public override string FriendlyName
        {
            get { return mProductServiceDescription; }
        }

        public string Description
        {
            get { return this.ProductServiceDescription; }
        }

        /// <summary>
        /// TargetID is the product/service ID and SourceID the owning OtherSubject's ID, the same
        /// pair used as database keys.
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
