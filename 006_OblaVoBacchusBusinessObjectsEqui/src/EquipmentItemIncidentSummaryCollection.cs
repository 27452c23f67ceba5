/*
 * Child list of incident summaries for one equipment item, kept in step with incident changes
 * published on the "Incident" channel. Channel events named Added, Updated or Deleted go to
 * handlers that check whether the incident names the parent equipment item and then add, refresh
 * or remove the matching summary. Each change raises EquipmentIncidentsCountInvalid, with the flag
 * true for channel-driven changes and false for direct ones. Open and overdue counts are worked
 * out from the list on each read, and the overdue count feeds a warning.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemIncidentSummaryCollection.
	/// </summary>
    [Serializable]
	public class EquipmentItemIncidentSummaryCollection : BacchusBusinessCollectionBase2, IIncidentSummaryList
	{
        #region Constructors
        /// <summary>
        /// Registering in the constructor lets new lists react to channel events; the fetched list
        /// is registered again in its factory.
        /// </summary>
        private EquipmentItemIncidentSummaryCollection() 
		{ 
			MarkAsChild ();
			RegisterToChannel("Incident");
		}

		#endregion

		#region Interface Methods
		public IIncidentSummary ItemByID(int ID)
		{
			return (IIncidentSummary)base.ItemByID(ID);
		}
	
		/// <summary>
		/// Hides the base indexer and casts directly, so an entry that is not an IIncidentSummary
		/// throws InvalidCastException instead of giving null.
		/// </summary>
		public new IIncidentSummary this[int index]
		{
			get
			{
				return (IIncidentSummary)List[index];
			}
		}
        #endregion

        #region IIncidentSummaryList implementation

        /// <summary>
        /// The explicit interface members forward to the ID-based Contains lookups.
        /// </summary>
        bool IIncidentSummaryList.Contains(int ID)
        {
            return Contains(ID);
        }

        bool IIncidentSummaryList.ContainsDeleted(int ID)
        {
            return ContainsDeleted(ID);
        }
		#endregion

		#region Add/Remove/Properties
		/// <summary>
		/// Stores a new IncidentSummary built from item, not item itself, so later changes to item
		/// are not seen here; the new copy is returned.
		/// </summary>
		public IIncidentSummary Add(IIncidentSummary item)
		{
			IncidentSummary listItem = IncidentSummary.NewIncidentSummary(item);
			AddItem(listItem);
			NotifyIncidentSummaryChange(false);
		    return listItem;
		}

        /// <summary>
        /// Counts each summary whose StatusID is not Closed; e.g. statuses Open, Closed, Open give
        /// 2.
        /// </summary>
        internal int OpenCount
        {
            get
            {
                int count = 0;
                foreach (IIncidentSummary summary in List)
                {
                    if (summary.StatusID != (int)SystemIncidentStatus.Closed)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Like OpenCount but also needs IsOverdue, so a closed summary is never counted even if
        /// overdue.
        /// </summary>
        private int OverdueCount
        {
            get
            {
                int count = 0;
                foreach (IIncidentSummary summary in List)
                {
                    if (summary.StatusID != (int)SystemIncidentStatus.Closed && summary.IsOverdue)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Returns the base deletedList itself, not a copy.
        /// </summary>
        public IList DeletedIncidents
        {
            get { return deletedList; }
        }

		/// <summary>
		/// Compares each live entry with Equals; deleted entries are not searched here.
		/// </summary>
		public bool Contains(IIncidentSummary item)
		{
            foreach (IIncidentSummary iSummary in List)
            {
                if (iSummary.Equals(item))
                {
                    return true;
                }
            }

            return false;
		}

		public bool ContainsDeleted(IIncidentSummary item)
		{
            foreach (IIncidentSummary iSummary in deletedList)
            {
                if (iSummary.Equals(item))
                {
                    return true;
                }
            }

            return false;
		}

		private void AddViaChannel(IIncident incident)
		{
            // Adds only when the incident lists the parent's ID and no summary with that ID is
            // present, so a repeated Added event does not duplicate; it goes straight to List.Add,
            // skipping Add and its false notification.
            if (incident.EquipmentItems.Contains(((IEquipmentItemSummary)Parent).ID) && !Contains(incident.ID))
            {
                List.Add(IncidentSummary.NewIncidentSummary(incident));
                NotifyIncidentSummaryChange(true);

            }
		}

		private void UpdateViaChannel(IIncident incident)
		{
			// For a summary already here: if the incident no longer lists the parent, it is
			// removed, otherwise its values are copied in between BeginUpdate and EndUpdate; a
			// channel notification follows either way.
			if (Contains(incident.ID))
			{
                if (!incident.EquipmentItems.Contains(((IEquipmentItemSummary)Parent).ID))
                {
                    Remove(incident);
                }
                else
                {
                    IncidentSummary incidentSummary = this.ItemByID(incident.ID) as IncidentSummary;
                    if (incidentSummary != null)
                    {
                        incidentSummary.BeginUpdate();
                        incidentSummary.CopyValues(incident);
                        incidentSummary.EndUpdate();
                    }
                }

			    NotifyIncidentSummaryChange(true);
			}
			else
			{
				// An incident not yet here that lists the parent is added through Add, which
				// raises its own notification before this one.
				if (incident.EquipmentItems.Contains((IEquipmentItemSummary)Parent))
				{
					Add(incident);
				    NotifyIncidentSummaryChange(true);

                }
			}
		}

		/// <summary>
		/// Does nothing when no summary has that ID, so no event is raised for a missing item.
		/// </summary>
		public void Remove(IIncidentSummary summary)
		{
            if (this.Contains(summary.ID))
            {
                Remove(summary.ID);
                NotifyIncidentSummaryChange(false);
            }
		}

		private void RemoveViaChannel(IIncident incident)
		{
            if (Contains(incident.ID))
            {
                Remove(incident.ID);
                NotifyIncidentSummaryChange(true);
            }
		}

		#endregion

		#region Factory Methods
		internal static EquipmentItemIncidentSummaryCollection NewEquipmentItemIncidentSummaryCollection()
		{
			return new EquipmentItemIncidentSummaryCollection();
		}

		/// <summary>
		/// Fetches the summaries for the parent's ID through Session2 and registers the returned
		/// list to the channel.
		/// </summary>
		internal static EquipmentItemIncidentSummaryCollection GetEquipmentItemIncidentSummaryCollection(IEquipmentItem parent)
		{
		    EquipmentItemIncidentSummaryCollection col = Session2.Instance().GetList
                (new BacchusBusinessCollectionBase.DefaultCriteria(parent.ID, typeof(EquipmentItemIncidentSummaryCollection))) 
				as EquipmentItemIncidentSummaryCollection;
			col.RegisterToChannel("Incident");
		    return col;
		}

		#endregion

		#region Create/Populate Objects
		protected override string FetchSprocName { get { return "SelectIncidentSummarysByEquipmentItemID"; } }
		
		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return IncidentSummary.GetIncidentSummary(reader, true);
		}

		#endregion

		#region Warnings
		/// <summary>
		/// The warning sits on IncidentWarnings and is asserted only while at least one open
		/// summary is overdue, its text being the resource string formatted with that count.
		/// </summary>
		internal void CheckWarnings(Warnings warnings)
		{
			//Check for overdue NC's.
            warnings.Assert("OverdueNCWarning", string.Format(Strings.GetResourceString("SOverdueNCsWarning"), OverdueCount), "IncidentWarnings", (OverdueCount > 0));
	    }
		#endregion

		#region Channel Registration
		/// <summary>
		/// Events whose value is not an IIncident, or whose name is not one of the three cases, are
		/// ignored.
		/// </summary>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent chEvent = evt as ChannelEvent;
			IIncident itemChanged = chEvent.Value as IIncident;

			if (itemChanged != null)
			{
				string name = chEvent.Name;

				switch(name)
				{
					case "Added":
						AddViaChannel(itemChanged);
						break;
					case "Updated":
						UpdateViaChannel(itemChanged);
						break;
					case "Deleted":
						RemoveViaChannel(itemChanged);
						break;
				}
			}
		}
        #endregion

        /// <summary>
        /// The flag is passed straight to NotifyEvent: true from the channel handlers, false from
        /// Add, Remove and the bulk update.
        /// </summary>
        private void NotifyIncidentSummaryChange(bool sendEventFromEqItem)
	    {
            NotifyEvent ("EquipmentIncidentsCountInvalid", sendEventFromEqItem);
	    }

        /// <summary>
        /// Brings existing entries in line with incidentSummaries: summaries absent there are
        /// removed and shared ones take its values, while summaries only in incidentSummaries are
        /// not added. One notification ends the update.
        /// </summary>
        internal void UpdateFromExistingIncidentSummaries(EquipmentItemIncidentSummaryCollection incidentSummaries)
        {
            //Need to remove any item that isn't in incidentSummaries but is in this
            ArrayList itemsToRemove = new ArrayList();
            // Removals are gathered first because removing from List while enumerating it would
            // invalidate the enumerator.
            foreach (IncidentSummary summary in List)
            {
                if (!incidentSummaries.Contains(summary))
                {
                    itemsToRemove.Add(summary);
                }
            }
            
            foreach (IncidentSummary removeItem in itemsToRemove)
            {
                RemoveChild(removeItem);
            }

            //Update each item in incidentSummaries that is present here
            foreach (IncidentSummary updateListItem in incidentSummaries)
            {
                // Matched by ID here, while the removal pass above matched with Equals.
                IncidentSummary summary = this.ItemByID(updateListItem.ID) as IncidentSummary;
                if (summary != null)
                {
                    summary.BeginUpdate();
                    summary.CopyValues(updateListItem);
                    summary.EndUpdate();
                }
            }

            NotifyIncidentSummaryChange(false);
        }
	}
}
