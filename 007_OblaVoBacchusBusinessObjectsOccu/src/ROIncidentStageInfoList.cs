/*
 * Holds read-only incident stage rows, found by an optional search condition and fetched whole or
 * paged through the session, and keeps them in step with incident changes. Each row is built from
 * the fields ROIncidentStageInfo.GetSelectProperties lists, which ROIncidentStageInfo.Fetch reads
 * back by position. The constructor subscribes the list, and OnChannelNotification drops any stage
 * that its incident's Stages collection no longer holds.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	[Register("___ALL_EVENTS___")]
	[Subscribe(OccurrenceIncident.ClassName)]
	[List(OccurrenceIncidentStage.ClassName, typeof(OccurrenceIncidentStage), ModuleKey.Auditrix, false)]
	public class ROIncidentStageInfoList : BacchusReadOnlyListBase<ROIncidentStageInfoList,ROIncidentStageInfo>
	{
		#region Constructors
		protected ROIncidentStageInfoList()// prevent direct creation
		{
			RegisterAndSubscribe();
		}
		#endregion

		#region Factory Methods

		public static ROIncidentStageInfoList NewROIncidentStageInfoList()
		{
			return new ROIncidentStageInfoList();
		}

		public static ROIncidentStageInfoList GetROIncidentStageInfoList()
		{
			return GetROIncidentStageInfoList(null);
		}

		public static ROIncidentStageInfoList GetROIncidentStageInfoList(Condition searchCondition)
		{
			return (ROIncidentStageInfoList)Session.Instance().GetList(new DynamicCriteria(searchCondition, typeof(ROIncidentStageInfoList)));
		}

		public static void PageROIncidentStageInfoList(Condition condition, ListPagedCallback listPaged, object state)
		{
			Session.Instance().PageList(new DynamicCriteria(condition, typeof(ROIncidentStageInfoList)), listPaged, state);
		}
		#endregion


		#region Factory Methods call-backs

		protected override FieldCollection GetSelectFields()
		{
			// ROIncidentStageInfo.Fetch reads columns 0 to 12 by position, so the order of this
			// field list must match it.
			return ROIncidentStageInfo.GetSelectProperties();
		}

		protected override ROIncidentStageInfo PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// textBased is not passed on, and GetROIncidentStageInfo always fetches with it set to
			// false.
			return ROIncidentStageInfo.GetROIncidentStageInfo(reader);
		}

		protected override ROIncidentStageInfoList CreateNewList()
		{
			return NewROIncidentStageInfoList();
		}
		#endregion

		#region Fetch Context properties

		protected override string FetchContext
		{
			get { return OccurrenceIncidentStage.ClassName; }
		}
		#endregion

		#region Permissions
		protected override bool CanViewList()
		{
			return HasStaticPermission(SecurableCommandID.ViewOccurrenceIncidentStage);
		}
		#endregion

		#region Event Notification

		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			string eventName = e.Name;
			if (eventName.Equals(ChannelEventTypes.Updated))
			{
				var iIncident = e.Value as OccurrenceIncident;
				if (iIncident != null)
				{
					// Walking from the end keeps RemoveAt from shifting rows that have not been
					// visited yet. For example, take rows A and B of incident 5 and row C of
					// incident 7, where the updated incident 5 holds only A: C is skipped, B is
					// removed and A stays.
					for (int index = Count; index > 0; index--)
					{
						var iStage = this[index-1];
						if (iStage.IncidentID != iIncident.ID) continue;
						// An incident with no Stages collection removes nothing.
						if (iIncident.Stages == null) continue;
					    var iSr = iIncident.Stages.ItemByID(iStage.ID);
						if (iSr != null || iIncident.ID != iStage.IncidentID) continue;
					    // The list is read-only, so it is opened just for this single removal and
					    // closed again.
					    IsReadOnly = false;
					    RemoveAt(index - 1);
					    IsReadOnly = true;
					}
				}
			}

			// The same removal rule as for updates applies here: a stage is removed only when its
			// incident's Stages collection exists and lacks it.
			if (eventName.Equals(ChannelEventTypes.Deleted))
			{
				var iIncident = e.Value as OccurrenceIncident;
				if (iIncident != null)
				{
					for (int index = Count; index > 0; index--)
					{
						var iStage = this[index-1];
						if (iStage.IncidentID != iIncident.ID) continue;
						if (iIncident.Stages == null) continue;
					    var iSr = iIncident.Stages.ItemByID(iStage.ID);
						if (iSr != null) continue;
					    if (iIncident.ID != iStage.IncidentID) continue;
					    IsReadOnly = false;
					    RemoveAt(index - 1);
					    IsReadOnly = true;
					}
				}
			}
			
			base.OnChannelNotification(sender, channelName, e);
		}
		#endregion
	}
}
