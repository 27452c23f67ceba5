/*
 * Holds the classifications attached to one occurrence incident. They are loaded by the
 * SelectOccurrenceIncidentClassificationsByIncidentID procedure with the parent's ID as the
 * criteria, or built from a reader with each row passed to the child's reader factory. Every add
 * method here goes through Add, which ignores an item the list already contains. GetParentIncident
 * lets each child reach its incident, and GetDeletedClassifications gathers the removed children.
 */
using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [Register("___ALL_EVENTS___")]
    public class OccurrenceIncidentClassificationsCollection : BacchusBusinessListBase<OccurrenceIncidentClassificationsCollection, OccurrenceIncidentClassification>
    {
        #region Construction

        private OccurrenceIncidentClassificationsCollection()
        {
            RegisterAndSubscribe();
        }

        #endregion

        #region Add Methods

        public OccurrenceIncidentClassification AddNewOccurrenceIncidentClassification(IClassificationItem classifier)
        {
            // Passes no finding, so the classification has neither a finding link nor an NC link.
            return AddNewOccurrenceIncidentClassification(classifier, null);
        }

        public OccurrenceIncidentClassification AddNewOccurrenceIncidentClassification(IClassificationItem classifier, OccurrenceIncidentFinding finding)
        {
            OccurrenceIncidentClassification newClass = OccurrenceIncidentClassification.NewOccurrenceIncidentClassification(classifier, finding);
            // If an equal classification is already present, the new object is not added but is
            // still returned to the caller.
            Add(newClass);
            return newClass;
        }

        public OccurrenceIncidentClassification AddEmptyOccurrenceIncidentClassification()
        {
            OccurrenceIncidentClassification newClass = OccurrenceIncidentClassification.NewEmptyOccurrenceIncidentClassification();
            Add(newClass);
            return newClass;
        }

        public void Add(OccurrenceIncidentClassification classifier)
        {
            // Items already in the list are skipped, so a classification applied twice is stored
            // once.
            if (!Contains(classifier))
                base.Add(classifier);
        }

        #endregion

        #region Methods

        public OccurrenceIncident GetParentIncident()
        {
            // Returns null when there is no parent or when the parent is not an incident.
            if (Parent != null && Parent is OccurrenceIncident)
                return (OccurrenceIncident)Parent;
            return null;
        }

        #endregion

        #region Creation Methods

        internal static OccurrenceIncidentClassificationsCollection NewOccurrenceIncidentClassificationsCollection()
        {
            return new OccurrenceIncidentClassificationsCollection();
        }

        internal static OccurrenceIncidentClassificationsCollection GetOccurrenceIncidentClassificationsCollection(IBacchusGenericBusinessBase parent)
        {
            // The parent's ID is the only value in the criteria, and it is used as the incident
            // key for the fetch.
            return (OccurrenceIncidentClassificationsCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentClassificationsCollection)));
        }

        internal static OccurrenceIncidentClassificationsCollection GetOccurrenceIncidentClassificationsCollection(SafeDataReader reader)
        {
            OccurrenceIncidentClassificationsCollection items = new OccurrenceIncidentClassificationsCollection();
            items.Fetch(reader);
            return items;
        }

        protected override OccurrenceIncidentClassification PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentClassification.GetOccurrenceIncidentClassification(reader);
        }

        #endregion

        #region Data Access

        protected override string FetchSprocName
        {
            get
            {
                return "SelectOccurrenceIncidentClassificationsByIncidentID";
            }
        }

        #endregion

        internal List<OccurrenceIncidentClassification> GetDeletedClassifications()
        {
            List<OccurrenceIncidentClassification> returnValue = new List<OccurrenceIncidentClassification>();

            // Collects items still in the list but flagged as deleted, as well as items already
            // moved to DeletedList, so removals from both places are returned.
            foreach (OccurrenceIncidentClassification classification in this)
            {
                if (classification.IsDeleted)
                    returnValue.Add(classification);
            }

            foreach (OccurrenceIncidentClassification classification in DeletedList)
            {
                returnValue.Add(classification);
            }

            return returnValue;
        }
    }
}
