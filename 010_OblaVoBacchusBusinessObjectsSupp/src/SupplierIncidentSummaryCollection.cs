/*
 * Keeps the incident summaries of one supplier as a child list and keeps that list in step with
 * incident objects changed elsewhere. The factory loads rows by supplier ID through Session2 and a
 * private Criteria, and then registers the list on the "Incident" channel. OnChannelNotification
 * sends "Added", "Updated" and "Deleted" events to AddViaChannel, Update and Remove. AddViaChannel
 * accepts an incident only when its RaisedAgainstSupplierID matches the parent supplier. Add,
 * Remove, Update and UpdateFromIncident raise "SuppliersIncidentSummaryCountInvalid". Update
 * passes the summary's ID with it; the others pass -1.
 */
using System;
using CSLA;
using System.Data;
using CSLA.Data;
using CSLA.Core;
using System.Collections.Generic;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierIncidentSummaryCollection : BacchusBusinessCollectionBase
    {
        #region local constants

        /// <summary>
        /// AddViaChannel reads this property from incoming incident objects by reflection and
        /// compares its value with the parent supplier's ID.
        /// </summary>
        private const string SupplierID = "RaisedAgainstSupplierID";
        #endregion

        #region Business Methods

        /// <summary>
        /// Scans the list in order and returns the first summary with this ID, or null when there
        /// is none; Update and UpdateFromIncident rely on the null to skip unknown incidents.
        /// </summary>
        public SupplierIncidentSummary SupplierIncidentSummaryByID(int ID)
        {
            foreach (SupplierIncidentSummary item in this.List)
            {
                if (item.ID.Equals(ID))
                {
                    return item;
                }
            }
            return null;
        }

        public SupplierIncidentSummary this[int index]
        {
            get { return List[index] as SupplierIncidentSummary; }
        }

        /// <summary>
        /// Builds a summary from any incident business object through the summary factory, then
        /// adds it through Add so the Contains check and count event apply; the new summary is
        /// returned either way.
        /// </summary>
        public SupplierIncidentSummary AddNewIncident(BacchusBusinessBase incident)
        {
            SupplierIncidentSummary incidentSummary = SupplierIncidentSummary.NewSupplierIncidentSummary(incident);
            this.Add(incidentSummary);
            return incidentSummary;
        }

        /// <summary>
        /// Removes the first summary with this ID through Remove(BacchusBusinessBase), then breaks
        /// at once so the enumeration stops after the list changes; an unknown ID does nothing.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (SupplierIncidentSummary item in this.List)
            {
                if (item.ID.Equals(ID))
                {
                    this.Remove(item as BacchusBusinessBase);
                    break;
                }
            }
        }

        /// <summary>
        /// Items already present by Equals are skipped and raise no event.
        /// </summary>
        public void Add(SupplierIncidentSummary incident)
        {
            if (!this.Contains(incident))
            {
                this.List.Add(incident);
                this.NotifyIncidentsCountChange(-1);
            }
        }

        /// <summary>
        /// Reflection lets any incident type through as long as it has the property; objects
        /// without it are ignored. Example: RaisedAgainstSupplierID 42 with parent supplier ID 42
        /// adds a summary, while 17 is ignored.
        /// </summary>
        private void AddViaChannel(BacchusBusinessBase incident)
        {
            System.Reflection.PropertyInfo info = 
                incident.GetType().GetProperty(SupplierID);
            if (info != null)
            {
                object value = info.GetValue(incident, null);
                if ((int)value == this.ParentSupplier.ID)
                {
                    AddNewIncident(incident);
                }
            }
        }

        /// <summary>
        /// Reached from "Deleted" channel events and from Remove(int); an item not in the list
        /// raises no event.
        /// </summary>
        public void Remove(BacchusBusinessBase incident)
        {
            if (this.Contains(incident))
            {
                this.List.Remove(incident);
                this.NotifyIncidentsCountChange(-1);
            }
        }

        /// <summary>
        /// Matches on the incident's own ID, so a summary shares its incident's ID; BeginUpdate and
        /// EndUpdate bracket CopyValues, and an incident with no matching summary is ignored.
        /// </summary>
        private void Update(BacchusBusinessBase incident)
        {
            SupplierIncidentSummary incidentSummary =
                SupplierIncidentSummaryByID(incident.ID);
            if (incidentSummary != null)
            {
                SupplierIncidentSummary summary = incidentSummary;
                summary.BeginUpdate();
                summary.CopyValues(incident);
                summary.EndUpdate();
                this.NotifyIncidentsCountChange(incidentSummary.ID);
            }
        }

        private Supplier ParentSupplier
        {
            get { return this.Parent as Supplier; }
        }

        /// <summary>
        /// Checks base.Parent for null before the cast; like ParentSupplier, it returns null when
        /// the parent is not a Supplier.
        /// </summary>
        internal Supplier GetParentSupplier()
        {
            if (base.Parent != null)
            {
                return this.Parent as Supplier;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Exposes the base class's deletedList, the same list the ContainsDeleted overloads
        /// search.
        /// </summary>
        public System.Collections.IList DeletedIncidents
        {
            get { return deletedList; }
        }

        /// <summary>
        /// Compares by Equals; the Contains(int) overload below compares IDs instead.
        /// </summary>
        public bool Contains(SupplierIncidentSummary item)
        {
            foreach (SupplierIncidentSummary incident in this.List)
            {
                if (incident.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (SupplierIncidentSummary summary in this.List)
            {
                if (summary.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(SupplierIncidentSummary item)
        {
            foreach (SupplierIncidentSummary summary in deletedList)
            {
                if (summary.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (SupplierIncidentSummary summary in deletedList)
            {
                if (summary.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Sorting and finding are enabled, and the list is marked as a child so it belongs to its
        /// parent supplier.
        /// </summary>
        private SupplierIncidentSummaryCollection()
        {
            // require use of factory methods

            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns an empty list that is not registered on any channel, so it gets no incident
        /// events.
        /// </summary>
        internal static SupplierIncidentSummaryCollection NewSupplierIncidentSummaryCollection()
        {
            return new SupplierIncidentSummaryCollection();
        }

        /// <summary>
        /// Session2 receives a Criteria that carries the supplier ID, and DataPortal_Fetch reads
        /// the ID back from it. The returned list is then registered on "Incident" so
        /// OnChannelNotification receives later changes.
        /// </summary>
        internal static SupplierIncidentSummaryCollection GetSupplierIncidentSummaryCollection
                    (
                    Supplier parent
                    )
        {
            SupplierIncidentSummaryCollection list =
                    Session2.Instance().GetList(
                        new Criteria(parent.ID)) as SupplierIncidentSummaryCollection;

            list.RegisterToChannel("Incident");

            return list;
        }

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds -1 until the constructor stores the supplier ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria
                (
                    int parentID
                )
                : base(typeof(SupplierIncidentSummaryCollection))
            {
                this.mParentID = parentID;
            }
        }

        /// <summary>
        /// Expects the private Criteria built by the factory and loads by its supplier ID.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria clCriteria = criteria as Criteria;

            Fetch(clCriteria.mParentID);
        }

        private void Fetch(Supplier parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Runs the stored procedure for the supplier ID and adds each row straight to List. This
        /// bypasses Add, so loading does no Contains check and raises no count events.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = this.CreateConnection())
            {
                conn.Open();
                GotDotNet.ApplicationBlocks.Data.AdoHelper typedHelper =
                    GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(this.Provider);
                using (SafeDataReader result = new SafeDataReader(
                       typedHelper.ExecuteReader(conn, 
                            "SelectSupplierIncidentSummarysBySupplierID", parentID)))
                {
                    try
                    {
                        while (result.Read())
                        {
                            List.Add(SupplierIncidentSummary.GetSupplierIncidentSummary(result, true));
                        }
                    }
                    finally
                    {
                        result.Close();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A value that is not a BacchusBusinessBase, or an event name other than the three cases,
        /// is ignored.
        /// </summary>
        protected override void OnChannelNotification(
            global::Observer.EventBase evt)
        {
            global::Observer.ChannelEvent chanEvt =
                evt as global::Observer.ChannelEvent;
            BacchusBusinessBase incObj = 
                chanEvt.Value as BacchusBusinessBase;
            if (incObj != null)
            {
                switch (chanEvt.Name)
                {
                    case "Added":
                        this.AddViaChannel(incObj);
                        break;
                    case "Updated":
                        this.Update(incObj);
                        break;
                    case "Deleted":
                        this.Remove(incObj);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The argument travels as the event value, either -1 or the ID of the updated summary.
        /// </summary>
        private void NotifyIncidentsCountChange(int incidentSummaryID)
        {
            base.NotifyEvent("SuppliersIncidentSummaryCountInvalid", incidentSummaryID);
        }

        /// <summary>
        /// Copies values only into summaries here whose ID matches an item in the other collection;
        /// unmatched items are not added, and each copy raises the count event with -1.
        /// </summary>
        internal void UpdateFromIncident(SupplierIncidentSummaryCollection incidentSummaries)
        {
            foreach (SupplierIncidentSummary incidentSummary in incidentSummaries)
            {
                SupplierIncidentSummary summary =
                    this.SupplierIncidentSummaryByID(incidentSummary.ID);
                if (summary != null)
                {
                    summary.BeginUpdate();
                    summary.CopyValues(incidentSummary);
                    summary.EndUpdate();
                    this.NotifyIncidentsCountChange(-1);
                }
            }
        }
    }
}
