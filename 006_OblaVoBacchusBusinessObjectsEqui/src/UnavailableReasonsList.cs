/*
 * An editable list of UnavailableReason records, laid out like the standard item list. Its factory
 * methods fetch through the session and subscribe the list to the "UnavailableReason" channel.
 * Field selection and row mapping are handed to UnavailableReason. Unlike the standard item list,
 * both child fetches ignore the parent and return the unfiltered list.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	[Serializable()]
    public class UnavailableReasonsList : ManagedListBase
	{
		#region Constructors

        private UnavailableReasonsList()
		{ /* require use of factory methods */ }

		#endregion

		#region Indexers

        public UnavailableReason this[int index]
		{
			get { return List[index] as UnavailableReason; }
		}

		#endregion

	    /// <summary>
	    /// These typed wrappers cast to BacchusBusinessBase so the base overloads run instead of
	    /// recursing into themselves.
	    /// </summary>
	    public void Add(UnavailableReason reason)
	    {
	        Add((BacchusBusinessBase) reason);
	    }

	    public void Remove(UnavailableReason reason)
	    {
	        Remove((BacchusBusinessBase) reason);
	    }

	    public bool Contains(UnavailableReason reason)
	    {
	        return Contains((BacchusBusinessBase) reason);
	    }

	    #region Factory Methods

		public static UnavailableReasonsList NewUnavailableReasonsList()
		{
			UnavailableReasonsList list = new UnavailableReasonsList();
			list.RegisterToChannel("UnavailableReason");
		    return list;
		}

		public static UnavailableReasonsList GetUnavailableReasonsList()
		{
			// A null condition gives the DefaultCriteria no search filter.
			return GetUnavailableReasonsList(null);
		}

        public static UnavailableReasonsList GetUnavailableReasonsList(Filters.Conditions.Condition searchCondition)
		{
            UnavailableReasonsList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(UnavailableReasonsList))) as UnavailableReasonsList;
			list.RegisterToChannel("UnavailableReason");
			return list;
		}


		#endregion

		#region IManagedListOnDemand Members

		/// <summary>
		/// Returns a new reason with a session-issued ID, built by the item's own factory.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return UnavailableReason.NewUnavailableReason();
		}

		#endregion

		#region ManagedListBase Overrides

		protected override FieldCollection GetSelectFields()
		{
			return UnavailableReason.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return UnavailableReason.GetUnavailableReason(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewUnavailableReasonsList();
		}

		protected override string GetFetchContext()
		{
			return "UnavailableReason";
		}

        /// <summary>
        /// The parent item is not used; this performs the same fetch as
        /// GetUnavailableReasonsList().
        /// </summary>
        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetUnavailableReasonsList();
        }

        /// <summary>
        /// parentID is ignored, including -1, so every call returns the same unfiltered list.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
		{
            return GetUnavailableReasonsList();
		}

		#endregion

		
	}

}
