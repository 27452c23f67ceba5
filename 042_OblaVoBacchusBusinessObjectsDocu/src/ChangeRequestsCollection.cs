/*
 * The change requests of one document, held as a child collection of that document. The list is
 * filled row by row from SelectChangeRequestsByDocumentIDOnDocumentID for the parent's DocumentID.
 * It offers duplicate-free adds, lookups by item or ID in both the live and deleted lists, and
 * counts of new, overdue and revision-filtered requests. The overdue count feeds CheckWarnings.
 * Update first records which deleted requests carry attachments before the base update runs.
 * HandleDeleteInvididualChangeRequest can act only on that record: each recorded request that is
 * not back in the list removes its large attachment files, and the record is then cleared.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Collections;
using CSLA;
using CSLA.Data;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.Common;

using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;       

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Summary description for ChangeRequestsCollection.
	/// </summary>
	[Serializable()]

	public class ChangeRequestsCollection : BacchusBusinessCollectionBase
	{
        
        #region Business Properties
        /// <summary>
        /// Null until the first Update, refilled by every Update, and emptied by
        /// HandleDeleteInvididualChangeRequest.
        /// </summary>
        private List<ChangeRequest> _deletedChangeRequest;
        public ChangeRequest this[int index]
        {
            get
            {
                return List[index] as ChangeRequest;
            }
        }
        public void Add(ChangeRequest item)
        {
            // Skips duplicates by Equals, so adding the same request twice leaves one entry.
            if (Contains(item) == false)
            {
                List.Add(item);
            }
        }

        public ChangeRequest AddNewChangeRequest()
        {
            ChangeRequest changeRequest = ChangeRequest.NewChangeRequestWithNumber();
            // When the parent is a Document, the new request is marked as raised against that
            // document's ID and revision reference. Otherwise those fields keep the factory's
            // values.
            Document document = Parent as Document;
            if (document != null)
            {
                changeRequest.RaisedAgainstRevisionID = document.ID;
                changeRequest.RaisedAgainstRevisionReference = document.RevisionReference;
            }
            Add(changeRequest);
            return changeRequest;
        }

        public void Remove(ChangeRequest item)
        {
            // Removing an item that is not present does nothing.
            if (Contains(item))
            {
                List.Remove(item);
            }
        }
        public void Remove(int ID)
        {
            // Only the first request with that ID is removed. The immediate return also stops the
            // foreach from continuing over a List that has just changed.
            foreach (ChangeRequest item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }

            }
        }

        private int OpenOverdueCount
        {
            get
            {
                // Counts requests that have a non-blank target date, status New or InProgress, and
                // no implementing revision (-1).
                int count = 0;
                foreach (ChangeRequest item in List)
                {
                    if (item.TargetDate.Trim().Length > 0)
                    {
                        if (item.StatusID == (int)SystemChangeRequestStatus.New || item.StatusID == (int)SystemChangeRequestStatus.InProgress)
                        {
                            if (item.ImplementedInRevisionID == -1)
                            {
                                // A target with a time of day is overdue once the current moment
                                // passes it; a target of 10:00 today counts from 10:00:00 plus a
                                // tick.
                                if (item.TargetDateTime.TimeOfDay.Ticks > 0)
                                {
                                    if (DateTime.Now.CompareTo(item.TargetDateTime) > 0)
                                    {
                                        count++;
                                        // Skips the date-only check below, which cannot also match
                                        // because that check needs zero time ticks.
                                        continue;
                                    }
                                }
                                if (item.TargetDateTime.TimeOfDay.Ticks == 0)
                                {
                                    // A date-only target counts from the following day: for a
                                    // target on the 5th, Today is compared with the 6th, so the
                                    // 6th and later count.
                                    if (DateTime.Today.CompareTo(item.TargetDateTime.AddDays(1)) > -1)
                                    {
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }
                return count;
            }
        }
        public int NewCount
        {
            get
            {
                int count = 0;
                foreach (ChangeRequest item in List)
                {
                    if (item.StatusID == (int)SystemChangeRequestStatus.New)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// The requests ChangeRequestFilteredList shows for the parent revision: New requests always
        /// count; InProgress counts only while unimplemented, implemented in this revision, or
        /// implemented in a Draft revision; Closed counts only when raised against this revision.
        /// </summary>
        internal int FilteredCount
        {
            get
            {
                // Without a parent, revisionID is -1. Closed requests then count only if raised
                // against -1. With parent 7, an InProgress request implemented in revision 8
                // counts only if its implementing status is Draft.
                int revisionID = Parent != null ? Parent.ID : -1;
                int count = 0;
                foreach (ChangeRequest item in List)
                {
                    // Statuses other than New, InProgress and Closed never count.
                    switch (item.StatusID)
                    {
                        case (int)SystemChangeRequestStatus.New:
                            count++;
                            break;
                        case (int)SystemChangeRequestStatus.InProgress:
                            if (item.ImplementedInRevisionID == -1 || item.ImplementedInRevisionID == revisionID || item.ImplementedInStatusID == (int)DocumentStatus.Draft)
                            {
                                count++;
                            }
                            break;
                        case (int)SystemChangeRequestStatus.Closed:
                            if (item.RaisedAgainstRevisionID == revisionID)
                            {
                                count++;
                            }
                            break;

                    }

                }
                return count;
            }
        }

        public void HandleDeleteInvididualChangeRequest()
        {
            if (_deletedChangeRequest == null)
                return;
            foreach (ChangeRequest childChangeRequest in _deletedChangeRequest)
            {
                // Only requests missing from the live list lose their physical attachment files,
                // so a request deleted and then re-added keeps them.
                if (!List.Contains(childChangeRequest))
                    childChangeRequest.ChangeRequestAttachment.HandleDeleteLargeAttachmentPhysicalFile();

            }
            // Clearing means a second call finds nothing and does not remove the same files again.
            _deletedChangeRequest.Clear();
        }

        public bool Contains(ChangeRequest item)
        {
            // Matches by Equals, whereas Contains(int) matches by ID.
            foreach (ChangeRequest sNode in List)
            {
                if (sNode.Equals(item))
                    return true;
            }
            return false;
        }
        public bool Contains(int ID)
        {
            foreach (ChangeRequest item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        public bool ContainsDeleted(ChangeRequest item)
        {
            // Same checks as Contains, run over the base class's deletedList instead of List.
            foreach (ChangeRequest sNode in deletedList)
            {
                if (sNode.Equals(item))
                    return true;
            }
            return false;
        }
        public bool ContainsDeleted(int ID)
        {
            foreach (ChangeRequest item in deletedList)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        private ChangeRequestsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            /* this collection is a child */
            this.MarkAsChild();
        }
        #endregion

        #region Non Public Methods (Auto generated or Helper Methods)

        internal int GetDocumentOwnerID()
        {
            // Precondition: Parent must be a Document. Otherwise the as cast gives null and
            // reading OwnerPersonID throws NullReferenceException.
            return (Parent as Document).OwnerPersonID;
        }

        internal void UpdateAssociatedChangeRequests(int revisionID)
        {
            // Matches are gathered first and removed in a second pass, since removing from List
            // during its own foreach would break the enumeration.
            System.Collections.ArrayList itemsToRemove = new System.Collections.ArrayList();
            foreach (ChangeRequest item in List)
            {
                // A request goes if the revision raised it or implemented it; revisionID 12
                // removes both a request raised against 12 and one implemented in 12.
                if (item.RaisedAgainstRevisionID == revisionID || item.ImplementedInRevisionID == revisionID)
                    itemsToRemove.Add(item);
            }
            foreach (ChangeRequest item in itemsToRemove)
            {
                Remove(item);
            }
        }
        internal bool UpdateDocumentChangeRequests(ChangeRequestsCollection changeRequests)
        {
            return this.CopyTo(changeRequests);
        }
        internal Document GetParentDocument()
        {
            if (this.Parent != null)
                return this.Parent as Document;
            return null;
        }
        internal static ChangeRequestsCollection NewChangeRequestsCollection()
        {
            return new ChangeRequestsCollection();
        }

        internal static ChangeRequestsCollection GetChangeRequestsCollection(Document parent)
        {
            // The criteria carries the parent's DocumentID, which DataPortal_Fetch hands to
            // Fetch(int).
            return Session2.Instance().GetList(new Criteria(parent.DocumentID)) as ChangeRequestsCollection;
        }

        #endregion

        #region Database Methods

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The only constructor always overwrites the -1 default.
            /// </summary>
            public int mParentID = -1;
            public Criteria(int parentID)
                : base(typeof(ChangeRequestsCollection))
            {
                mParentID = parentID;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            ChangeRequestsCollection.Criteria _criteria = criteria as ChangeRequestsCollection.Criteria;
            Fetch(_criteria.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.DocumentID);
        }

        private void Fetch(int parentID)
        {
            // The connection and reader are opened, read to the end and closed within this method.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader r = new SafeDataReader(helper.ExecuteReader(connection, "SelectChangeRequestsByDocumentIDOnDocumentID", parentID)))
                    {
                        try
                        {
                            while (r.Read())
                            {
                                // Rows go straight into List, bypassing the duplicate check in
                                // Add.
                                List.Add(ChangeRequest.GetChangeRequest(r));
                            }
                        }
                        finally
                        {
                            r.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        public override void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs)
        {
            // A new record is started on every Update, so entries an earlier Update noted but
            // nobody handled are dropped.
            _deletedChangeRequest = new List<ChangeRequest>();
            foreach (ChangeRequest crItem in deletedList)
            {
                // Only deleted requests with at least one attachment item are recorded, and the
                // recording happens before base.Update runs.
                if (crItem.ChangeRequestAttachment.AttachmentItems.Count > 0)
                    _deletedChangeRequest.Add(crItem);
            }
            base.Update(parent, updateArgs);
        }
        #endregion

        public void CheckWarnings(Warnings warnings)
        {
            int openOverdue = OpenOverdueCount;
            // Three overdue requests give "3 Change Request(s) are Overdue". The final argument
            // passed is whether the count is above zero.
            warnings.Assert("OverdueChangeRequests", string.Format("{0} Change Request(s) are Overdue", openOverdue), "ChangeRequests", openOverdue > 0);
        }
	}
}
