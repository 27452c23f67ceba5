/*
 * A flat, read-only lookup of change request statuses, holding ROChangeRequestStatus items in a
 * BacchusLookupCollectionBase. The base class loads it using the procedure name
 * SelectChangeRequestStatuses and the "ChangeRequestStatus" fetch context. Field selection and row
 * mapping are delegated to ROChangeRequestStatus. Unlike the severity lookup, none of the
 * factories register on a channel, and StatusByID gives a linear search by ID.
 */
#region Using Statements

using System;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.Common;

using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Summary description for ChangeRequestStatusLookupList.
    /// </summary>
    [Serializable()]
    public class ChangeRequestStatusLookupList : BacchusLookupCollectionBase
    {
        #region Business Methods
        public ROChangeRequestStatus this[int index]
        {
            get
            {
                // Yields null when the item at that index is not an ROChangeRequestStatus.
                return List[index] as ROChangeRequestStatus;
            }
        }

        public ROChangeRequestStatus StatusByID(int ID)
        {
            // Scans in list order and returns the first match, so with duplicate IDs the earliest
            // wins. It returns null when nothing matches, including on an empty list.
            foreach (ROChangeRequestStatus item in List)
            {
                if (item.ID == ID) 
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region Factory Methods

        private ChangeRequestStatusLookupList()
        { /* require use of factory methods */ }

        public static ChangeRequestStatusLookupList NewChangeRequestStatusLookupList()
        {
            // Returns an empty list that is not registered on any channel.
            return new ChangeRequestStatusLookupList();
        }

        public static ChangeRequestStatusLookupList GetChangeRequestStatusLookupList()
        {
            // The as cast gives null if the session returns a list of another type.
            return Session2.Instance().GetList(new DefaultCriteria(typeof(ChangeRequestStatusLookupList))) as ChangeRequestStatusLookupList;
        }

        public static ChangeRequestStatusLookupList GetChangeRequestStatusLookupList(Condition condition)
        {
            return Session2.Instance().GetList(new DynamicCriteria(condition,typeof(ChangeRequestStatusLookupList))) as ChangeRequestStatusLookupList;
        }
        #endregion

        #region Overrides
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Data Access
        protected override FieldCollection GetSelectFields()
        {
            return ROChangeRequestStatus.GetSelectProperties();
        }
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to the item factory.
            return ROChangeRequestStatus.GetROChangeRequestStatus(reader, textBased);
        }
        protected override string FetchContext
        {
            get
            {
                return "ChangeRequestStatus";
            }
        }
        protected override string FetchSprocName
        {
            get
            {
                return "SelectChangeRequestStatuses";
            }
        }
        #endregion

   }
}
