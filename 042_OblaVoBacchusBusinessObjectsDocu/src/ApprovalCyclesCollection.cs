/*
 * Keeps a document's approval cycles in list order and treats the last entry as the current cycle.
 * Adding or removing a cycle raises a HasApproversInvalid notification through Notify, and events
 * from child objects are relayed upward the same way, with EndUpdate renamed to ApprovalsInvalid.
 * Fetch runs a stored procedure keyed on the parent ID and then loads child collections for the
 * last cycle only. CanRespond, AddNewApprovalCycleBasedOnLast and CheckWarnings all work from that
 * last cycle.
 */
using System;
using System.Data;
using CSLA;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Observer;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class ApprovalCyclesCollection : BacchusBusinessCollectionBase
    {
        #region Constructor

        #region Public Methods

        #region List

        public ApprovalCycle this[int index]
        {
            get
            {
                return (ApprovalCycle)List[index];
            }
        }


        /// <summary>
        /// Only a real addition raises HasApproversInvalid; a cycle already present by Equals is
        /// skipped with no event.
        /// </summary>
        public void Add(ApprovalCycle item)
        {
            if (!Contains(item))
            {
                List.Add(item);
                Notify("HasApproversInvalid");
            }
        }

        public ApprovalCycle AddNewApprovalCycle()
        {
            ApprovalCycle apprCycle = ApprovalCycle.NewApprovalCycle();

            Add(apprCycle);
            return apprCycle;
        }

        /// <summary>
        /// Seeds the new cycle from the current last one before appending it, so the new cycle
        /// becomes the last; on an empty list GetLastCycle yields null and that null is what gets
        /// passed.
        /// </summary>
        public ApprovalCycle AddNewApprovalCycleBasedOnLast()
        {
            ApprovalCycle apprCycle = ApprovalCycle.NewApprovalCycle(GetLastCycle());

            Add(apprCycle);
            return apprCycle;
        }

        public ApprovalCycle AddNewApprovalCycle(ApprovalTemplate template)
        {
            ApprovalCycle apprCycle = ApprovalCycle.NewApprovalCycle(template);

            Add(apprCycle);
            return apprCycle;
        }

        /// <summary>
        /// The notification fires only when the cycle was in the list and is removed.
        /// </summary>
        public void Remove(ApprovalCycle item)
        {
            if (this.Contains(item))
            {
                List.Remove(item);
                Notify("HasApproversInvalid");
            }
        }

        /// <summary>
        /// Removes the first cycle with a matching ID and returns at once, so enumeration does not
        /// continue over the changed list.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (ApprovalCycle existing in List)
            {
                if (existing.ID.Equals(ID))
                {
                    Remove(existing);
                    return;
                }
            }

        }

        #endregion

        /// <summary>
        /// The current cycle is simply the last by position; with three cycles it returns index 2,
        /// and with none it returns null.
        /// </summary>
        public ApprovalCycle GetLastCycle()
        {
            if (List.Count > 0)
                return this[List.Count - 1];
            return null;
        }

        /// <summary>
        /// Only the last cycle is asked whether the current user may respond; with no cycles the
        /// answer is false.
        /// </summary>
        internal bool CanRespond()
        {
            int currentUserID = IdentityUtils.GetCurrentUserID();
            ApprovalCycle approvalCycle = GetLastCycle();
            return (approvalCycle != null) && approvalCycle.CanRespond(currentUserID);
        }

        /// <summary>
        /// Returns null when there is no parent or when the parent is not a Document.
        /// </summary>
        internal Document GetParentDocument()
        {
            if (Parent != null)
                return Parent as Document;

            return null;
        }

        #region Contains
        
        public bool Contains(ApprovalCycle item)
        {
            foreach (ApprovalCycle existing in List)
            {
                if (existing.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (ApprovalCycle existing in List)
            {
                if (existing.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Contains Deleted

        public bool ContainsDeleted(ApprovalCycle item)
        {
            foreach (ApprovalCycle existing in deletedList)
            {
                if (existing.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (ApprovalCycle existing in deletedList)
            {
                if (existing.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #endregion

        #region Private Constructor(s)

        private ApprovalCyclesCollection()
        { /* require use of factory methods */
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();

        }

        /// <summary>
        /// Relays a child's event name upward through Notify, so child EndUpdate events also reach
        /// listeners as ApprovalsInvalid.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simple = evt as SimpleEvent;
            Notify(simple.Name);
        }

        /// <summary>
        /// Maps EndUpdate to ApprovalsInvalid; every other name is passed on unchanged.
        /// </summary>
        private void Notify(string eventName)
        {
            if (eventName == "EndUpdate")
            {
                eventName = "ApprovalsInvalid";
            }
            NotifyEvent(eventName, true);

        }

        #endregion

        #endregion

        #region Factory Methods

        internal static ApprovalCyclesCollection NewApprovalCyclesCollection()
        {
            return new ApprovalCyclesCollection();
        }

        /// <summary>
        /// Loads through the session with a Criteria holding the document's ID; the as cast yields
        /// null if another type comes back.
        /// </summary>
        internal static ApprovalCyclesCollection GetApprovalCyclesCollection(Document parent)
        {
            return Session2.Instance()
                .GetList(new Criteria(parent.ID)) as ApprovalCyclesCollection;
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            #region Constructor

            public Criteria(int parentID) :
                base(typeof(ApprovalCyclesCollection))
            {
                mParentID = parentID;
            }

            #endregion

            #region Member Vars

            public int mParentID;
            #endregion
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Child collections are loaded only after every row is read, because the last cycle is
        /// known only then; earlier cycles are left without their child collections.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks
                        .Data.AdoHelper.CreateHelper(Provider);

                    using (CSLA.Data.SafeDataReader dr =
                        new CSLA.Data.SafeDataReader(helper.ExecuteReader(
                            cn,
                            "SelectApprovalCyclesByRevisionIDOnRevisionID",
                            parentID
                            )))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                List.Add(ApprovalCycle.GetApprovalCycle(dr));

                            }
                            ApprovalCycle cycle = GetLastCycle();
                            if (cycle != null)
                                cycle.LoadChildCollections();

                        }
                        finally
                        {
                            dr.Close();
                        }

                    }
                }
                finally
                {
                    cn.Close();
                }


            }
        }

        /// <summary>
        /// Does nothing when there are no cycles. The outstanding-approvals warning is raised when
        /// the count is above zero. The archived message reads "1 approver is archived." for 1 and
        /// "3 approvers are archived." for 3, and stays null for 0. Its condition comes from
        /// HasOutstandingArchivedApproversResponses, not from the count.
        /// </summary>
        public void CheckWarnings(Warnings warnings)
        {
            ApprovalCycle apprCycle = GetLastCycle();
            if (apprCycle != null)
            {
                int outstanding = apprCycle.OutstandingApprovalsCount;
                warnings.Assert("OutstandingApprovals", string.Format("{0} Outstanding Approval(s)", outstanding), "Approvals", outstanding > 0);

                int count = apprCycle.OutstandingArchivedApproversResponsesCount;
                string message = null;
                if (count == 1)
                {
                    message = string.Format("{0} approver is archived.", count);
                }
                else if (count > 1)
                {
                    message = string.Format("{0} approvers are archived.", count);
                }
                warnings.Assert("DocumentApproversArchived", message, "Approvals", apprCycle.HasOutstandingArchivedApproversResponses);
            }
        }

        #endregion
    }
}
