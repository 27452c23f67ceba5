/*
 * Defines an occurrence number sequence that keeps a list of the report types assigned to it,
 * exposed both as ReferencedItems and as AssignedReportTypes. That list is filled lazily by
 * LoadReferencedItems or from the reader's next result set, and a lazy-load query supplies only
 * the count of referenced items. On delete, every assigned report type is detached and reported
 * through an update event before the base update runs. Child saves go through
 * DoUpdateChildCollections only when the list is loaded.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;
using Csla;
using Csla.Data;
using System.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core.NumberSequences;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.NumberSequences
{
    [Serializable]
    public class OccurrenceNumberSequence : NumberSequence<OccurrenceNumberSequence>
    {
        /// <summary>
        /// Starts as an empty collection, becomes null after ResetChildCollections, and is reloaded
        /// by LoadReferencedItems only from that null state.
        /// </summary>
        [RegisterAttribute("___ALL_EVENTS___")]
        private OccurrenceNumberSequenceReportTypesCollection mReportTypes = OccurrenceNumberSequenceReportTypesCollection.NewOccurrenceNumberSequenceReportTypesCollection();
        #region Constructor
        private OccurrenceNumberSequence()
        {
            SetID(NewID);
            RegisterAndSubscribe();
        }
        #endregion

        #region BacchusManagedListItemBase Overrides
        public override void LoadReferencedItems()
        {
            // Loads only when the collection was reset; the empty collection created at
            // construction is kept as it is.
            if (null == mReportTypes)
            {
                mReportTypes = OccurrenceNumberSequenceReportTypesCollection.GetOccurrenceNumberSequenceReportTypesCollection(this);
                mReportTypes.CompleteLazyLoad(this);
                //Number of items in this list can now possibly be different.
                mReferencedItemCountIsValid = false;
            }
        }

        /// <summary>
        /// Returns the same collection as AssignedReportTypes, and can be null after a reset until
        /// it is loaded again.
        /// </summary>
        public override IAssignedReferenceItemsCollection ReferencedItems
        {
            get
            {
                return mReportTypes;
            }
        }
        #endregion

        public OccurrenceNumberSequenceReportTypesCollection AssignedReportTypes
        {
            get
            {
                return mReportTypes;
            }
        }

        #region Public Static Methods
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties(typeof(OccurrenceNumberSequence).Name, false);
        }
        public static OccurrenceNumberSequence NewOccurrenceNumberSequence()
        {
            return new OccurrenceNumberSequence();
        }
        public static OccurrenceNumberSequence GetOccurrenceNumberSequence(int id)
        {
            return (OccurrenceNumberSequence)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceNumberSequence)));
        }
        public static OccurrenceNumberSequence GetOccurrenceNumberSequence(SafeDataReader reader)
        {
            OccurrenceNumberSequence item = new OccurrenceNumberSequence();
            // The row is read by position, without textBased column names.
            item.Fetch(reader, false);
            return item;
        }
        #endregion

        #region Data Access

        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            // The report types are expected in the next result set of the same reader.
            reader.NextResult();
            mReportTypes = OccurrenceNumberSequenceReportTypesCollection.GetOccurrenceNumberSequenceReportTypesCollection(reader);
        }
        protected override void ResetChildCollections()
        {
            mReportTypes = null;
        }
        #endregion

        protected override void DoGetLazyLoadData()
        {
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectOccurrenceNumberSequenceLazyLoadData", 
                                                                                           ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), 
                                                                                           ConnectionID)))
                                                                                           
            {
                // Only the first column of the first row is read, as the referenced item count. If
                // no row comes back, the count is left unmarked as valid.
                if (reader.Read())
                {
                    mReferencedItemsCount = reader.GetInt32(0);
                    mReferencedItemCountIsValid = true;
                }
            }
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            if (IsDeleted)
            {
                // The report types must be loaded before the loop; otherwise a reset collection
                // would be null here.
                LoadReferencedItems();

                foreach (OccurrenceNumberSequenceReportType item in mReportTypes)
                {
                    // Each report type is detached by setting its ParentID to -1, and a
                    // DisassociateFromOccNoSequence event is added for each one.
                    item.ParentID = -1;
                    args.AddEvent("ReportType", "DisassociateFromOccNoSequence", item);
                }
            }

            //Need to call after using 'mReportTypes' as this call will clear it.
            base.DoBeforeUpdate(args);         
        }

        #region Update
        /// <summary>
        /// Update child collections - ReportTypes in this case.
        /// </summary>
        /// <param name="args"> Args to pass update events.</param>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // The collection is saved only if it is currently loaded.
            if (null != mReportTypes)
            {
                mReportTypes.Update(this, args);
            }
        }
        #endregion
    }
}
