/*
 * Holds a settings string for each integer module key, loaded from the DefaultSettings table for a
 * requested set of keys and written back one row per key. GetDefaultSettings fetches through the
 * session with a Criteria carrying the key list, which DataPortal_Fetch turns into an IN query.
 * Callers read and change entries with GetSettingsForModule and SetSettingsForModule. On save,
 * DoUpdateThis calls the UpdateDefaultSettings procedure once for each entry held.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class DefaultSettings : BacchusBusinessBase
    {
        /// <summary>
        /// Only keys returned by the fetch or added through SetSettingsForModule are present.
        /// </summary>
        private Dictionary<int, string> mSettings = new Dictionary<int,string>();

        private DefaultSettings()
        { }

        #region Public Methods

        /// <summary>
        /// Returns null for a key that was neither loaded nor set, which tells a missing entry
        /// apart from a stored empty string.
        /// </summary>
        public string GetSettingsForModule(int moduleKey)
        {
            if (mSettings.ContainsKey(moduleKey))
                return mSettings[moduleKey];
            else
                return null;
        }

        /// <summary>
        /// Adds a new key or overwrites an existing one; nothing reaches the database until an
        /// update runs.
        /// </summary>
        public void SetSettingsForModule(int moduleKey, string settings) 
        {
            if(mSettings.ContainsKey(moduleKey)) 
                mSettings[moduleKey] = settings;
            else
                mSettings.Add(moduleKey, settings);
        }

        /// <summary>
        /// Builds the criteria from the keys held now, so a refetch asks for loaded keys and
        /// locally added ones alike.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            ArrayList a = new ArrayList();
            foreach(KeyValuePair<int, string> kv in mSettings)
            {
                a.Add(kv.Key);
            }
            return new Criteria(a);
        }

        public override string FriendlyName
        {
            get { return "DefaultSettings"; }
        }

        protected override void ReFetch()
        {
        }

        #endregion

        /// <summary>
        /// Each item in moduleList must be convertible by Convert.ToInt32, since the fetch converts
        /// them that way.
        /// </summary>
        public static DefaultSettings GetDefaultSettings(ArrayList moduleList)
        {
            return Session2.Instance()
                .GetObject(new Criteria(moduleList)) as DefaultSettings;
        }

        #region Upate and delete semantics

        /// <summary>
        /// Called to retrieve the <see cref="DefaultSettings"/> from the Datasource.
        /// </summary>
        /// <param name="criteria"><see cref="DefaultSettings.Criteria"/> object containing fetch criteria.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            // A criteria of any other type makes this cast throw InvalidCastException.
            Criteria crit = (Criteria)criteria;
            ArrayList al = crit.ModuleList;

            // Cleared first so that after a refetch only rows found in the table remain.
            mSettings.Clear();

            StringBuilder sb = new StringBuilder();
            sb.Append(@"Select ModuleKey, Settings from DefaultSettings where ModuleKey in (");

            // Keys are joined with a comma after all but the last, so [3, 7] produces "in (3,7)".
            // Each key passes through Convert.ToInt32, so only integers are written into the SQL
            // text.
            for (int i = 0; i < al.Count; i++)
            {
                int moduleKey = Convert.ToInt32(al[i]);
                if (i < (al.Count - 1))
                    sb.Append(string.Format("{0},", moduleKey));
                else
                    sb.Append(moduleKey);
            }
            sb.Append(")");
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = 
                        new SafeDataReader(helper.ExecuteReader(cn, CommandType.Text, sb.ToString())))
                    {
                        while (reader.Read())
                        {
                            int key = reader.GetInt32(0);
                            string settings = reader.GetString(1);
                            mSettings.Add(key, settings);
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Opens its own connection and sends every held entry, whether or not it was changed.
        /// </summary>
        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();

                try
                {
                    foreach (KeyValuePair<int, string> kv in mSettings)
                    {
                        helper.ExecuteNonQuery(cn, CommandType.StoredProcedure,
                            "UpdateDefaultSettings",
                            GetParameter(kv.Key, kv.Value));
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        protected IDataParameter[] GetParameter(int moduleKey, string settings)
        {
            ArrayList parameterList = new ArrayList();
            parameterList.Add(ConnectionFactory.GetParameter("@ModuleKey", moduleKey, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Settings", settings, string.Empty, "Sql"));
            return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Creates a helper for the configured Provider and hands it to DoModifyUpdate, where the
        /// writes happen.
        /// </summary>
        protected override void DoUpdateThis(UpdateEventArgs args)
        {
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// Overidable method. Copies the values from the current <see cref="DefaultSettings"/> 
        /// object to the provided <see cref="DefaultSettings"/> object. The provided <see cref="DefaultSettings"/> 
        /// object contains original or stale data so by overriding 
        /// this method you decide what properties (ex. ID) you wish to save from the original 
        /// (ex. ignoring concurrent updates).
        /// </summary>
        /// <param name="dbObj">Database object</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies nothing beyond what the base class copies.
            base.CopyValuesTo (dbObj);
        }

        [Serializable]
        protected class Criteria : CriteriaBase
        {
            /// <summary>
            /// DataPortal_Fetch reads the keys from this field to build its query.
            /// </summary>
            public ArrayList ModuleList;
            
            public Criteria(ArrayList moduleList)
                : base (typeof(DefaultSettings))
            {
                ModuleList = moduleList;
            }
        }

        #endregion
    }
}
