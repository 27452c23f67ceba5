using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using Observer;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// This class holds a list of <see cref="IncidentMandatoryFieldSet"/> objects
    /// </summary>
    [Serializable]
    public class IncidentMandatoryFieldSetList : BacchusRootCollectionBase
    {
        #region Data Access

        #region Fetch

        /// <summary>
        /// Gets the full list of <see cref="IncidentMandatoryFieldSet"/> that are
        /// persisted in the data store.  This method registers for updates on the
        /// "IncidentMandatoryFieldSet" channel.
        /// </summary>
        /// <returns>The list of <see cref="IncidentMandatoryFieldSet"/></returns>
        public static IncidentMandatoryFieldSetList GetIncidentMandatoryFieldSetList()
        {
            // The result is cast with "as", so if the session returns another type, the next line
            // throws a NullReferenceException.
            IncidentMandatoryFieldSetList list = Session2.Instance().GetList(new Criteria()) as IncidentMandatoryFieldSetList;
            // Registration happens after the list is fetched, so notifications raised during the
            // fetch are not applied to it.
            list.RegisterToChannel("IncidentMandatoryFieldSet");
            return list;
        }


        /// <summary>
        /// Gets the list of <see cref="IncidentMandatoryFieldSet"/> that are
        /// persisted in the data store
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    Fetch(conn);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Does the actual fetch the details for <see cref="IncidentMandatoryFieldSet"/>
        /// </summary>
        private void Fetch(IDbConnection conn)
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field("IncidentMandatoryFieldSet.ID"));
            fields.Add(new Field("IncidentMandatoryFieldSet.Title"));
            fields.Add(new Field("IncidentMandatoryFieldSet.Version"));
            // No filter is passed, so every set in the table is loaded, with only its ID, title
            // and version.
            string sql = SQLBuilder.BuildSql("IncidentMandatoryFieldSet", null, fields);
            //Get the data that needs to be fetched
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                try
                {
                    while (reader.Read())
                    {
                        List.Add(IncidentMandatoryFieldSet.GetMandatoryFieldSet(reader));
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        #endregion //Fetch

        #endregion //Data Access

        #region Properties

        /// <summary>
        /// Gets the <see cref="IncidentMandatoryFieldSet"/> object at a specified
        /// index in the list
        /// </summary>
        public IncidentMandatoryFieldSet this[int index] 
	    {
		    get { return List[index] as IncidentMandatoryFieldSet; }
	    }

        #endregion //Properties

        #region Other Methods

        /// <summary>
        /// Ensures to keep the collection as up to date when changes are triggered on the
        /// "IncidentMandatoryFieldSet" channel
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent e = evt as ChannelEvent;
            // A value that is not a mandatory field set becomes null here, and is then added or
            // removed as null.
            IncidentMandatoryFieldSet set = e.Value as IncidentMandatoryFieldSet;
            switch (e.Name)
            {
                case "Added":
                    // The Contains check stops a set from being added twice when the same
                    // notification arrives again or the set was already fetched.
                    if (Contains(set) == false) List.Add(set);
                    break;
                case "Deleted":
                    // Events with any other name are ignored. Contains and Remove match by the
                    // list's own equality, so the event must carry an instance that compares equal
                    // to the listed one.
                    if (Contains(set) == true) List.Remove(set);
                    break;
            }
        }

        #endregion //Other Methods

        #region Criteria

        /// <summary>
        /// Holds the default criteria for fetch
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Ceates the criteria for the default typeof(IncidentMandatoryFieldSetList)
            /// type.
            /// </summary>
            public Criteria() : base(typeof(IncidentMandatoryFieldSetList)) { }
        }

        #endregion //Criteria
    }
}
