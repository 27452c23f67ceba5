/*
 * A read-only lookup of unavailable reasons that holds ROUnavailableReason items. Each factory
 * method subscribes the list to the "UnavailableReason" channel. Fetches use the
 * SelectUnavailableReasons procedure, with fields and row mapping handed to ROUnavailableReason,
 * and the lookup is flat. NewROFromRootObject turns a quick-added editable reason into its
 * read-only form so the lookup can show it.
 */
using System;

using OblaVo.CSLAUtils.Session;

using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	[Serializable()]
    public class UnavailableReasonLookupList : BacchusLookupCollectionBase
	{

		#region Constructors

		private UnavailableReasonLookupList()
		{ /* require use of factory methods */ }

		#endregion

		#region Indexers

		/// <summary>
		/// The as-cast yields null for an element that is not an ROUnavailableReason.
		/// </summary>
		public ROUnavailableReason this[int index]
		{
			get { return (List[index] as ROUnavailableReason); }
		}

		#endregion

	    #region Factory Methods

		public static UnavailableReasonLookupList NewUnavailableReasonLookupList()
		{
            UnavailableReasonLookupList list = new UnavailableReasonLookupList();
            list.RegisterToChannel("UnavailableReason");
			return list;
		}

        public static UnavailableReasonLookupList GetUnavailableReasonLookupList()
		{
            // The parameterless overload uses DefaultCriteria; the overload that takes a condition
            // uses DynamicCriteria built from it.
            UnavailableReasonLookupList list = Session2.Instance().GetList(new DefaultCriteria(typeof(UnavailableReasonLookupList))) as UnavailableReasonLookupList;
            list.RegisterToChannel("UnavailableReason");
			return list;
		}

        public static UnavailableReasonLookupList GetUnavailableReasonLookupList(Condition searchCondition)
		{
            UnavailableReasonLookupList list = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(UnavailableReasonLookupList))) as UnavailableReasonLookupList;
            list.RegisterToChannel("UnavailableReason");
          	return list;
		}

		#endregion

		#region IManagedLookupCollectionBase Members

		/// <summary>
		/// Always false, so the lookup has no parent levels.
		/// </summary>
		public override bool IsHierarchical
		{
			get { return false; }
		}


		#endregion

		#region ManagedListBase Overrides

		protected override FieldCollection GetSelectFields()
		{
			return ROUnavailableReason.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
            return ROUnavailableReason.GetROUnavailableReason(reader, textBased);
		}


		protected override string FetchContext
		{
            get { return "UnavailableReason"; }
		}

		protected override string FetchSprocName
		{
			get { return "SelectUnavailableReasons"; }
		}
		#endregion

		#region IManagedListContainAsset Overrides

		/// <summary>
		/// Any other object type gives null, meaning there is no read-only counterpart to add.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
		{
            if (quickAddedObject is UnavailableReason)
                return ROUnavailableReason.NewROUnavailableReason(quickAddedObject as UnavailableReason);

			return null;
		}

		#endregion

    }

}
