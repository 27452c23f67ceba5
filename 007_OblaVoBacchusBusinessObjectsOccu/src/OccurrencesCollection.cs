/*
 * Holds the Occurrence children of a parent object and keeps the parent informed of their count.
 * The ReportType-based add methods mark the first occurrence as main, and every insert or removal
 * raises an "OccurrenceCountChangedAdded" notification. Concurrency is tracked with an MD5
 * checksum taken right after fetch. On save it is compared with the checksum of the server's copy,
 * and any mismatch is reported to the parent incident. The mMarkDirty flag is cleared around fetch
 * and copy so items added then are registered as children with false.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region OccurrencesCollection

    [Serializable()]
    [RegisterNotify("___ALL_EVENTS___")]
    public class OccurrencesCollection : BacchusBusinessListBase<OccurrencesCollection, Occurrence>
    {
        #region Properties

        /// <summary>
        /// Set by CalculateChecksum after a fetch and copied by CopyChecksum. CheckConcurrency
        /// compares it against the server collection's value.
        /// </summary>
        protected string mChecksum = string.Empty;
        /// <summary>
        /// Passed to SetAsChild for every inserted item. It is false only while Fetch or a copy
        /// runs.
        /// </summary>
        private bool mMarkDirty = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so instances come only from the factory methods.
        /// </summary>
        private OccurrencesCollection()
        {
            RegisterAndSubscribe();
        }

        #endregion

        #region Public Methods

        public Occurrence AddNewOccurrence()
        {
            // Unlike the two overloads below, this one never sets IsMain.
            Occurrence occurrence = Occurrence.NewOccurrence(true);
            Add(occurrence);
            return occurrence;
        }

        public Occurrence AddNewOccurrence(int reportTypeID)
        {
            Occurrence occurrence = Occurrence.NewOccurrence(reportTypeID, true);

            // first occurrence is the main occurrence
            if (Count == 0)
            {
                occurrence.IsMain = true;
            }

            Add(occurrence);
            return occurrence;
        }

        public Occurrence AddNewOccurrence(ROReportType reportType)
        {
            Occurrence occurrence = Occurrence.NewOccurrence(reportType, true);

            // first occurrence is the main occurrence
            if (Count == 0)
            {
                occurrence.IsMain = true;
            }

            Add(occurrence);
            return occurrence;
        }

        /// <summary>
        /// The base insert runs first, so the item is in the list before it is made a child and
        /// before observers hear of the new count.
        /// </summary>
        protected override void InsertItem(int index, Occurrence item)
        {
            base.InsertItem(index, item);
            item.SetAsChild(mMarkDirty);
            Notify("OccurrenceCountChangedAdded");
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Notify("OccurrenceCountChangedAdded");
        }

        /// <summary>
        /// Takes the item out through CompletelyRemoveChild instead of RemoveItem, and raises the
        /// same count notification.
        /// </summary>
        public void RemoveItemNoDelete(Occurrence item)
        {
            CompletelyRemoveChild(item);
            Notify("OccurrenceCountChangedAdded");
        }

        /// <summary>
        /// Returns the first occurrence flagged as main, or null when the list is empty or none is
        /// flagged.
        /// </summary>
        public Occurrence GetMainOccurrence()
        {
            foreach (Occurrence occurrence in this)
            {
                if (occurrence.IsMain)
                {
                    return occurrence;
                }
            }

            return null;
        }

        #endregion

        #region Factory Methods

        public static OccurrencesCollection NewOccurrencesCollection()
        {
            return new OccurrencesCollection();
        }

        /// <summary>
        /// Loads through the session by the parent's ID rather than through Fetch, so no checksum
        /// is calculated here.
        /// </summary>
        internal static OccurrencesCollection GetOccurrencesCollection(IBacchusGenericBusinessBase parent)
        {
            return (OccurrencesCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrencesCollection)));
        }

        internal static OccurrencesCollection GetOccurrencesCollection(SafeDataReader reader)
        {
            OccurrencesCollection collection = new OccurrencesCollection();
            collection.Fetch(reader);

            return collection;
        }

        #endregion

        #region Concurrency

        public void CalculateChecksum()
        {
            // The checksum is computed by ConcurrencyUtils over this collection, with "IsMain"
            // passed as its second argument.
            mChecksum = ConcurrencyUtils.GenerateMD5Checksum(this, "IsMain");
        }

        /// <summary>
        /// With a parent, the server copy is that parent's Occurrences collection. The cast
        /// requires the parent to be an OccurrenceIncident.
        /// </summary>
        protected override OccurrencesCollection GetServerCollection(IBacchusGenericBusinessBase parentServerObject)
        {
            return parentServerObject == null
                ? base.GetServerCollection(parentServerObject)
                : ((OccurrenceIncident)parentServerObject).Occurrences;
        }

        protected override void CheckConcurrency(IBacchusGenericBusinessBase parentObject, OccurrencesCollection serverCollection)
        {
            // A conflict is raised only when this collection is dirty, a server copy exists, and
            // the two checksums differ. An unchanged collection never reports one.
            if (IsDirty && serverCollection != null && serverCollection.mChecksum != mChecksum)
            {
                (parentObject as OccurrenceIncident).SetOccurrenceConcurrencyError();
            }
        }

        protected override void Fetch(SafeDataReader reader)
        {
            // The order matters: items are added with mMarkDirty false, the checksum is taken from
            // the freshly loaded data, and only then is the flag restored.
            mMarkDirty = false;
            base.Fetch(reader);
            CalculateChecksum();
            mMarkDirty = true;
        }

        protected override void CopyChecksum(OccurrencesCollection coll)
        {
            mChecksum = coll.mChecksum;
        }

        #endregion

        #region Overrides

        protected override Occurrence PopulateChildObject(SafeDataReader reader)
        {
            var item = Occurrence.GetOccurrenceAsChild(reader);
            // Each fetched occurrence gets ProcessConfidentialFields before it is returned for
            // insertion into the list.
            item.ProcessConfidentialFields();
            return item;
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrencesByIncidentID"; }
        }

        /// <summary>
        /// BeforeCopyFrom and AfterCopyFrom bracket a copy so copied items are added with
        /// mMarkDirty false, just as during Fetch.
        /// </summary>
        protected override void BeforeCopyFrom()
        {
            mMarkDirty = false;
        }

        protected override void AfterCopyFrom()
        {
            mMarkDirty = true;
        }

        #endregion
    }

    #endregion
}
