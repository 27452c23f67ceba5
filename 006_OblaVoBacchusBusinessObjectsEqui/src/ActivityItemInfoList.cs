/*
 * Holds a read-only, sortable and searchable list of ActivityItemInfo rows and keeps it in step
 * with equipment item changes. The list is obtained through Session2 with a DynamicCriteria built
 * from a filter condition, either as a whole or page by page, and PopulateROObject turns each
 * reader row into an ActivityItemInfo. ReplaceViewCondition narrows the filter to rows linked to
 * the current user or to their active deputors. Events on the EquipmentItem channel then remove or
 * refresh the rows that belong to a deleted or updated equipment item.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	///Handling of activity items normaly done by login users
	///</summary>
	/// 
	///<created>2006-07-04</created>
	///
	/// <remarks>
	///The items represent both the need to perfom activities and the documentation of what has been done.
	/// </remarks>

	[Serializable]
	public class ActivityItemInfoList : BacchusReadOnlyCollectionBase2
	{
		/// <summary>
		/// Registering to the EquipmentItem channel is what makes OnChannelNotification receive
		/// equipment item events, so every list made here, including those from CreateNewList,
		/// listens for them.
		/// </summary>
		protected ActivityItemInfoList()
		{
			this.AllowSort = true;
			this.AllowFind = true;
            RegisterToChannel("EquipmentItem");
		}

		#region Overridden methods

		/// <summary>
		/// The selected columns are defined by ActivityItemInfo, the same type that reads each row
		/// back in PopulateROObject.
		/// </summary>
		protected override FieldCollection GetSelectFields()
		{
            return ActivityItemInfo.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ActivityItemInfo.GetActivityItemInfo(reader, textBased);
		}

		protected override BacchusReadOnlyCollectionBase2 CreateNewList()
		{
			return new ActivityItemInfoList();
		}

		protected override string FetchContext
		{
			get { return "ActivityItem"; }
		}

		#endregion // Overridden methods

		#region Business Methods

		public ActivityItemInfo this[int index]
		{
			get { return this.List[index] as ActivityItemInfo; }
		}

		#endregion // Business Methods

		#region Retrieve list items

		public static ActivityItemInfoList NewActivityItemInfoList()
		{
			return new ActivityItemInfoList();
		}

        /// <summary>
        /// The criteria pair the filter condition with this list type, and the session returns the
        /// whole result at once.
        /// </summary>
        public static ActivityItemInfoList GetActivityItemInfoList(Condition condition)
        {
            return Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(condition, typeof(ActivityItemInfoList))) as ActivityItemInfoList;
        }

        /// <summary>
        /// Uses the same criteria as GetActivityItemInfoList, but the results go to the listPaged
        /// callback instead of being returned.
        /// </summary>
        public static void PageActivityItemInfoList(Condition condition, ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(condition, typeof(ActivityItemInfoList)), listPaged, state);
        }

		/// <summary>
		/// Fills a list from a reader the caller supplies, with text-based reading off, and sets
		/// mCanView to true directly after the fetch.
		/// </summary>
		public static ActivityItemInfoList GetActivityItemInfoList(SafeDataReader reader)
		{
			ActivityItemInfoList result = NewActivityItemInfoList();
			result.Fetch(reader,false);
			result.mCanView = true;

			return result;
		}

		#endregion // Retrieve list items

		#region Private methods

		/// <summary>
		/// Viewing needs the HandleActivityItem static permission.
		/// </summary>
		protected override bool CanViewList()
		{
			return HasStaticPermission(OblaVo.Bacchus.Security.Common.SecurableCommandID.HandleActivityItem);
		}

        /// <summary>
        /// Both branches walk the list from the end, so RemoveAt does not shift entries not yet
        /// visited, and Locked is cleared only around each removal. A Deleted event drops every row
        /// whose AssetID equals the item's ID. An Updated event is handled only when the item's
        /// activity definitions are loaded: its history is reloaded, rows for that item missing
        /// from ActivityItemHistory are dropped, and the rest copy the item's new values. The base
        /// handler runs afterwards for every event.
        /// </summary>
        protected override void OnChannelNotification(global::Observer.EventBase evt)
        {
            global::Observer.ChannelEvent chEvt = evt as global::Observer.ChannelEvent;
            if (chEvt.Name.Equals("Deleted"))
            {
                EquipmentItem item = evt.Source as EquipmentItem;
                if (item != null)
                {
                    for (int i = Count; i > 0; i--)
                    {
                        ActivityItemInfo actInfo = this.List[i - 1] as ActivityItemInfo;
                        if (actInfo.AssetID == item.ID)
                        {
                            this.Locked = false;
                            this.RemoveAt(i - 1);
                            this.Locked = true;
                        }
                    }
                }
            }

            if (chEvt.Name.Equals("Updated"))
            {
                EquipmentItem item = evt.Source as EquipmentItem;
                if (item != null && item.ActivityDefinitionsLoaded)
                {
                    item.LoadHistory();

                    for (int i = Count; i > 0; i--)
                    {
                        ActivityItemInfo actInfo = this.List[i - 1] as ActivityItemInfo;
                        if (actInfo.AssetID == item.ID)
                        {
                            if (!item.ActivityItemHistory.Contains(actInfo.ID))
                            {
                                this.Locked = false;
                                this.RemoveAt(i - 1);
                                this.Locked = true;
                            }
                            else
                            {
                                actInfo.CopyValuesFromEquipmentItem(item);
                            }
                        }
                    }
                }
            }
            base.OnChannelNotification(evt);
        }

        /// <summary>
        /// The result is the incoming condition AND an OR of equality matches, so a row passes only
        /// if it meets the filter and at least one match. Each role ID found in the dynamic role
        /// list adds one field match per person. Example: deputors [5], userID 7 and roles {39, 37}
        /// give EquipmentItem.OwnerPersonID = 5,
        /// EquipmentItem.ActivityDefinition.ActivityItem.PerformedByPersonID = 5, then the same two
        /// fields = 7.
        /// </summary>
        protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
			Conjunction result = new Conjunction();
            if (fetchCondition != null)
                result.Add(fetchCondition);

            Disjunction dis = new Disjunction();

			int[] activeDeputorIds = SecurityClient.GetInstance().GetActiveDeputorIDs(
				IdentityUtils.GetCurrentUserSessionID(),
				OblaVo.Bacchus.Security.Common.SecurableCommandID.HandleActivityItem,
				IdentityUtils.GetCurrentUserID());

			int[] dynamicRoleIds = SecurityClient.GetInstance().GetDynamicRolesWithPermission(
				IdentityUtils.GetCurrentUserSessionID(),
				OblaVo.Bacchus.Security.Common.SecurableCommandID.HandleActivityItem);

			List<int> dynamicRoles = new List<int>(dynamicRoleIds);

			// add roles that this user is a deputor for
			List<int> deputorIds = new List<int>(activeDeputorIds);
			// The current user is added after the deputors, so their own matches come last in the
			// disjunction.
			deputorIds.Add(userID);

			for (int i = 0; i < deputorIds.Count; i++)
			{
				if (dynamicRoles.Contains(39))
					AddMatch(ref dis, deputorIds[i], "EquipmentItem.OwnerPersonID");

				if (dynamicRoles.Contains(41))
					AddMatch(ref dis, deputorIds[i], "EquipmentItem.CreatedByPersonID");

				if (dynamicRoles.Contains(40))
					AddMatch(ref dis, deputorIds[i], "EquipmentItem.EquipmentItemNote.CreatedByPersonID");

				if (dynamicRoles.Contains(36))
					AddMatch(ref dis, deputorIds[i], "EquipmentItem.ActivityDefinition.ActivityItem.OwnerPersonID");

				if (dynamicRoles.Contains(37))
					AddMatch(ref dis, deputorIds[i], "EquipmentItem.ActivityDefinition.ActivityItem.PerformedByPersonID");

				if (dynamicRoles.Contains(38))
					AddMatch(ref dis, deputorIds[i], "EquipmentItem.ActivityDefinition.OwnerPersonID");
			}

			result.Add(dis);

			return result;
        }

		/// <summary>
		/// Appends one field-equals-user condition to the disjunction passed in.
		/// </summary>
		private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
		{
			SimpleCondition simpleCondition;

			simpleCondition = new SimpleCondition(metadataFieldName, Operator.Equal, userID);
			condition.Add(simpleCondition);
		}

		#endregion // Private methods

	}
}
