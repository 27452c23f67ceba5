/*
 * Holds an editable root list of job roles, loaded through the session with an optional search
 * condition. Both factories register the list on the "JobRole" channel after creating or fetching
 * it. OnChannelNotification then appends any role announced as "Added", which keeps the list
 * current. Select fields come from JobRoleBase with the title field moved to first order, and each
 * reader row becomes a JobRole.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class JobRolesList: BacchusRootCollectionBase2
    {
        #region Constructors
        
        private JobRolesList()
        {
            // AllowEdit is set in the constructor, so every instance, whether new or fetched,
            // permits editing.
            this.AllowEdit = true;
        }

        #endregion

        #region Child access

        public JobRole this[int index]
        {
            get
            {
                return List[index] as JobRole;
            }
        }

        public void Add(JobRole type)
        {
            base.Add(type);
        }

        public void Remove(JobRole type)
        {
            base.Remove(type);
        }

        public bool Contains(JobRole type)
        {
            return base.Contains(type);
        }
        #endregion

        #region "Client/Server" - old CSLA style Factories

        public static JobRolesList NewJobRolesList()
        {
            JobRolesList lNewList = new JobRolesList();
            lNewList.RegisterToChannel("JobRole");
            return lNewList;
        }
        
        public static JobRolesList GetJobRolesList()
        {
            // Passes a null search condition to the overload below.
            return GetJobRolesList(null);
        }
        
        public static JobRolesList GetJobRolesList(Condition searchCondition)
        {
            JobRolesList lList = Session2.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(JobRolesList))
                ) as JobRolesList;
            // Registration happens after the session has built the list, because the session
            // creates the instance rather than this factory.
            lList.RegisterToChannel("JobRole");
            return lList;
        }

        #endregion

        #region DB Functions

        protected override FieldCollection GetSelectFields()
        {
            FieldCollection fields = JobRoleBase.GetSelectProperties();

            foreach (Field field in fields)
            {
                // Only the field whose path is "JobRole.Title" is set to Order.First. All other
                // fields keep the order that GetSelectProperties gave them.
                if (field.Path == "JobRole.Title")
                {
                    field.Order = Order.First;
                }
            }

            return fields;
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return JobRole.GetJobRole(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // New lists requested by the base class go through the factory, so they are registered
            // on the channel as well.
            return NewJobRolesList();
        }

        protected override string GetFetchContext()
        {
            return "JobRole";
        }

        protected override void OnChannelNotification(EventBase evt)
        {
            base.OnChannelNotification(evt);
            
            ChannelEvent channelEvt = evt as ChannelEvent;
            // Only the "Added" event is handled here; other event names get just the base handling
            // above.
            if (channelEvt.Name.Equals("Added"))
            {
                this.Add(channelEvt.Value as JobRole);
            }
        }

        #endregion
    }

  
}
