/*
 * Editable root list of bank auditor actions, sorted by reference and registered on the
 * "BankAuditorAction" channel. Fetches go through Session2 with an optional search condition. The
 * collection base calls back here for select fields and to turn each row into a BankAuditorAction
 * read by position. Channel notifications named "Added" let actions inserted elsewhere appear in a
 * list that has already been fetched.
 */
using System;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
	public class BankAuditorActionsList : BacchusRootCollectionBase2
	{
		private BankAuditorActionsList() 
		{
			AllowEdit = true;
		}

		#region Properties
		
		public BankAuditorAction this[int index] 
		{
			get { return (List[index] as BankAuditorAction); }
		}

		#endregion

		public void Add(BankAuditorAction type)
		{
			base.Add(type);
		}

		public void Remove(BankAuditorAction type)
		{
			base.Remove(type);
		}

		public bool Contains(BankAuditorAction type)
		{
			return base.Contains(type);
		}

		#region Factory Methods

		public static BankAuditorActionsList NewBankAuditorActionsList()
		{
			BankAuditorActionsList list = new BankAuditorActionsList();
			list.RegisterToChannel("BankAuditorAction");
			return list;
		}

		public static BankAuditorActionsList GetBankAuditorActionsList()
		{
			return GetBankAuditorActionsList(null);
		}

		public static BankAuditorActionsList GetBankAuditorActionsList(Condition searchCondition)
		{
			BankAuditorActionsList list =
				(BankAuditorActionsList)Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(BankAuditorActionsList)));
			list.RegisterToChannel("BankAuditorAction");
			return list;
		}
		
		#endregion

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			// Reference is set to ascending order so the fetch is sorted by it; the loop stops at
			// the first matching field.
			QueryBuilder.FieldCollection collection = BankAuditorAction.GetSelectProperties();
			foreach (QueryBuilder.Field field in collection)
			{
				if (field.Path == "BankAuditorAction.Reference")
				{
					field.Order = QueryBuilder.Order.Ascending;
					break;
				}
			}
			return collection;
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			// Passing false makes the action read columns by position, in the order of
			// GetSelectProperties.
			return BankAuditorAction.GetBankAuditorAction(reader, false);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			// Returns an empty list that is already registered to the channel.
			return BankAuditorActionsList.NewBankAuditorActionsList();
		}

		protected override string GetFetchContext()
		{
			return "BankAuditorAction";
		}

		protected override void OnChannelNotification(EventBase evt)
		{
			// The base handler runs first; only events named Added get the extra handling below.
			base.OnChannelNotification (evt);
			ChannelEvent notification = evt as ChannelEvent;
			if (notification.Name.Equals("Added"))
			{
				// An "Added" event appends its value only when it is not yet in the list.
				// BankAuditorAction raises it on updates too, so Contains is checked first.
				BankAuditorAction action = notification.Value as BankAuditorAction;
				if (!Contains(action))
					Add(action);
			}
		}
	}
}
