/*
 * A root collection of incident templates that stays in step with template changes announced on
 * the "IncidentTemplate" channel. Both factories register the list to that channel. When a channel
 * event arrives, OnChannelNotification adds or removes the template it carries. Loading goes
 * through the session layer's GetList with a Criteria that holds a search condition, and then runs
 * the SelectIncidentTemplateList stored procedure. Before reading any rows, the fetch builds a
 * single stage lookup list and hands it to every template it creates. SelectFields is built on
 * first use and is not serialized.
 */
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    using System;
    using CSLA;
    using System.Data.SqlClient;
    using CSLA.Data;
    using OblaVo.QueryBuilder;
    using GotDotNet.ApplicationBlocks.Data;

    using OblaVo.CSLAUtils.Session;
    using System.Data;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.Administration;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Filters.Conditions;
    using global::Observer;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.CommonInterfaces;

    [System.Serializable]
    public class IncidentTemplateList : OblaVo.Bacchus.BusinessObjects.Common.BacchusRootCollectionBase
    {        
        #region Constructors

        private IncidentTemplateList()
        { /* Require use of factory methods. */ }

        #endregion







        /// <summary>
        /// Only the "Added" and "Deleted" event names are handled, and any other name is ignored.
        /// Because Add and Remove check Contains first, a repeated event does not duplicate a
        /// template or fail.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent channelEvent = evt as ChannelEvent;

            IncidentTemplate incidentTemplate = channelEvent.Value as IncidentTemplate;

            switch (channelEvent.Name)
            {
                case "Added":
                        Add(incidentTemplate);
                    break;

                case "Deleted":
                        Remove(incidentTemplate);
                    break;
            }
        }


        #region Factory Methods

        public static IncidentTemplateList NewIncidentTemplateList()
        {
            IncidentTemplateList list = new IncidentTemplateList();
            // The list registers after construction, so it receives Added and Deleted events from
            // then on.
            list.RegisterToChannel("IncidentTemplate");

            return list;
        }


        public static IncidentTemplateList GetIncidentTemplateList(Filters.Conditions.Condition searchCondition)
        {
            // Registration happens after the fetch. If GetList returns some other type, lst is
            // null and the next line throws.
            IncidentTemplateList lst = Session2.Instance().GetList(new Criteria(searchCondition)) as IncidentTemplateList;
            lst.RegisterToChannel("IncidentTemplate");

            return lst;
        }


        public static IncidentTemplateList GetIncidentTemplateList()
        {
            // A null condition is placed in the Criteria.
            return GetIncidentTemplateList(null);
        }


        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;


            // The connection is disposed by the using block and closed by the finally block, even
            // if the fetch throws.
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
            AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);

            // The stored procedure is called with no parameters.
            using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, CommandType.StoredProcedure, "SelectIncidentTemplateList")))
            {
                // The stage lookup list is loaded once, with an empty Condition, before the row
                // loop. Every template built from a row shares it.
                IncidentStageTypeLookupList stages = IncidentStageTypeLookupList.GetIncidentStageTypeLookupList(new Condition());

				// Rows are appended directly to List, so the Contains check in Add is not applied
				// while loading.
				while (dr.Read())
					List.Add(IncidentTemplate.GetIncidentTemplate(dr, stages));
            }
        }


    #endregion

        #region Serialisable Private Class Definitions

        [System.Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The search condition travels with the Criteria through the session layer.
            /// </summary>
            public Filters.Conditions.Condition mSearchCondition;

            public Criteria(Filters.Conditions.Condition searchCondition)
                : base(typeof(IncidentTemplateList))
            {
                mSearchCondition = searchCondition;
            }
        }

        #endregion

        #region Public Properties

        public IncidentTemplate this[int index]
        {
            get
            {
                return List[index] as IncidentTemplate;
            }
        }


        /// <summary>
        /// Holds the select fields for this object
        /// </summary>
        [NonSerialized]
        private FieldCollection mSelectFields;
        /// <summary>
        /// The field list is built on first access and then cached. Because the field is
        /// NonSerialized, a deserialized list starts with null here and rebuilds the list on its
        /// next access.
        /// </summary>
        public FieldCollection SelectFields
        {
            get
            {
                if (mSelectFields == null)
                {
                    mSelectFields = GetSelectFields();
                }
                return mSelectFields;
            }
        }

        #endregion

        #region Other Public Methods

        public void Add(IncidentTemplate template)
        {
            // Nothing is added if an equal template is already present.
            if (!Contains(template))
                List.Add(template);
        }

        public void Remove(IncidentTemplate template)
        {
            // Nothing is removed if no equal template is present.
            if (Contains(template))
                List.Remove(template);
        }

        private FieldCollection GetSelectFields()
        {
            // Each call builds a new collection of thirteen IncidentTemplate field paths.
            FieldCollection listFields = new FieldCollection();

            listFields.Add("IncidentTemplate.ID");
            listFields.Add("IncidentTemplate.Name");
            listFields.Add("IncidentTemplate.Description");
            listFields.Add("IncidentTemplate.CreatedByPersonID");
            listFields.Add("IncidentTemplate.OwnerPersonID");
            listFields.Add("IncidentTemplate.OwnerPersonID.FullName");
            listFields.Add("IncidentTemplate.StatusID");
            listFields.Add("IncidentTemplate.StatusID.Name");
            listFields.Add("IncidentTemplate.TargetDuration");
            listFields.Add("IncidentTemplate.TemplateModule");
            listFields.Add("IncidentTemplate.IsDefaultTemplate");
            listFields.Add("IncidentTemplate.Stages");
			listFields.Add("IncidentTemplate.Version");
            return listFields;
        }

        #endregion

        #region EventHandled

        /// <summary>
        /// Matches by Equals. Contains(int) matches by ID instead.
        /// </summary>
        public bool Contains(IncidentTemplate item)
        {
            foreach (IncidentTemplate template in List)
            {
                if (template.Equals(item))
                    return true;
            }

            return false;
        }

        public bool Contains(int id)
        {
            foreach (IncidentTemplate template in List)
            {
                if (template.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
