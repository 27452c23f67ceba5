/*
 * Holds the checkouts of one Audit as a child collection, fetched by the audit's ID through a
 * stored procedure. Add and Remove test Contains first, so duplicates are skipped and missing
 * items are ignored. Checkouts can also be removed by ID or found by their key string, ignoring
 * case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditCheckoutCollection : BacchusBusinessCollectionBase
    {
        #region Business Properties

        new public AuditCheckout this[int index]
        {
            get { return List[index] as AuditCheckout; }
        }
        #endregion

        #region Methods for adding/removing

        /// <summary>
        /// Adds nothing if the collection already contains the item, so each checkout appears at
        /// most once.
        /// </summary>
        public void Add(AuditCheckout item)
        {
            if (!this.Contains(item))
            {
                List.Add(item);
            }
        }

        public void Remove(AuditCheckout item)
        {
            if (this.Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Stops after the first match. Removing an item during the foreach and then going on would
        /// break the enumeration, and IDs are matched only once.
        /// </summary>
        public void Remove(int id)
        {
            foreach (AuditCheckout auditCheckout in List)
            {
                if (auditCheckout.ID.Equals(id))
                {
                    Remove(auditCheckout);
                    break;
                }
            }
        }
        #endregion

        #region Other Properties

        /// <summary>
        /// Returns null when there is no parent or the parent is not an Audit.
        /// </summary>
        internal Audit GetParentAudit()
        {
            if (Parent != null)
                return Parent as Audit;
            else
                return null;
        }
        #endregion

        #region Factory Methods
        private AuditCheckoutCollection()
            : base()
        {
            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
        }

        internal static AuditCheckoutCollection NewAuditCheckoutCollection()
        {
            return new AuditCheckoutCollection();
        }

        /// <summary>
        /// Fetches the list through Session2 with criteria built from the audit's ID. The "as" cast
        /// gives null if another type comes back.
        /// </summary>
        internal static AuditCheckoutCollection GetAuditCheckoutCollection(Audit parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditCheckoutCollection;
        }
        #endregion

        #region Data Access
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            Fetch(crit.ParentID);
        }

        /// <summary>
        /// Adds one checkout per row returned for the audit ID, and closes the reader and
        /// connection in finally blocks.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(
                        connection, "SelectAuditCheckoutsByAuditID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(AuditCheckout.GetAuditCheckout(reader));
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }



        [Serializable()]
        private class Criteria : CriteriaBase
        {
            readonly int mParentID = -1;

            public int ParentID
            {
                get { return mParentID; }
            }

            public Criteria(int parentID)
                : base(typeof(AuditCheckoutCollection))
            {
                mParentID = parentID;
            }
        }
        #endregion

        /// <summary>
        /// Compares ordinally and ignores case, so "ABC" matches "abc". Checkouts with a null key
        /// are skipped. It returns null when nothing matches, including when the identifier itself
        /// is null.
        /// </summary>
        public AuditCheckout GetCheckoutByIdentifier(string identifier)
        {
            return this.Cast<AuditCheckout>().FirstOrDefault(checkout => checkout.CheckoutKey != null && checkout.CheckoutKey.Equals(identifier, StringComparison.OrdinalIgnoreCase));
        }
    }
}
