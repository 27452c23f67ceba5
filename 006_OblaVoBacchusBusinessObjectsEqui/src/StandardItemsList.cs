/*
 * An editable list of StandardItem objects. Its factory methods fetch through the session and
 * subscribe each list to the "StandardItem" channel. The ManagedListBase overrides hand field
 * selection and row mapping to StandardItem, and child fetches filter on the parent ID path, with
 * -1 meaning no parent.
 */
using System;
using System.Collections;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;


using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	[Serializable()]
	public class StandardItemsList : ManagedListBase
	{
		#region Constructors

		/// <summary>
		/// Being private, the constructor forces creation through the factories, which always
		/// register the list to the channel.
		/// </summary>
		private StandardItemsList()
		{ /* require use of factory methods */ }

		#endregion

		#region Indexers

		/// <summary>
		/// The as-cast returns null when the element at index is not a StandardItem.
		/// </summary>
		public StandardItem this[int index]
		{
			get { return List[index] as StandardItem; }
		}

		#endregion

	    /// <summary>
	    /// The cast to BacchusBusinessBase selects the base overload; without it this method would
	    /// call itself.
	    /// </summary>
	    public void Add(StandardItem item)
	    {
	        Add((BacchusBusinessBase) item);
	    }

	    public void Remove(StandardItem item)
	    {
	        Remove((BacchusBusinessBase) item);
	    }

	    public bool Contains(StandardItem item)
	    {
	        return Contains((BacchusBusinessBase) item);
	    }

	    #region Factory Methods

		public static StandardItemsList NewStandardItemsList()
		{
			StandardItemsList list = new StandardItemsList();
			list.RegisterToChannel("StandardItem");
		    return list;
		}

		public static StandardItemsList GetStandardItemsList()
		{
			return GetStandardItemsList(null);
		}

		public static StandardItemsList GetStandardItemsList(Filters.Conditions.Condition searchCondition)
		{
			StandardItemsList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(StandardItemsList))) as StandardItemsList;
			list.RegisterToChannel("StandardItem");
			return list;
		}


		#endregion

		#region IManagedListOnDemand Members

		public override ManagedListItemBase AddNew()
		{
			return StandardItem.NewStandardItem();
		}

		#endregion

		#region ManagedListBase Overrides

		protected override FieldCollection GetSelectFields()
		{
			return StandardItem.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return StandardItem.GetStandardItem(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewStandardItemsList();
		}

		protected override string GetFetchContext()
		{
			return "StandardItem";
		}

		protected override IList DoFetchChildren(IReferenceItem parentItem)
		{
			return GetStandardItemsList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// -1 stands for no parent, so this matches rows whose parent path is null. For
			// example, DoFetchChildren(-1) returns top-level items, while DoFetchChildren(7)
			// returns items whose parent path equals 7.
			if (parentID == -1)
				return GetStandardItemsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));

			return GetStandardItemsList(new SimpleCondition(GetParentIDPath(), "=", parentID));
		}

		#endregion
		
	}

}
