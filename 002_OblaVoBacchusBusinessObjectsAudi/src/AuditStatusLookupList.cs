/*
 * Holds the read-only list of audit statuses as ROAuditStatus items, lookups by position or by ID.
 * The static getters ask the session for the list, with either default criteria or a filter
 * condition. The base class then fetches through the "SelectAuditStatuses" procedure, reading the
 * fields given by GetSelectFields and turning each row into an item with PopulateROObject.
 */
using System;

using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for AuditStatusLookupList.
	/// </summary>
	[Serializable()]
    public class AuditStatusLookupList : BacchusLookupCollectionBase
	{
		#region Constructors

		/// <summary>
		/// The constructor is private, so lists come only from the static New and Get methods.
		/// </summary>
		private AuditStatusLookupList()
		{ /* prevent direct creation */ }

		#endregion

		#region Properties

		public ROAuditStatus this[int index]
		{
			get
			{
				// The "as" cast yields null for any item that is not an ROAuditStatus.
				return List[index] as ROAuditStatus;
			}
		}

		/// <summary>
		/// Scans the whole list in order and returns the first status whose ID matches, or null
		/// when none does.
		/// </summary>
		public ROAuditStatus ROAuditStatusByID(int ID)
		{
			foreach(ROAuditStatus status in List)
			{
				if (status.ID == ID)
					return status;
			}

			return null;
		}

		#endregion

		#region Get & New
		public static AuditStatusLookupList NewAuditStatusLookupList()
		{
			return new AuditStatusLookupList();
		}

		public static AuditStatusLookupList GetAuditStatusLookupList()
		{
			// The "as" cast returns null if the session hands back some other type.
			return CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(typeof(AuditStatusLookupList))) as AuditStatusLookupList;
		}

        public static AuditStatusLookupList GetAuditStatusLookupList(Condition condition)
        {
            return CSLAUtils.Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(AuditStatusLookupList))) as AuditStatusLookupList;
        }

		#endregion
        #region Abstract Members in Base Class

        public override bool IsHierarchical
        {
            get { return false; }
        }

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROAuditStatus.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
        {
            return ROAuditStatus.GetROAuditStatus(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "AuditStatus"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectAuditStatuses"; }
        }
        #endregion
        #region NewROFromRootObject

        /// <summary>
        /// Any attempt to build a lookup item from an updated root object throws.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            throw new NotSupportedException("Method is not implemented in this class");
        }

        #endregion
    }
}
