/*
 * Lists audit checklist templates as a root collection, filled from SQL that SQLBuilder builds
 * from a Condition and five fixed select columns. Each factory registers the list on the
 * "AuditChecklistTemplate" channel. Its "Added" and "Deleted" events then add or remove items, so
 * the list keeps changing after the first fetch. Add and Remove test Contains first, so there are
 * no duplicates and a missing item is ignored. ApplyList merges another list of the same type into
 * this one and then disposes that list.
 */
using System;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using Observer;
using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditChecklistTemplatesList : BacchusRootCollectionBase
    {
        #region Business properties

        /// <summary>
        /// Not serialized, so it is null after deserialization. The SelectProperties getter
        /// rebuilds it when next read.
        /// </summary>
        [NonSerialized()]
        private FieldCollection mSelectProperties;

        new public AuditChecklistTemplate this[int index]
        {
            get { return List[index] as AuditChecklistTemplate; }
        }

        /// <summary>
        /// Skips an item that already matches one in the list by Equals.
        /// </summary>
        public void Add(AuditChecklistTemplate item)
        {
            if (!this.Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Removes only an item already in the list, so removing a missing one does nothing.
        /// </summary>
        public void Remove(AuditChecklistTemplate item)
        {
            if (this.Contains(item))
            {
                List.Remove(item);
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

        /// <summary>
        /// The query returns only these five columns of AuditChecklistTemplate: ID, Title,
        /// Description, CreatedByPersonID and Version.
        /// </summary>
        private FieldCollection GetSelectProperties()
        {
            FieldCollection select = new FieldCollection();
            select.Add(new Field("AuditChecklistTemplate.ID"));
            select.Add(new Field("AuditChecklistTemplate.Title"));
            select.Add(new Field("AuditChecklistTemplate.Description"));
            select.Add(new Field("AuditChecklistTemplate.CreatedByPersonID"));
            select.Add(new Field("AuditChecklistTemplate.Version"));
            return select;
        }

        #endregion

        #region Methods for checking contains
        public bool Contains(AuditChecklistTemplate item)
        {
            foreach (AuditChecklistTemplate existingItem in this.List)
            {
                if (existingItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int id)
        {
            foreach (AuditChecklistTemplate existingItem in this.List)
            {
                if (existingItem.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Apply List

        /// <summary>
        /// Another collection type is ignored and is not disposed. Merged items go through Add, so
        /// duplicates are skipped. The source is disposed even if an add throws, but then EndUpdate
        /// and OnDataLoaded do not run.
        /// </summary>
        public override void ApplyList(RootCollectionBase collection)
        {
            if (!(collection is AuditChecklistTemplatesList))
            {
                return;
            }

            AuditChecklistTemplatesList typedCollection = collection as AuditChecklistTemplatesList;
            try
            {
                this.BeginUpdate();
                foreach (AuditChecklistTemplate item in typedCollection)
                {
                    Add(item);
                }
                EndUpdate();
                this.OnDataLoaded(EventArgs.Empty);
            }
            finally
            {
                typedCollection.Dispose();
            }
        }
        #endregion

        #region Factory

        private AuditChecklistTemplatesList()
        { }

        /// <summary>
        /// Even an empty new list joins the channel, so templates added elsewhere show up in it.
        /// </summary>
        public static AuditChecklistTemplatesList NewAuditChecklistTemplatesList()
        {
            AuditChecklistTemplatesList list = new AuditChecklistTemplatesList();
            list.RegisterToChannel("AuditChecklistTemplate");
            return list;
        }

        /// <summary>
        /// Fetches through Session2 and then registers the result on the channel.
        /// </summary>
        public static AuditChecklistTemplatesList GetAuditChecklistTemplatesList(Condition condition)
        {
            AuditChecklistTemplatesList list = Session2.Instance().GetList(new Criteria(condition)) as AuditChecklistTemplatesList;
            list.RegisterToChannel("AuditChecklistTemplate");
            return list;
        }

        /// <summary>
        /// Passes an empty Conjunction as the condition to the filtered overload.
        /// </summary>
        public static AuditChecklistTemplatesList GetAuditChecklistTemplatesList()
        {
            return GetAuditChecklistTemplatesList(new Conjunction());
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Only the "Added" and "Deleted" event names change the list. Other names are ignored, and
        /// both paths go through the deduplicating Add and Remove.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent channelEvent = evt as ChannelEvent;
            if (channelEvent.Name.Equals("Added"))
            {
                Add(channelEvent.Value as AuditChecklistTemplate);
            }
            else if (channelEvent.Name.Equals("Deleted"))
            {
                Remove(channelEvent.Value as AuditChecklistTemplate);
            }
        }

        /// <summary>
        /// Opens the connection here and closes it in finally. Fetch only uses it.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    Fetch(connection, crit);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs the built SQL as a text command and adds one template per row. The rows are added
        /// to List directly, without Add's duplicate check.
        /// </summary>
        private void Fetch(IDbConnection conn, Criteria crit)
        {
            String sql = SQLBuilder.BuildSql("AuditChecklistTemplate", crit.mCondition, SelectProperties);

            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                try
                {
                    while (reader.Read())
                    {
                        List.Add(AuditChecklistTemplate.GetAuditChecklistTemplate(reader));
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The condition passed to SQLBuilder when the list is fetched.
            /// </summary>
            public Condition mCondition;

            public Criteria(Condition condition) : base(typeof(AuditChecklistTemplatesList))
            {
                mCondition = condition;
            }
        }

        #endregion
    }
}
