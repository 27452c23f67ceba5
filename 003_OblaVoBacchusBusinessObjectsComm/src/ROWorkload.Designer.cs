using System;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Resume d'un Workload
    /// </summary>
    [Serializable()]
    public class ROWorkload : BacchusReadOnlyBase, IWorkload
    {
        #region Attributes
        private string mDescription = string.Empty;
        private int mIndent = -1;
        private string mMetric = string.Empty;
        private int mCount = -1;
        private Condition mCondition;
        private ModuleKey mModuleKey;
        #endregion

        #region Properties

        public Condition Condition
        {
            get { return mCondition; }
        }

        public string Metric
        {
            get
            {
                if (mMetric.Length == 0)
                {
                    string[] descArray = mDescription.Split('|');
                    if (descArray.Length == 2)
                        mMetric = descArray[0];
                }
                return (mMetric);
            }
        }

        public int Indent
        {
            get
            {
                if (mIndent == -1)
                {
                    string[] descArray = mDescription.Split('|');
                    if (descArray.Length == 2)
                        mIndent = int.Parse(descArray[1]);
                }
                return mIndent;
            }
        }

        public String Description
        {
            get
            {
                return string.Format("{0} ({1})", Metric, Count);
            }
        }

        public int Count
        {
            get
            {
                if (mCount == -1)
                    RefreshCount();
                return mCount;
            }
        }

        public void RefreshCount()
        {
            string versionned = "";
            switch (mModuleKey)
            {
                case ModuleKey.Audits:
                    versionned = "Audit";
                    break;
                case ModuleKey.Documents:
                    versionned = "Document";
                    break;
                default:
                    versionned = "Incident";
                    break;
            }
            RecordsCount count = RecordsCount.GetRecordsCount(mCondition, versionned);
            if (count != null)
                mCount = count.Count;
        }
        #endregion

        public override string ToString()
        {
            return "ROWorkload/" + this.mID + "/";
        }

        public override bool Equals(object obj)
        {
            if ((obj == null) || (obj as ROWorkload) == null)
                return (false);

            return this.ID.Equals((obj as ROWorkload).ID);
        }

        public static bool operator ==(ROWorkload workloadA, ROWorkload workloadB)
        {
            return (object.Equals(workloadA, workloadB));
        }

        public static bool operator !=(ROWorkload workloadA, ROWorkload workloadB)
        {
            return (!(workloadA == workloadB));
        }

        public override int GetHashCode()
        {
            return ("ROWorkload/" + this.mID).GetHashCode();
        }

        #region Contructors & factory methods

        // helper constructor
        private ROWorkload()
        { /* Require use of factory methods */ }

        // helper constructor
        private ROWorkload(ModuleKey moduleKey)
        {
            mModuleKey = moduleKey;
        }

        // used by SafeDataReader
        internal static ROWorkload GetROWorkload(CSLA.Data.SafeDataReader reader,ModuleKey moduleKey)
        {
            ROWorkload item = new ROWorkload(moduleKey);
            item.Fetch(reader);
            return item;
        }

        public static ROWorkload NewROWorkload()
        {
            return (new ROWorkload());
        }

        #endregion // Contructors & factory methods

        #region DataBase methods

        private void Fetch(CSLA.Data.SafeDataReader reader)
        {
            mID = reader.GetInt32("ID");
            mDescription = reader.GetString("Description");
            mCondition = ConditionUtils.DeserializeCondition(reader.GetString("SearchCriteria"));
            RefreshCount();
        }
        #endregion // DataBase methods
    }
}
