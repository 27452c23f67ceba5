/*
 * Keeps a sortable, searchable read-only list of IncidentStageInfo items, obtained through
 * Session2 with dynamic criteria. Each row is fetched with the columns from
 * IncidentStageInfo.GetSelectProperties and turned into an item by PopulateROObject. The list
 * listens on the "Incident" channel. It drops stages whose incident was deleted, and stages that
 * are missing from an updated incident's loaded stage collection. Viewing requires the stage inbox
 * view static permission.
 */
#region Using Declarations.
using System;
using CSLA;
using CSLA.Data;
using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

using OblaVo.CSLAUtils.TypeFactory;
using Observer;
#endregion
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable]
	public class IncidentStageInfoList : OblaVo.Bacchus.BusinessObjects.Common.BacchusReadOnlyCollectionBase2
	{
		#region Business Methods


		#region Implementation of 'Update Other Collections'

		#endregion
		private IncidentStageInfoList() 
		{ 
			AllowSort = true;
			AllowFind = true;
			RegisterToChannel("Incident");
		}

		#region Event Handling
		/// <summary>
		/// Both loops walk from the end so that RemoveAt never shifts an item not yet visited. With
		/// Count 3, removing index 1 leaves index 0 in place for the next step. Locked is lifted
		/// only around each removal because the list stays locked otherwise.
		/// </summary>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent channelEvent=evt as ChannelEvent;
			if (channelEvent.Name.Equals("Deleted"))
			{
				Incident parentIncident=evt.Source as Incident;
				if (parentIncident!=null)
				{
					for (int i=Count;i>0;i--)
					{
						IncidentStageInfo temp=this.List[i-1] as IncidentStageInfo;
						if (temp.IncidentID == parentIncident.ID)
						{
							this.Locked = false;
							RemoveAt(i-1);
							this.Locked = true;
						}
					
					}
				}
			}
			if (channelEvent.Name.Equals("Updated"))
			{
				Incident parentIncident=evt.Source as Incident;
				if (parentIncident!=null)
				{
					if (parentIncident.IncidentStagesCollectionLoaded)
					{

						// Stages that are still present are kept here; their field refresh happens
						// in IncidentStageInfo's own handler.
						for (int i=Count;i>0;i--)
						{
							IncidentStageInfo temp = this[i-1];
							if (temp.IncidentID == parentIncident.ID)
							{
								if (!parentIncident.IncidentStagesCollection.Contains(temp.ID))
								{
									this.Locked = false;
									RemoveAt(i-1);
									this.Locked = true;
								}
								
							}
					
						}
					}
				}
			}
			base.OnChannelNotification (evt);
		}
		#endregion

		public IncidentStageInfo this[int index] 
		{
			get 
			{
				return this.List[index] as IncidentStageInfo;
			}
		}
		#endregion

		#region Factory Methods

		public static IncidentStageInfoList NewIncidentStageInfoList()
		{
			return new IncidentStageInfoList();
		}

		public static IncidentStageInfoList GetIncidentStageInfoList()
		{
			return Session2.Instance().GetList(new DynamicCriteria(null,typeof(IncidentStageInfoList))) as IncidentStageInfoList;
		}

		/// <summary>
		/// The condition filters which stages the session fetches for this list type.
		/// </summary>
		public static IncidentStageInfoList GetIncidentStageInfoList(Filters.Conditions.Condition condition)
		{
			return Session2.Instance().GetList(new DynamicCriteria(condition,typeof(IncidentStageInfoList))) as IncidentStageInfoList;
		}

		/// <summary>
		/// Results are handed to listPage with the given state instead of being returned.
		/// </summary>
		public static void PageIncidentStageInfoList(Filters.Conditions.Condition condition, ListPagedCallback listPage, object state)
		{
			Session2.Instance().PageList(new DynamicCriteria(condition,typeof(IncidentStageInfoList)), listPage, state);
		}
		#endregion

		#region Overriden Methods

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return IncidentStageInfo.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return IncidentStageInfo.GetIncidentStageInfo(reader);
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			throw new NotImplementedException ();
		}

		#endregion

		#region IListBuilder members

		protected override string FetchContext
		{
			get
			{
				return "IncidentStage";
			}
		}

		/// <summary>
		/// The base class uses this to get an empty list of the right type to fill.
		/// </summary>
		protected override BacchusReadOnlyCollectionBase2 CreateNewList()
		{
			return IncidentStageInfoList.NewIncidentStageInfoList();
		}

		#endregion

		#region IStoredProcedureProvider Members

		protected override string FetchSprocName
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		#endregion


		#region IStaticPermissionChecker Members
		protected override bool CanViewList()
		{
			return HasStaticPermission(SecurableCommandID.Incident_STAGE_InBox_View);
		}
		#endregion
	}
}
