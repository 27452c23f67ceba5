/*
 * Holds one row of a workload metric result read from a SafeDataReader, with the column count
 * deciding which of three row shapes is filled. GetWorkloadMetricResult creates an instance and
 * fills it through Fetch. Equality compares all seven fields by value, and the == and != operators
 * route through Object.Equals to that override, so both forms agree.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
namespace OblaVo.Bacchus.BusinessObjects.Common 
{
#region WorkloadMetricResult
    [Serializable()]
    public class WorkloadMetricResult : BacchusReadOnlyBase
    {
        #region Fields
        /// <summary>
        /// The IDs start at -1 and the descriptions start empty, so a row shape that never sets
        /// them leaves these markers. For example, a one-column row keeps GroupID and SubGroupID at
        /// -1.
        /// </summary>
        private int mGroupID = -1;
        private string mGroupDescription = string.Empty;
        private int mGroupCount;
        private int mSubGroupID = -1;
        private string mSubGroupDescription = string.Empty;
        private int mMetricCount;
        private WorkloadMetricResultType mMetricResultType;
        #endregion

        #region Methods
#region Constructor
        public WorkloadMetricResult() : base()
        {
        }
        #endregion

        #region Properties
        public int GroupID
        {
            get { return mGroupID; }
            set { mGroupID = value; }
        }
        public string GroupDescription
        {
            get { return mGroupDescription; }
            set { mGroupDescription = value; }
        }
        public int GroupCount
        {
            get { return mGroupCount; }
            set { mGroupCount = value; }
        }
        public int SubGroupID
        {
            get { return mSubGroupID; }
            set { mSubGroupID = value; }
        }
        public string SubGroupDescription
        {
            get { return mSubGroupDescription; }
            set { mSubGroupDescription = value; }
        }
        public int MetricCount
        {
            get { return mMetricCount; }
            set { mMetricCount = value; }
        }
        public WorkloadMetricResultType MetricResultType
        {
            get { return mMetricResultType; }
            set { mMetricResultType = value; }
        }
        #endregion

        #region Overrides
        public override bool Equals(object obj)
        {
            // The as-cast yields null both for a null argument and for an object of another type,
            // so either case returns false before the cast below.
            if (obj == null || (obj as WorkloadMetricResult) == null)
            {
                return false;
            }
            WorkloadMetricResult other = (WorkloadMetricResult)obj;
            // Strings are compared with ==, which compares their contents, so two separately read
            // rows with the same text are equal.
            return mGroupID == other.mGroupID && mGroupDescription == other.mGroupDescription
                && mGroupCount == other.mGroupCount && mSubGroupID == other.mSubGroupID
                && mSubGroupDescription == other.mSubGroupDescription && mMetricCount == other.mMetricCount
                && mMetricResultType == other.mMetricResultType;
        }
        #endregion

        #region Operators
        public static bool operator ==(WorkloadMetricResult itemA, WorkloadMetricResult itemB)
        {
            // Object.Equals returns true when both sides are null and false when only one is;
            // otherwise it calls the Equals override. Writing itemA == null here would call this
            // operator again and never return.
            return Object.Equals(itemA, itemB);
        }

        public static bool operator !=(WorkloadMetricResult itemA, WorkloadMetricResult itemB)
        {
            return !(itemA == itemB);
        }
        #endregion

        #region Methods Overrides
        public override int GetHashCode()
        {
            // Only the integer fields feed the hash, so objects that Equals treats as equal always
            // hash alike. For example, GroupID 1 with every other integer field at 0 gives 1 ^ 0 ^
            // 0 ^ 0 = 1.
            return mGroupID ^ (mSubGroupID * 397) ^ (mGroupCount * 31) ^ (mMetricCount * 17);
        }

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be positioned on a row, because Fetch reads columns by ordinal
        /// from the current record.
        /// </summary>
        internal static WorkloadMetricResult GetWorkloadMetricResult(SafeDataReader reader)
        {
            WorkloadMetricResult workloadMetricResult = new WorkloadMetricResult();
            workloadMetricResult.Fetch(reader);
            return (workloadMetricResult);
        }

        public static WorkloadMetricResult NewWorkloadMetricResult(string dim1, string dim2, float summary, int dimension1ID, int dimension2ID)
        {
            return new WorkloadMetricResult();
        }

        private void Fetch(SafeDataReader reader)
        {
            // Five columns fill group and subgroup with MetricCount and leave GroupCount at 0.
            // Three columns fill the group and GroupCount. One column fills only GroupCount. Any
            // other count leaves every field at its default, including the enum's default value.
            if (reader.FieldCount == 5)
            {
                mMetricResultType = WorkloadMetricResultType.ComplexGroup;
                GroupID = reader.GetInt32(0);
                GroupDescription = reader.GetString(1);
                SubGroupID = reader.GetInt32(2);
                SubGroupDescription = reader.GetString(3);
                MetricCount = reader.GetInt32(4);
            }
            else if (reader.FieldCount == 3)
            {
                mMetricResultType = WorkloadMetricResultType.SimpleGroup;
                GroupID = reader.GetInt32(0);
                GroupDescription = reader.GetString(1);
                GroupCount = reader.GetInt32(2);
            }
            else if (reader.FieldCount == 1)
            {
                mMetricResultType = WorkloadMetricResultType.Simple;
                GroupCount = reader.GetInt32(0);
            }
        }
        #endregion

        #region Custom Criteria Class
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int ID = -1;
            public Criteria(int id) : base(typeof(WorkloadMetricResult))
            {
                ID = id;
            }
        }
        #endregion
        #endregion
    }
#endregion
}
