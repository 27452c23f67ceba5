/*
 * Holds a collection of WorkloadMetric objects and loads it from the database. Callers get an
 * empty list from NewWorkloadMetricList or a filled one from GetWorkloadMetricList, which passes a
 * Criteria wrapping the condition to the session's GetList. DataPortal_Fetch, given such a
 * Criteria, opens a connection, and Fetch builds a SELECT on WorkloadMetric from the condition and
 * the lazily built SelectProperties, adding one WorkloadMetric per row read. Add and Remove check
 * Contains first, so duplicates are never added, and an EndUpdate notification is passed on as an
 * ItemChanged list change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Xml.Serialization;
using CSLA;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Utilities;
using GotDotNet.ApplicationBlocks.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class WorkloadMetricList : BacchusRootCollectionBase
	{
		/// <summary>
		/// Not serialized, so after deserialization it is null and the SelectProperties getter
		/// rebuilds it on first use.
		/// </summary>
		[NonSerialized]
		private FieldCollection mSelectProperties;
		
		
		public WorkloadMetric this[int index]
		{
			get
			{
				return List[index] as WorkloadMetric;
			}
		}
		
		/// <summary>
		/// Equality is by Equals through Contains, so adding the same metric twice leaves one copy.
		/// </summary>
		public void Add(WorkloadMetric WorkloadMetric)
		{
			if(!this.Contains(WorkloadMetric))
			{
				List.Add(WorkloadMetric);
			}
		}

		public FieldCollection SelectProperties
		{
			get
			{
				if (mSelectProperties == null)
				{
					mSelectProperties = GetSelectProperties();
				}
				return mSelectProperties;
			}
		}

		public void Remove(WorkloadMetric WorkloadMetric)
		{
			if(this.Contains(WorkloadMetric))
			{
				List.Remove(WorkloadMetric);
			}
		}

        /// <summary>
        /// These 21 table-qualified names decide which columns the SELECT built in Fetch returns
        /// for WorkloadMetric.GetWorkloadMetric to read.
        /// </summary>
        private FieldCollection GetSelectProperties()
		{
			FieldCollection properties = new FieldCollection();
			
			properties.Add("WorkloadMetric.ID");
			properties.Add("WorkloadMetric.ModuleKey");
			properties.Add("WorkloadMetric.Condition");
			properties.Add("WorkloadMetric.SelectElement");
			properties.Add("WorkloadMetric.CountElement");
			properties.Add("WorkloadMetric.GroupElement");
			properties.Add("WorkloadMetric.DrillElement");
			properties.Add("WorkloadMetric.Title");
			properties.Add("WorkloadMetric.PersonFilter");
			properties.Add("WorkloadMetric.DepartmentFilter");
			properties.Add("WorkloadMetric.DateFilter");
			properties.Add("WorkloadMetric.WorkloadMetricType");
			properties.Add("WorkloadMetric.ToolTip");
			properties.Add("WorkloadMetric.ContextModuleKey");
			properties.Add("WorkloadMetric.Availability");
			properties.Add("WorkloadMetric.ActionTitle");
			properties.Add("WorkloadMetric.RegisterViewType");
			properties.Add("WorkloadMetric.RecordColumnName");
			properties.Add("WorkloadMetric.CreatedByPersonID");
			properties.Add("WorkloadMetric.Version");
			properties.Add("WorkloadMetric.CountFieldSummary");
			return properties;
		}
		public bool Contains(WorkloadMetric item)
		{
			foreach(WorkloadMetric c in List)
			{
				if(c.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Matches on ID instead of Equals, so it can answer for an id without a loaded object.
        /// </summary>
        public bool Contains(int id)
        {
            foreach (WorkloadMetric c in this.List)
            {
                if (c.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
	
		/// <summary>
		/// Private, so instances come only from NewWorkloadMetricList or the fetch path.
		/// </summary>
		private WorkloadMetricList()
		{ /* require use of factory method */ }

		/// <summary>
		/// The base is disposed first, then items are removed from the front one at a time until
		/// the list is empty.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			base.Dispose(disposing);
			if(disposing)
			{
				while(List.Count > 0)
				{
					Remove(this[0]);
				}
			}
		}

		#region Notification handlers

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simpleEvent = evt as SimpleEvent;
            if (simpleEvent.Name.Equals("EndUpdate"))
            {
                // IndexOf returns -1 when the event's value is not in this list.
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(simpleEvent.Value)));
            }
        }

		#endregion
    
		public static WorkloadMetricList NewWorkloadMetricList()
		{
			return new WorkloadMetricList();
		}

		public static WorkloadMetricList GetWorkloadMetricList(Condition condition)
		{
			// The as cast yields null if GetList returns anything other than a WorkloadMetricList.
			return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(condition)) as WorkloadMetricList;
		}
	
		/// <summary>
		/// Criteria for GetWorkloadMetricList method.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Condition mCondition;

			public Criteria(Condition condition) : base(typeof(WorkloadMetricList))
			{
				mCondition = condition;					
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria) criteria;
			// The connection is closed in finally and then disposed by using, whether or not Fetch
			// throws.
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					Fetch(conn, crit);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		private void Fetch(IDbConnection conn, Criteria crit)
		{
            // Computed once per fetch for the current user's connection and passed unchanged to
            // every row's GetWorkloadMetric.
            bool isCompanyMultiInstance = ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(IdentityUtils.GetCurrentUserConnectionID());
			// The serializers are fetched once here and shared by every row instead of being
			// obtained per row.
			XmlSerializer conditionSerializer = Condition.XmlSerializer;
			XmlSerializer selectPropertiesSerializer = FieldCollection.XmlSerializer;
			string selectStatement = SQLBuilder.BuildSql("WorkloadMetric", crit.mCondition, SelectProperties);
			AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
            // Rows are read in order and appended to List directly, bypassing Add, so no duplicate
            // check is made during loading.
            using (CSLA.Data.SafeDataReader dr = new CSLA.Data.SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, selectStatement)))
			{
				try
				{
					while(dr.Read())
					{
						List.Add(WorkloadMetric.GetWorkloadMetric(dr, conditionSerializer, selectPropertiesSerializer, isCompanyMultiInstance));
					}
				}
				finally
				{
					dr.Close();
				}
			}
		}
	}
}
