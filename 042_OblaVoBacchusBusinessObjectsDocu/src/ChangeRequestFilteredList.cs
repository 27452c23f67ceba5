/*
 * Builds a filtered, editable view over a change request collection for one revision ID. It shows
 * new requests, accepted requests matched by implementation revision or status, and rejected
 * requests raised against that revision. The filter tree is set up once in the constructor. The
 * ITypedList members report ChangeRequest's properties, so bound controls get columns for a change
 * request rather than for the list type.
 */
using System.ComponentModel;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public class ChangeRequestFilteredList : FilterableCollectionBase, ITypedList
    {
        #region Constructor

        public ChangeRequestFilteredList(ChangeRequestsCollection changeRequests, int ID)
            : base(changeRequests)
        {
            AllowEdit = true;

            SetupFilters(ID);
        }

        #region Business filters for list

        /// <summary>
        /// A single OR is at the top, and each branch tests the ID passed in. For ID 7, an accepted
        /// request is shown when ImplementedInRevisionID is -1 or 7, or when ImplementedInStatusID
        /// equals DocumentStatus.Draft. A rejected request is shown only when
        /// RaisedAgainstRevisionID is 7.
        /// </summary>
        private void SetupFilters(int ID)
        {
            OrComparer outerFilter = new OrComparer();
            Filters.Add(outerFilter);

            // show all new change requests
            outerFilter.Filters.Add("IsNewStatus", new LongInRangeComparer("StatusID", (long)SystemChangeRequestStatus.New, (long)SystemChangeRequestStatus.New));

            // show all accepted change requests implemented and raised in this revision
            AndComparer acceptedAnd1 = new AndComparer();
            outerFilter.Filters.Add("AcceptedAnd", acceptedAnd1);
            // Each LongInRangeComparer here is given the same lower and upper bound.
            acceptedAnd1.Filters.Add("IsAcceptedStatus", new LongInRangeComparer("StatusID", (long)SystemChangeRequestStatus.Accepted, (long)SystemChangeRequestStatus.Accepted));
            OrComparer implementedOr = new OrComparer();
            acceptedAnd1.Filters.Add(implementedOr);
            implementedOr.Filters.Add("NotImplemented", new LongInRangeComparer("ImplementedInRevisionID", -1, -1));
            implementedOr.Filters.Add("ImplementedInThisRevision", new LongInRangeComparer("ImplementedInRevisionID", ID, ID));
            // This branch compares ImplementedInStatusID, not a revision ID, so it does not depend
            // on the ID argument.
            implementedOr.Filters.Add("ImplementedInDraftRevision", new LongInRangeComparer("ImplementedInStatusID", (int)DocumentStatus.Draft, (int)DocumentStatus.Draft));

            // show all rejected change requests raised in this revision
            AndComparer rejectedAnd = new AndComparer();
            outerFilter.Filters.Add("RejectedAnd", rejectedAnd);
            rejectedAnd.Filters.Add("IsRejectedStatus", new LongInRangeComparer("StatusID", (long)SystemChangeRequestStatus.Rejected, (long)SystemChangeRequestStatus.Rejected));
            rejectedAnd.Filters.Add("RaisedInThisRevision", new LongInRangeComparer("RaisedAgainstRevisionID", ID, ID));
        }

        #endregion

        #endregion

        #region ITypeList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Always returns ChangeRequest's properties, whatever list accessors are passed.
            return TypeDescriptor.GetProperties(typeof(ChangeRequest));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        #endregion
    }
}
