/*
 * Represents one link between a product or service entry and another subject as a child object.
 * Its own ID is the other subject's ID and its ParentID is the ProductService ID. Instances come
 * from the factory methods, either new with an optional ID and description, or read from a reader
 * row and marked old. On save, an insert runs only when the database reports no existing row for
 * the pair. A delete uses the owning parent object's ID from the update arguments. The ID pair
 * also forms ToString, the hash and the IRelationship view.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using CSLA;
using System.Data.SqlClient;
using System.Windows.Forms;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// BusinessBase
    ///
    /// Other Subjects are references to other modules.
    /// </summary>
    [Serializable]
	public partial class ProductServiceOtherSubject : BacchusBusinessBase, IRelationship
	{		
		#region Fields

		/// <summary>
		/// Text shown for the linked subject, returned by OtherSubjectDescription, FriendlyName and
		/// Description. It is empty unless the two-argument constructor or Fetch sets it.
		/// </summary>
		private string mOtherSubjectDescription = string.Empty;
		
		#endregion
		
		#region Contructors

        /// <summary>
        /// All constructors chain here, so each instance is a child saved through its owning
        /// collection.
        /// </summary>
        private ProductServiceOtherSubject()
		{ 
			/* require use of factory methods */
            MarkAsChild();
		}
        private ProductServiceOtherSubject(int ID) : this()
        {
            SetID(ID);
        }
        private ProductServiceOtherSubject(int ID, string description)
            : this(ID)
        {
            mOtherSubjectDescription = description;
        }
		
		#endregion

        #region Properties

        /// <summary>
        /// Returns the inherited ParentID, which Fetch reads from the ProductServiceID column.
        /// </summary>
        public int ProductServiceID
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
            return "ProductServiceOtherSubject/" + ProductServiceID.ToString() + "/" + ID.ToString();
        }

        /// <summary>
        /// Hashes the ToString text. For example, entry 3 and subject 40 hash
        /// "ProductServiceOtherSubject/3/40". A later change to ParentID or ID therefore changes
        /// the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ("ProductServiceOtherSubject/" + ProductServiceID.ToString() + "/" + ID.ToString()).GetHashCode();
        }
        #endregion

        #region Factory Methods

        internal static ProductServiceOtherSubject NewProductServiceOtherSubject()
        {
            return new ProductServiceOtherSubject();
        }

        internal static ProductServiceOtherSubject NewProductServiceOtherSubject(int ID)
        {
            return new ProductServiceOtherSubject(ID);
        }

        internal static ProductServiceOtherSubject NewProductServiceOtherSubject(int ID, string description)
        {
            return new ProductServiceOtherSubject(ID, description);
        }

        /// <summary>
        /// Expects the reader to sit on a row with OtherSubjectID, OtherSubjectDescription and
        /// ProductServiceID columns.
        /// </summary>
        internal static ProductServiceOtherSubject GetProductServiceOtherSubject(SafeDataReader reader)
        {
            ProductServiceOtherSubject newObject = new ProductServiceOtherSubject();
            newObject.Fetch(reader);
            return newObject;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// MarkOld runs after the fields are filled, so the object is treated as an existing row
        /// rather than a new one.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("OtherSubjectID"));
            mOtherSubjectDescription = reader.GetString("OtherSubjectDescription");
            SetParentID(reader.GetInt32("ProductServiceID"));
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The stored procedure counts the rows for this entry and subject pair. The base
            // insert runs only on a count of zero, so a pair that already exists is not inserted
            // twice.
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountProductServiceOtherSubjects", ParentID, ID);
            if (count == 0)
                base.DoInsertUpdate(helper, args);
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Deletes by the parent ID taken from args.Parent together with this object's ID, and
            // does not call the base delete.
            helper.ExecuteNonQuery(args.Transaction, "DeleteProductServiceOtherSubjectByPK", args.Parent.ID, ID);
        }
        #endregion
        #region Server Side Methods

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds this object's counterpart by ID in the parent ProductService's collection.
            // With no parent, it returns null.
            if (parentServerObject != null)
                return (parentServerObject as ProductService).ProductServiceOtherSubjectsCollection.ItemByID(this.ID);
            else
                return null;
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Only inserts get the base parameters. Every other update type receives just the
            // ProductServiceID and OtherSubjectID pair built below.
            if (updateType == BusinessBaseUpdateType.Insert)
                return base.GetParametersCollection(updateType);

            // The child common properties are removed because this object does not have the normal sprocs "UpdateProductServiceOtherSubjectObject"
            ArrayList parameters = new ArrayList();
            parameters.Add(ConnectionFactory.GetParameter("@ProductServiceID", ProductServiceID, -1));
            parameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", ID, -1));
            return (parameters.ToArray(typeof(IDataParameter)) as IDataParameter[]);
        }
        #endregion
        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(ProductServiceOtherSubject))
            {
            }
        }
        #endregion
        
        #region IBacchusBusinessBase2 overrides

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
        /// The IRelationship members describe the link with the ProductService ID as the source and
        /// this other-subject ID as the target.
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
            get { return ProductServiceID; }
        }
        #endregion
	}
}
