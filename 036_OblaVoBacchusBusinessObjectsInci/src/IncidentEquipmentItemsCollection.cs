/*
 * Holds the equipment items attached to one incident and exposes them through the equipment
 * summary list interface. Callers add plain summaries, which are wrapped into new
 * IncidentEquipmentItem children. ContainsDeleted searches the base class's deleted list rather
 * than the live one. Loading goes through the session's GetList with the parent incident's ID. The
 * base fetch is given the stored procedure name and the per-row factory defined here.
 */
using System;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentEquipmentItemsCollection : BacchusBusinessCollectionBase2, IEquipmentItemSummarysList
    {
        #region IEquipmentItemSummarysList Members

        public new IEquipmentItemSummary ItemByID(int ID)
        {
            // Narrows the result of the base ID lookup to the summary interface.
            return (IEquipmentItemSummary)base.ItemByID(ID);
        }

        public new IEquipmentItemSummary this[int index]
        {
            get
            {
                // An entry that is not an IncidentEquipmentItem comes back as null instead of
                // throwing.
                return List[index] as IncidentEquipmentItem;
            }
        }

        public IEquipmentItemSummary Add(IEquipmentItemSummary item)
        {
            // The summary is copied, not stored. The list holds a new child with the same ID and
            // display fields, and that copy is what gets returned.
            IEquipmentItemSummary newIncidentEquipmentItem = IncidentEquipmentItem.NewIncidentEquipmentItem(item);
            AddItem(newIncidentEquipmentItem as BacchusBusinessBase);
            return newIncidentEquipmentItem;
        }

        public void Remove(IEquipmentItemSummary item)
        {
            // An item that is not a BacchusBusinessBase is passed to RemoveItem as null.
            RemoveItem(item as BacchusBusinessBase);
        }

        public bool Contains(IEquipmentItemSummary item)
        {
            // Uses each item's Equals, so the result depends on how items define equality; the
            // ID-based check is the explicit interface overload further down.
            foreach (IEquipmentItemSummary incidentEquipmentItem in List)
            {
                if (incidentEquipmentItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(IEquipmentItemSummary item)
        {
            foreach (IEquipmentItemSummary incidentEquipmentItem in deletedList)
            {
                if (incidentEquipmentItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        
        #region BusinessBase Methods

        private IncidentEquipmentItemsCollection()
            : base()
        {
            MarkAsChild();
        }

        #region Internal

        internal static IncidentEquipmentItemsCollection NewIncidentEquipmentItemsCollection()
        {
            return new IncidentEquipmentItemsCollection();
        }

        internal static IncidentEquipmentItemsCollection GetIncidentEquipmentItemsCollection(IIncident parent)
        {
            // The criteria carry the incident's ID as ParentID, which DataPortal_Fetch reads back.
            return (IncidentEquipmentItemsCollection)Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(IncidentEquipmentItemsCollection)));
        }

        #endregion

        #endregion

        #region DataPortal Methods
        protected override void DataPortal_Fetch(object criteria)
        {
            DefaultCriteria actualCriteria = (DefaultCriteria)criteria;
            // The criteria must be a DefaultCriteria, or the cast throws.
            Fetch(actualCriteria.ParentID);
        }

        #endregion

        protected override string FetchSprocName
        {
            get
            {
                return "SelectIncidentEquipmentItemsByIncidentIDOnIncidentID";
            }
        }

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return IncidentEquipmentItem.GetIncidentEquipmentItem(reader);
        }

        /// <summary>
        /// These ID-based checks are explicit interface implementations that defer to the base
        /// class, separate from the public overloads that take a summary.
        /// </summary>
        bool IEquipmentItemSummarysList.Contains(int ID)
        {
            return base.Contains(ID);
        }

        bool IEquipmentItemSummarysList.ContainsDeleted(int ID)
        {
            return base.ContainsDeleted(ID);
        }
    }
}
