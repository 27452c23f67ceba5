/*
 * Holds one audit's findings (observations, incident findings and occurrence incident findings) as
 * a child collection of an Audit, and keeps a checksum over the incident findings' IDs and
 * statuses. Loading runs three stored procedure reads on one connection, and the factory then
 * registers the collection to the "AuditIncident" channel. From then on, "Updated", "Added" and
 * "Deleted" events go to private handlers that find the matching finding by ID and type. Most
 * adds, removals and updates raise "FindingsCountInvalid". The parent Audit supplies the ID used
 * to accept added incidents and receives incident-update notices.
 */
using System;
using System.Data;
using System.Linq;
using CSLA;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections.Generic;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using Observer;
using System.Collections;
using System.Reflection;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Definition of AuditFindingsCollection (Collection).
	/// </summary>
	[Serializable()]
	public class AuditFindingsCollection : BacchusBusinessCollectionBase
	{
		#region Business Properties

		#endregion

		#region Business Methods

		/// <summary>
		/// The as cast gives null for an element that is not an IFinding; an index outside the list
		/// throws from List.
		/// </summary>
		public IFinding this[int index]
		{
		    get
		    {
		        return List[index] as IFinding;
		    }
		}

	    /// <summary>
	    /// Linear scan in which AuditFindingType and ID must both match; it returns the first
	    /// match, or null when there is none.
	    /// </summary>
	    public IFinding IFindingByID(int ID, AuditFindingType type)
        {
            foreach (IFinding item in List)
            {
                if (item.AuditFindingType.Equals(type))
                {
                    if (item.ID.Equals(ID))
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// A finding that Contains already reports (Equals-based) is silently skipped. The event is
        /// raised, with -1 as the ID, only when an item is really added. The checksum is not
        /// recalculated here; AddNewIncident(BacchusBusinessBase) does that itself after calling
        /// Add.
        /// </summary>
        public void Add(IFinding finding)
        {
            if (!Contains(finding))
            {
                List.Add(finding);
                NotifyFindingsCountChange(-1);
            }
        }

        /// <summary>
        /// Removes straight from List by Equals, unlike the private Remove(BacchusBusinessBase),
        /// which goes through base RemoveChild.
        /// </summary>
        public void Remove(IFinding finding)
        {
            if (Contains(finding))
            {
                List.Remove(finding);
                NotifyFindingsCountChange(-1);
            }
        }

        public AuditObservation AddNewAuditObservation()
        {
            return AddNewAuditObservation(null);
        }

        /// <summary>
        /// A null details value is stored as an empty string.
        /// </summary>
        public AuditObservation AddNewAuditObservation(string details)
        {
            AuditObservation observation = AuditObservation.NewAuditObservation();
            observation.Details = details ?? "";
            Add(observation);

            return observation;
        }

        /// <summary>
        /// Recalculates the checksum after adding, so Checksum includes the new incident's ID and
        /// status. AddViaChannel uses this overload for channel "Added" events.
        /// </summary>
        public AuditIncidentFinding AddNewIncident(BacchusBusinessBase relatedIncident)
        {
            AuditIncidentFinding incident = AuditIncidentFinding.NewAuditIncidentFinding(relatedIncident);
            Add(incident);
            CalculateChecksum();
            return incident;
        }

        /// <summary>
        /// Unlike the BacchusBusinessBase overload, this one leaves the checksum as it was.
        /// </summary>
        public AuditIncidentFinding AddNewIncident(ROIncident incident)
        {
            AuditIncidentFinding auditIncident = AuditIncidentFinding.NewAuditIncidentFinding(incident);
            Add(auditIncident);
            return auditIncident;
        }

        /// <summary>
        /// Exposes the base class's deletedList, which the ContainsDeleted overloads also scan.
        /// </summary>
        public IList DeletedFindingsList
        {
            get { return deletedList; }
        }

        /// <summary>
        /// Handles "Deleted" channel events: it finds the incident finding with the same ID,
        /// removes it through base RemoveChild, then notifies and recalculates the checksum. It
        /// does nothing when no incident finding matches.
        /// </summary>
        private void Remove(BacchusBusinessBase relatedIncident)
        {
            IFinding finding = IFindingByID(relatedIncident.ID, AuditFindingType.Incident);
            if (finding != null)
            {
                base.RemoveChild(finding as BacchusBusinessBase);
                NotifyFindingsCountChange(-1);
                CalculateChecksum();
            }
        }

        /// <summary>
        /// Handles "Updated" channel events. Only a match that is an AuditIncidentFinding is
        /// changed: values are copied between BeginUpdate and EndUpdate, and the event carries the
        /// finding's real ID rather than -1.
        /// </summary>
        private void Update(BacchusBusinessBase incident)
        {
            IFinding finding = IFindingByID(incident.ID, AuditFindingType.Incident);
            if (finding != null)
            {
                if (finding is AuditIncidentFinding)
                {
                    AuditIncidentFinding ifinding = finding as AuditIncidentFinding;

                    ifinding.BeginUpdate();
                    ifinding.CopyValues(incident);
                    ifinding.EndUpdate();
                    NotifyFindingsCountChange(ifinding.ID);
                    CalculateChecksum();
                }
            }
        }

        /// <summary>
        /// Handles "Added" channel events. It reads a property named AuditID by reflection; objects
        /// without that property are ignored. The value is cast to int and compared with the parent
        /// audit's ID, so incidents of other audits are not added.
        /// </summary>
        private void AddViaChannel(BacchusBusinessBase incident)
        {
            PropertyInfo auditIDProp = incident.GetType().GetProperty(AuditID);
            if (auditIDProp != null)
            {
                object propValue = auditIDProp.GetValue(incident, null);
                if ((int)propValue == ParentAudit.ID)
                {
                    AddNewIncident(incident);
                }
            }
        }

        /// <summary>
        /// True for an empty collection; it returns false at the first finding whose CanClose is
        /// false.
        /// </summary>
        internal bool CanClose
        {
            get
            {
                foreach (IFinding item in List)
                {
                    if (!item.CanClose)
                        return false;
                }
                return true;
            }
        }

        private const string AuditID = "AuditID";

        /// <summary>
        /// Set by CalculateChecksum, or copied from another findings collection by CopyChecksum.
        /// </summary>
        private int mChecksum;

        internal int Checksum
        {
            get { return mChecksum; }
        }

        /// <summary>
        /// Multipliers applied to ID and StatusID in CalculateChecksum.
        /// </summary>
        private const int IDWeighting = 3;
        private const int StatusWeighting = 5;

        /// <summary>
        /// Returns the highest ObsNumber among observations, or 1 when there are none, because
        /// obsMax then stays -1. Example: observations numbered 2 and 5 give 5; a single
        /// observation numbered 0 gives 0.
        /// </summary>
        internal int GetObservationNumber()
        {
            int obsMax = -1;
            foreach (IFinding item in List)
            {
                if (item.AuditFindingType == AuditFindingType.Observation)
                {
                    obsMax = Math.Max(obsMax, ((AuditObservation)item).ObsNumber);
                }
            }
            if( obsMax >= 0)
                return obsMax;
            else 
                return 1;
        }

        /// <summary>
        /// Forwards to the parent audit; it does nothing when the collection has no Audit parent.
        /// </summary>
        internal void AddIncidentUpdatedObject(int mID)
        {
            if(ParentAudit != null)
                ParentAudit.AddIncidentUpdatedObject(mID);
        }

        /// <summary>
        /// True only when at least one non-deleted incident or occurrence incident exists and no
        /// incident reached by the loop has a status other than Closed. Deleted findings still
        /// count for the status test. The loop stops at the first non-Closed status. Observations
        /// are ignored. Example: a collection holding only a deleted, Closed incident returns
        /// false.
        /// </summary>
        internal bool FindingsAreComplete
        {
            get
            {
                bool hasIncidents = false;
                bool allResolved = true;
                foreach (IFinding item in List)
                {
                    AuditIncidentFinding fI = item as AuditIncidentFinding;
                    if (fI != null)
                    {
                        if (!fI.IsDeleted)
                            hasIncidents = true;
                        if (fI.StatusID != (int)SystemIncidentStatus.Closed)
                        {
                            allResolved = false;
                            break;
                        }
                    }
                    AuditOccurrenceIncidentFinding fO = item as AuditOccurrenceIncidentFinding;
                    if (fO != null)
                    {
                        if (!fO.IsDeleted)
                            hasIncidents = true;
                        if (fO.StatusID != (int)SystemIncidentStatus.Closed)
                        {
                            allResolved = false;
                            break;
                        }
                    }
                }
                return hasIncidents && allResolved;
            }
        }

        /// <summary>
        /// Each incident finding in the other collection is copied onto the finding here with the
        /// same ID. Findings missing here are not added, and other finding types are skipped. The
        /// checksum is recalculated once, after the loop.
        /// </summary>
        internal void UpdateFromFindings(AuditFindingsCollection findings)
        {
            foreach (BacchusBusinessBase item in findings)
            {
                if (item is AuditIncidentFinding)
                {
                    AuditIncidentFinding updatedFinding = IFindingByID(item.ID, AuditFindingType.Incident) as AuditIncidentFinding;

                    if (updatedFinding != null)
                    {
                        updatedFinding.BeginUpdate();
                        updatedFinding.CopyValues(item as AuditIncidentFinding);
                        updatedFinding.EndUpdate();
                        NotifyFindingsCountChange(-1);
                    }
                }
            }
            CalculateChecksum();
        }

        /// <summary>
        /// Null when the parent is not an Audit.
        /// </summary>
        private Audit ParentAudit
        {
            get
            {
                return Parent as Audit;
            }
        }

        internal Audit GetParentAudit()
        {
            return ParentAudit;
        }

        /// <summary>
        /// Matches both the question ID and the finding type.
        /// </summary>
        internal bool FindingRaisedFromQuestionExists(int questionID, AuditFindingType type)
        {
            return List.Cast<IFinding>().Any(f => f.RaisedFromQuestionID == questionID && f.AuditFindingType == type);
        }

        internal bool FindingRaisedFromQuestionExists(int questionID)
        {
            return List.Cast<IFinding>().Any(f => f.RaisedFromQuestionID == questionID);
        }

        /// <summary>
        /// A RaisedFromQuestionID of -1 is treated as not raised from any question.
        /// </summary>
        internal bool FindingRaisedFromAnyQuestionExists()
        {
            return List.Cast<IFinding>().Any(f => f.RaisedFromQuestionID != -1);
        }

        /// <summary>
        /// Both membership in questionIds and the caller's filter must hold for the same finding.
        /// </summary>
        internal bool FindingRaisedFromQuestionExists(List<int> questionIds, Func<IFinding, bool> findingFilter)
        {
            return List.Cast<IFinding>().Any(f => questionIds.Contains(f.RaisedFromQuestionID) && findingFilter(f));
        }
        
        /// <summary>
        /// Only Incident-type findings count, and each is cast to AuditIncidentFinding for its
        /// StatusID. Int32.GetHashCode returns the value itself. Example: ID 10 with status 2 adds
        /// 30 + 10 = 40. The sum wraps on overflow in the default unchecked context.
        /// </summary>
        private void CalculateChecksum()
        {
            mChecksum = 0;
            foreach (IFinding finding in List)
            {
                if (finding.AuditFindingType == AuditFindingType.Incident)
                {
                    mChecksum = mChecksum + ((finding.ID * IDWeighting).GetHashCode() +
                        ((finding as AuditIncidentFinding).StatusID * StatusWeighting).GetHashCode());
                }
            }
        }

		/// <summary>
		/// Equals-based linear scan of the live list only; deleted items are checked by
		/// ContainsDeleted.
		/// </summary>
		public bool Contains(IFinding item)
        {
            foreach (IFinding findingFromList in List)
            {
                if (findingFromList.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the Type property, whereas IFindingByID compares AuditFindingType.
        /// </summary>
        public bool Contains(int ID, AuditFindingType type)
        {
            foreach (IFinding findingFromList in List)
            {
                if (findingFromList.Type.Equals(type))
                {
                    if (findingFromList.ID.Equals(ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans deletedList instead of the live list.
        /// </summary>
        public bool ContainsDeleted(IFinding item)
        {
            foreach (IFinding finding in deletedList)
            {
                if (finding.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID, AuditFindingType type)
        {
            foreach (IFinding finding in deletedList)
            {
                if (finding.Type.Equals(type))
                {
                    if (finding.ID.Equals(ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
#endregion

#region Constructor

        /// <summary>
        /// Marked as a child so it belongs to its parent Audit; sorting and finding are enabled.
        /// </summary>
        protected AuditFindingsCollection()
		{
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
		}
#endregion
        /// <summary>
        /// Values that are not BacchusBusinessBase are ignored, and event names other than the
        /// three handled ones fall through to do nothing.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent cevt = evt as ChannelEvent;
            BacchusBusinessBase busObj = cevt.Value as BacchusBusinessBase;
            if (busObj != null)
            {
                switch (cevt.Name)
                {
                    case "Updated":
                        Update(busObj);
                        break;
                    case "Added":
                        AddViaChannel(busObj);
                        break;
                    case "Deleted":
                        Remove(busObj);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a business object to the finding in this list with the same ID and finding type;
        /// busObj must implement IFinding.
        /// </summary>
        protected override BacchusBusinessBase GetListObject(BacchusBusinessBase busObj)
        {
            return IFindingByID((busObj as IFinding).ID, (busObj as IFinding).AuditFindingType) as BacchusBusinessBase;
        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            mChecksum = (coll as AuditFindingsCollection).Checksum;
        }

#region Factory Methods
		
        internal static AuditFindingsCollection NewAuditFindingsCollection()
        {
            return new AuditFindingsCollection();
        }

        /// <summary>
        /// The session GetList call with the parent's ID leads to DataPortal_Fetch. Only
        /// collections returned here are registered to the "AuditIncident" channel; ones made by
        /// NewAuditFindingsCollection are not.
        /// </summary>
        internal static AuditFindingsCollection GetAuditFindingsCollection(Audit parent)
        {
            AuditFindingsCollection coll = Session2.Instance().GetList(new Criteria(parent.ID)) as AuditFindingsCollection;
            coll.RegisterToChannel("AuditIncident");
            return coll;
        }
#endregion
#region Data Access
		
		protected override void DataPortal_Fetch(object criteria)
		{
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
		}

        /// <summary>
        /// Carries only the parent audit ID, which defaults to -1 until the constructor sets it.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mParentID = -1;
            
            public Criteria(int parentID):base(typeof(AuditFindingsCollection))
            {
                mParentID = parentID;
            }
            
        }

        /// <summary>
        /// Appends observations, then incident findings, then occurrence incident findings, in that
        /// order. The outer finally closes the connection and computes the checksum even if a read
        /// throws.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

#region Observations
                    using (SafeDataReader dr = new SafeDataReader(
                        helper.ExecuteReader(cn,
                            "SelectAuditObservationsByAuditIDOnAuditID",
                            parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                this.List.Add(
                                     AuditObservation.GetAuditObservation(dr));
                            }
                        }
                        finally
                        {
                            dr.Close();
                        }
                    }
#endregion
#region Incidents
                    using (SafeDataReader dr = new SafeDataReader(
                        helper.ExecuteReader(cn,
                            "SelectAuditIncidentFindingsByAuditIDOnAuditID",
                            parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                this.List.Add(
                                     AuditIncidentFinding.GetAuditIncidentFinding(dr));
                            }
                        }
                        finally
                        {
                            dr.Close();
                        }
                    }
#endregion
#region Occurrence Incidents
                    using (SafeDataReader dr = new SafeDataReader(
                        helper.ExecuteReader(cn,
                            "SelectAuditOccurrenceIncidentFindingsByAuditIDOnAuditID",
                            parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                this.List.Add(
                                     AuditOccurrenceIncidentFinding.GetAuditOccurrenceIncidentFinding(dr));
                            }
                        }
                        finally
                        {
                            dr.Close();
                        }
                    }
#endregion
                }
                finally
                {
                    cn.Close();
                    CalculateChecksum();
                }
            }
        }
        
        /// <summary>
        /// Adds and removals pass -1; Update passes the changed finding's ID.
        /// </summary>
        private void NotifyFindingsCountChange(int findingID)
        {
            NotifyEvent("FindingsCountInvalid", findingID);
        }
        #endregion

        /// <summary>
        /// Asserts the warning with the current count, and the condition holds only when at least
        /// one incident is overdue.
        /// </summary>
        internal void CheckWarnings(Warnings warnings)
        {
            int overdueIncidents = OverdueIncidents;
            warnings.Assert("OverdueIncidents", String.Format("This Audit has {0} Non-Conformance(s) overdue", overdueIncidents), "Findings", (overdueIncidents > 0));
        }

        /// <summary>
        /// Counts only AuditIncidentFinding items whose StatusID is not 2 and whose TargetDate is
        /// not blank.
        /// </summary>
        private int OverdueIncidents
        {
            get
            {
                int overdue = 0;
                foreach (IFinding f in List)
                {
                    if (f is AuditIncidentFinding)
                    {
                        AuditIncidentFinding i = (AuditIncidentFinding)f;
                        if (i.StatusID != 2 && i.TargetDate.Trim().Length > 0)
                        {
                            // A date-only target is overdue once the target plus one day is on or
                            // before today. A target of yesterday gives today, CompareTo returns
                            // 0, and it counts. A target of today gives tomorrow and does not
                            // count. A target with a time counts once it is earlier than now.
                            SmartDate sd = new SmartDate(i.TargetDate, true);
                            // Now we should compare with DateTime
                            if (sd.Date.TimeOfDay.Ticks == 0)
                            {
                                // Date Only = check end of day (+ 1)
                                if (sd.Date.AddDays(1).CompareTo(DateTime.Today) < 1)
                                    overdue++;
                            }
                            else
                            {
                                // Date + Time = check exact
                                if (sd.Date.TimeOfDay.Ticks > 0 && sd.Date.CompareTo(DateTime.Now) < 0)
                                    overdue++;
                            }
                        }
                    }
                }
                return overdue;
            }
        }
    }
}
