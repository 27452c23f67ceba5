/*
 * Represents one saved workload metric definition: a query condition, select, count, group and
 * drill fields, a title, filter keys and display settings, persisted through stored-procedure
 * parameters and loaded from data readers. Property setters change a field and raise
 * MarkDirtyNotify only when the value differs, so the base class tracks which changes need saving.
 * Loading fills the private fields directly, derives routing and tooltip state from the
 * application server's occurrence-routing setting, then marks the object old and registers it.
 * Static helpers select the metrics with set availability values and count, for one person, the
 * ownership metrics whose simple result is above zero.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Linq;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Utilities;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// This class represents the data from one item of the WorkloadMetric table
    /// </summary>
    [Serializable()]
    public class WorkloadMetric : BacchusCachableBase
    {
        int mModuleKey = 0;
        string mPersonFilter = string.Empty;//Key for filter options of a particular metric 
        string mDepartmentFilter = string.Empty;//Key for department filter options of a particular metric
        /// <summary>
        /// Stays -1 until AssignServerDefaults fills it with the current user, and is only sent to
        /// the database on insert.
        /// </summary>
        int mCreatedByPersonID = -1;

        string mDateFilter = string.Empty;//Key for Date filter options of a particular metric
        string mToolTip = string.Empty;
        int mContextModuleKey = -1;
        string mActionTitle = string.Empty;
        string mRecordColumnName = string.Empty;
        /// <summary>
        /// Parsed filter condition; saved as serialized text by ConditionUtils and rebuilt from
        /// text on load.
        /// </summary>
        Condition mCondition = null;

        /// <summary>
        /// Field collections for selecting, grouping and drilling; any of them may be null, and
        /// IsGrouped and IsDrilled only test for null.
        /// </summary>
        FieldCollection mSelectElement = null;
        string mCountElement = null;
        FieldCollection mGroupElement = null;
        FieldCollection mDrillElement = null;
        string mTitle = null;
        WorkloadMetricType mWorkloadMetricType;
        int mAvailability = 0;
        /// <summary>
        /// Set only by the private Fetch from the isRouted argument; it has no setter.
        /// </summary>
        bool mIsRouted = false;

        /// <summary>
        /// Maximum trimmed title length checked by the TitleLengthExceeded rule in
        /// CheckSimpleRules.
        /// </summary>
        private const int TitleLength = 200;
        private const int DescriptionLength = 200;

        #region Properties

        public string ActionTitle
        {
            get
            {
                return mActionTitle;
            }
            set
            {

                // Every setter below follows the same pattern: an equal value leaves the object
                // untouched, so re-assigning the current value never marks it dirty.
                if (mActionTitle != value)
                {
                    mActionTitle = value;
                    MarkDirtyNotify("ActionTitle", mActionTitle,string.Empty);
                }
            }
        }

        /// <summary>
        /// Reflects the occurrence-routing state captured when the metric was loaded; a metric
        /// built through the factory methods keeps the default false.
        /// </summary>
        public bool IsRouted
        {
            get { return mIsRouted; }
        }

        public int Availability
        {
            get
            {
                return mAvailability;
            }
            set
            {

                if (mAvailability != value)
                {
                    mAvailability = value;
                    MarkDirtyNotify("Availability", mAvailability,string.Empty);
                }
            }
        }

        /// <summary>
        /// Read-only to callers; filled from the database on load or by AssignServerDefaults before
        /// the first save.
        /// </summary>
        public int CreatedByPersonID
        {
            get
            {
                return mCreatedByPersonID;
            }
        }

        public string ToolTip
        {
            get
            {
                return mToolTip;
            }
            set
            {

                if (mToolTip != value)
                {
                    mToolTip = value;
                    MarkDirtyNotify("ToolTip", mToolTip,string.Empty);
                }
            }
        }

        public int ContextModuleKey
        {
            get
            {
                return mContextModuleKey;
            }
            set
            {

                if (mContextModuleKey != value)
                {
                    mContextModuleKey = value;
                    MarkDirtyNotify("ContextModuleKey", mContextModuleKey,string.Empty);
                }
            }
        }

        public WorkloadMetricType WorkloadMetricType
        {
            get
            {
                return mWorkloadMetricType;
            }
            set
            {

                if (mWorkloadMetricType != value)
                {
                    mWorkloadMetricType = value;
                    MarkDirtyNotify("WorkloadMetricType", mWorkloadMetricType,string.Empty);
                }
            }
        }

        public int ModuleKey
        {
            get
            {
                return mModuleKey;
            }
            set
            {

                if (mModuleKey != value)
                {
                    mModuleKey = value;
                    MarkDirtyNotify("ModuleKey", mModuleKey,string.Empty);
                }
            }
        }

        public Condition Condition
        {
            get
            {
                return mCondition;
            }
            set
            {

                // Compared by reference, so assigning the same Condition instance after editing it
                // in place does not raise a change notification.
                if (!Object.ReferenceEquals(mCondition, value))
                {
                    mCondition = value;
                    MarkDirtyNotify("Condition", mCondition, string.Empty);
                }
            }
        }

        public FieldCollection SelectElement
        {
            get
            {
                return mSelectElement;
            }
            set
            {

                // Reference comparison as with Condition; edits made inside the existing
                // collection are not seen by this setter.
                if (!Object.ReferenceEquals(mSelectElement, value))
                {
                    mSelectElement = value;
                    MarkDirtyNotify("SelectElement", mSelectElement,string.Empty);
                }
            }
        }

        public string CountElement
        {
            get
            {
                return mCountElement;
            }
            set
            {

                // Strings are compared by value, so a new string with the same text does not mark
                // the object dirty.
                if (mCountElement != value)
                {
                    mCountElement = value;
                    MarkDirtyNotify("CountElement", mCountElement,string.Empty);
                }
            }
        }

        public FieldCollection GroupElement
        {
            get
            {
                return mGroupElement;
            }
            set
            {

                if (!Object.ReferenceEquals(mGroupElement, value))
                {
                    mGroupElement = value;
                    MarkDirtyNotify("GroupElement", mGroupElement,string.Empty);
                }
            }
        }

        public FieldCollection DrillElement
        {
            get
            {
                return mDrillElement;
            }
            set
            {

                if (!Object.ReferenceEquals(mDrillElement, value))
                {
                    mDrillElement = value;
                    MarkDirtyNotify("DrillElement", mDrillElement,string.Empty);
                }
            }
        }

        public string PersonFilter
        {
            get
            {
                return mPersonFilter;
            }
            set
            {

                if (mPersonFilter != value)
                {
                    mPersonFilter = value;
                    MarkDirtyNotify("PersonFilter", mPersonFilter,string.Empty);
                }
            }
        }

        public string DepartmentFilter
        {
            get
            {
                return mDepartmentFilter;
            }
            set
            {

                if (mDepartmentFilter != value)
                {
                    mDepartmentFilter = value;
                    MarkDirtyNotify("DepartmentFilter", mDepartmentFilter,string.Empty);
                }
            }
        }

        public string DateFilter
        {
            get
            {
                return mDateFilter;
            }
            set
            {

                if (mDateFilter != value)
                {
                    mDateFilter = value;
                    MarkDirtyNotify("DateFilter", mDateFilter,string.Empty);
                }
            }
        }

        public string Title
        {
            get
            {
                return mTitle;
            }
            set
            {

                if (mTitle != value)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle,string.Empty);
                }
            }
        }

        public string RecordColumnName
        {
            get
            {
                return mRecordColumnName;
            }
            set
            {
                if (mRecordColumnName != value)
                {
                    mRecordColumnName = value;
                    MarkDirtyNotify("RecordColumnName", mRecordColumnName, string.Empty);
                }
            }
        }

        /// <summary>
        /// True whenever a group field collection is present, even if that collection holds no
        /// fields.
        /// </summary>
        public bool IsGrouped
        {
            get
            {
                return this.GroupElement != null;
            }
        }

        /// <summary>
        /// True whenever a drill field collection is present, regardless of its contents.
        /// </summary>
        public bool IsDrilled
        {
            get
            {
                return this.DrillElement != null;
            }
        }

        public int RegisterViewType { get; set; }

        /// <summary>
        /// After a load, a stored None is replaced by Sum, so a fetched metric never reports None
        /// here.
        /// </summary>
        public Summary CountFieldSummary { get; set; }
        #endregion

        #region Methods
        
        /// <summary>
        /// Returns the string representation of the metric
        /// in this case the Title
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Uses FriendlyName, which turns a null title into an empty string, so this never
            // returns null.
            return this.FriendlyName;
        }


        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // Null and objects of other types are never equal; the remaining comparison uses
            // object.Equals so null members on both sides count as equal.
            if (obj == null)
                return false;
            WorkloadMetric item = obj as WorkloadMetric;

            if (item == null)
                return false;

            

            // Compares the ID, the condition, the four query elements and the title; filters,
            // tooltip, availability and type are not part of equality.
            return object.Equals(this.ID, item.ID) &&
                   object.Equals(this.Condition, item.Condition) &&
                   object.Equals(this.SelectElement, item.SelectElement) &&
                   object.Equals(this.CountElement, item.CountElement) &&
                   object.Equals(this.GroupElement, item.GroupElement) &&
                   object.Equals(this.DrillElement, item.DrillElement) &&
                   object.Equals(this.Title, item.Title);
        }

        /// <summary>
        /// Goes through object.Equals, which handles either side being null before calling the
        /// overridden Equals.
        /// </summary>
        public static bool operator ==(WorkloadMetric itemA, WorkloadMetric itemB)
        {
            return object.Equals(itemA, itemB);
        }

        public static bool operator !=(WorkloadMetric itemA, WorkloadMetric itemB)
        {
            // Defined as the negation of ==, so both operators always agree.
            return !(itemA == itemB);
        }


        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Hashes only the title; since Equals requires equal titles, equal metrics always
            // produce the same hash, while different metrics with one title collide.
            return (this.Title ?? string.Empty).GetHashCode();
        }

        #endregion


        #region Framework Overrides

        /// <summary>
        /// Copies the title, module key, query elements, condition, tooltip and context module from
        /// another WorkloadMetric straight into the fields, without change notifications; filters,
        /// type, availability and action title keep their current values.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            WorkloadMetric typedObj = dbObj as WorkloadMetric;

            // Objects of any other type are ignored and nothing is copied.
            if (typedObj != null)
            {
                this.mTitle = typedObj.Title;
                this.mModuleKey = typedObj.ModuleKey;
                this.mSelectElement = typedObj.SelectElement;
                this.mCountElement = typedObj.CountElement;
                this.mGroupElement = typedObj.GroupElement;
                this.mDrillElement = typedObj.DrillElement;
                this.mCondition = typedObj.Condition;
                this.mToolTip = typedObj.ToolTip;
                this.mContextModuleKey = typedObj.ContextModuleKey;
            }
        }

        /// <summary>
        /// Display name used by ToString and, through the base class, wherever the object is named
        /// to users; null titles become empty.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return this.mTitle ?? string.Empty;
            }           
        }

        /// <summary>
        /// Reloads every stored column by the current ID, discarding unsaved in-memory values.
        /// </summary>
        protected override void ReFetch()
        {
            this.Fetch(this.ID);
        }

        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();
        }


        protected override void CheckSimpleRules()
        {
            // Title is null-safe and trimmed before checking; for example a title of three spaces
            // trims to length 0 and breaks the NoTitle rule.
            BrokenRules.Assert("NoTitle", "You must specify a Title for the Metric", "Title", ((this.mTitle ?? string.Empty).Trim().Length == 0));
            // A 205-character title with no outer spaces trims to 205, which is above 200 and
            // breaks this rule.
            BrokenRules.Assert("TitleLengthExceeded", string.Format("The FirstName has exceeded the maximum length of {0}", TitleLength.ToString()), "FirstName", ((this.mTitle ?? string.Empty).Trim().Length > TitleLength));

            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            // The -1 sentinel means the creator has not been set yet; once filled, later saves
            // keep the original creator.
            if (this.mCreatedByPersonID == -1)
            {
                this.mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            base.AssignServerDefaults();
        }

        /// <summary>
        /// Generates the parameters for the storedProcedure provide the updateType
        /// </summary>
        /// <param name="updateType">UpdateType</param>
        /// <returns>Procedure Parameters</returns>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete needs only what the base class supplies, so the full column list below is
            // built only for insert and update.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parameterList = new ArrayList();

            parameterList.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql")); 
            parameterList.Add(ConnectionFactory.GetParameter("@ModuleKey", this.mModuleKey, -1, "Sql")); 
            // Condition and field collections are stored as serialized text, matching the
            // deserializers used in Fetch.
            parameterList.Add(ConnectionFactory.GetParameter("@Condition", ConditionUtils.SerializeCondition(this.mCondition), null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@SelectElement", FieldCollectionUtils.SerializeCondition(this.mSelectElement), null, "Sql"));
            // A null count element is sent as an empty string after trimming.
            parameterList.Add(ConnectionFactory.GetParameter("@CountElement", (this.mCountElement ?? string.Empty).Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@GroupElement", FieldCollectionUtils.SerializeCondition(this.mGroupElement), null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@DrillElement", FieldCollectionUtils.SerializeCondition(this.mDrillElement), null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Title", this.mTitle, -1, "Sql"));
            // These string fields are trimmed before saving, so stored filter keys, tooltip,
            // action title and record column never carry outer spaces.
            parameterList.Add(ConnectionFactory.GetParameter("@PersonFilter", this.mPersonFilter.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@DepartmentFilter", this.mDepartmentFilter.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@DateFilter", this.mDateFilter.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@WorkloadMetricType", (int)this.mWorkloadMetricType, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@ToolTip", this.mToolTip.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@ContextModuleKey", this.mContextModuleKey, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Availability", this.mAvailability, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@ActionTitle", this.mActionTitle.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RegisterViewType", this.RegisterViewType, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RecordColumnName", this.RecordColumnName.Trim(), string.Empty, "Sql"));

            // The creator column is written only on insert, so updates cannot change who created
            // the metric.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameterList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", this.mCreatedByPersonID, -1, "Sql"));
            }

            // ArrayList.ToArray with the element type yields a typed IDataParameter array as the
            // base class expects.
            return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Loads one row read by position, letting a list loader reuse its XML serializers and a
        /// single routing flag for every row instead of looking them up per metric.
        /// </summary>
        internal static WorkloadMetric GetWorkloadMetric(SafeDataReader reader, XmlSerializer conditionXmlSerializer, XmlSerializer fieldCollectionXmlSerializer, bool isRouted)
        {
            WorkloadMetric instance = new WorkloadMetric();

            instance.Fetch(reader, false, conditionXmlSerializer, fieldCollectionXmlSerializer, isRouted);

            return instance;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Builds an unsaved metric through the property setters, so each assigned value raises a
        /// change notification, then gives it the requested ID.
        /// </summary>
        public static WorkloadMetric NewWorkloadMetric(int moduleKey, string context, OblaVo.Filters.Conditions.Condition condition, FieldCollection selectElement, string countElement, FieldCollection groupElement, FieldCollection drillElement, string title, int id)
        {
            WorkloadMetric instance = new WorkloadMetric(moduleKey, context, condition, selectElement, countElement, groupElement, drillElement, title);

            instance.SetID(id);

            return instance;
        }

        /// <summary>
        /// Creates an empty metric carrying only the given ID; every other field keeps its default.
        /// </summary>
        public static WorkloadMetric NewWorkloadMetric(int id)
        {
            WorkloadMetric instance = new WorkloadMetric();

            instance.SetID(id);

            return instance;
        }
        #endregion
        
        #region Constructors

        /// <summary>
        /// Private so instances are created only through the factory methods or the fetch paths.
        /// </summary>
        private WorkloadMetric()
        {
            //Empty constructor should be kept private
        }

        private WorkloadMetric(int moduleKey, string context, OblaVo.Filters.Conditions.Condition condition, FieldCollection selectElement, string countElement, FieldCollection groupElement, FieldCollection drillElement, string title)
        {
            this.ModuleKey = moduleKey;

            // The condition is cloned so later edits to the caller's condition do not reach this
            // metric; the field collections are kept by reference and remain shared.
            if (condition != null)
            {
                this.Condition = condition.Clone();
            }

            this.SelectElement = selectElement;
            this.CountElement = countElement;
            this.GroupElement = groupElement;
            this.DrillElement = drillElement;
            this.Title = title;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Counts ownership metrics for the person whose result is a simple count above zero; for
        /// example results with counts 0, 5 and 2 plus one result of another kind give 2.
        /// </summary>
        public static int GetOwnershipMetricCountForUserID(int personID)
        {
            WorkloadMetricResultList workloadMetricResultList = GetWorkloadMetricsForUserID(personID);

            // With no result list the method returns a fixed 2 instead of counting.
            if (workloadMetricResultList == null)
                return 2;

            int count = workloadMetricResultList.MetricList.Cast<Metric>().Where((Metric metric) => IsSimpleMetricWithCountGreaterThanZero(metric)).Count();

            // The result list is disposed once the count has been taken, as it is not needed
            // afterwards.
            workloadMetricResultList.Dispose();

            return count;
        }
       
        /// <summary>
        /// Evaluates every metric ID from GetMetricIDs for the given person, passing null for the
        /// four optional arguments and asking for the Ownership metric type.
        /// </summary>
        private static WorkloadMetricResultList GetWorkloadMetricsForUserID(int personID)
        {
            ArrayList mandatoryMetricIDs = GetMetricIDs();

            //send available metrics special for owner
            return WorkloadMetricResultList.GetWorkloadMetricResultList(mandatoryMetricIDs, personID, null, null, null, null, WorkloadMetricType.Ownership);
        }

        /// <summary>
        /// Loads the stored metrics that pass the condition built below and returns their IDs as an
        /// ArrayList for the result-list call.
        /// </summary>
        private static ArrayList GetMetricIDs()
        {
            // Grab all metrics that are of appropriate type.
            Conjunction metricEvaluationCondition = new Conjunction(new Disjunction(new SimpleCondition("WorkloadMetric.Availability", "=", 2), new SimpleCondition("WorkloadMetric.Availability", "=", 3), new SimpleCondition("WorkloadMetric.Availability", "=", 4)));

            // Each Add joins the conjunction, so a metric must have one of the three availability
            // values, belong to neither excluded module and not have the excluded ID.
            metricEvaluationCondition.Add("WorkloadMetric.ModuleKey", Operator.NotEqual, OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.Occurrences);

            metricEvaluationCondition.Add("WorkloadMetric.ModuleKey", Operator.NotEqual, OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.AutomaticProcessing);

            metricEvaluationCondition.Add("WorkloadMetric.ID", Operator.NotEqual, 464); //user workload

            var workloadMetricList = WorkloadMetricList.GetWorkloadMetricList(metricEvaluationCondition);

            // The metric list is copied to plain IDs before it is disposed, so nothing here refers
            // to the list afterwards.
            List<int> metricIDs = workloadMetricList.Cast<WorkloadMetric>().Select((WorkloadMetric w) => w.ID).ToList<int>();

            workloadMetricList.Dispose();

            return new ArrayList(metricIDs);
        }

        /// <summary>
        /// Only results implementing ISimpleMetricResult can count; any other result type is
        /// treated as zero.
        /// </summary>
        private static bool IsSimpleMetricWithCountGreaterThanZero(Metric metricResult)
        {
            if (metricResult.MetricResult is ISimpleMetricResult)
            {
                ISimpleMetricResult simpleMetric = (ISimpleMetricResult)metricResult.MetricResult;
                return simpleMetric.Count > 0;
            }

            return false;
        }

        #region Fetch Methods

        /// <summary>
        /// Loads one metric by primary key through the SelectWorkloadMetricByPK stored procedure,
        /// reading columns by name.
        /// </summary>
        protected override void Fetch(int fetchID)
        {
            // The object ID is set to the requested key before the query so it is in place even if
            // reading fails.
            this.mOID = fetchID;

            using (System.Data.IDbConnection cn = this.CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper dataHelper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader reader = new SafeDataReader(dataHelper.ExecuteReader(cn, "SelectWorkloadMetricByPK", fetchID)))
                    {
                        try
                        {
                            // Only the first row is used; the routing flag is read from the
                            // application server for the current user's connection.
                            if (reader.Read())
                            {
                                this.Fetch(reader, true, null, null, ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(IdentityUtils.GetCurrentUserConnectionID()));
                                return;
                            }
                            else
                            {
                                // A missing row leaves the object with ID -1 rather than throwing,
                                // so callers must check the ID.
                                this.SetID(-1);
                                return;
                            }//if
                        }
                        finally
                        {
                            // The reader and connection are closed in finally blocks so they are
                            // released whether loading succeeds, returns early or throws.
                            reader.Close();
                        }
                    }//using
                }
                finally
                {
                    cn.Close();
                }
            }
        }//Fetch

        /// <summary>
        /// Fills every field from the current reader row, either by column name or by position,
        /// then finishes the load the same way for both paths.
        /// </summary>
        private void Fetch(SafeDataReader reader, bool textBased, XmlSerializer conditionXmlSerializer, XmlSerializer fieldCollectionXmlSerializer, bool isRouted)
        {
            // textBased picks name lookup; otherwise columns 0 to 20 must arrive in exactly the
            // order read below, or values land in the wrong fields.
            if (textBased)
            {
                this.SetID(reader.GetInt32("ID"));
                this.mModuleKey = reader.GetInt32("ModuleKey");
                this.mCondition = OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionUtils.DeserializeCondition(reader.GetString("Condition"), conditionXmlSerializer);
                this.mSelectElement = OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldCollectionUtils.DeserializeFieldCollection(reader.GetString("SelectElement"), fieldCollectionXmlSerializer);
                this.mCountElement = reader.GetString("CountElement");
                this.mGroupElement = OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldCollectionUtils.DeserializeFieldCollection(reader.GetString("GroupElement"), fieldCollectionXmlSerializer);
                this.mDrillElement = OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldCollectionUtils.DeserializeFieldCollection(reader.GetString("DrillElement"), fieldCollectionXmlSerializer);
                this.mTitle = reader.GetString("Title");
                this.mPersonFilter = reader.GetString("PersonFilter");
                this.mDepartmentFilter = reader.GetString("DepartmentFilter");
                this.mDateFilter = reader.GetString("DateFilter");
                this.mWorkloadMetricType = (WorkloadMetricType)reader.GetInt32("WorkloadMetricType");
                this.mToolTip = reader.GetString("ToolTip");
                this.mContextModuleKey = reader.GetInt32("ContextModuleKey");
                this.mAvailability = reader.GetInt32("Availability");
                this.mActionTitle = reader.GetString("ActionTitle");
                this.RegisterViewType = reader.GetInt32("RegisterViewType");
                this.RecordColumnName = reader.GetString("RecordColumnName");
                this.mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
                // Copies 8 bytes of the row version into VersionString, used by the base class
                // when saving.
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
                this.CountFieldSummary = (Summary)reader.GetInt32("CountFieldSummary");
            }
            else
            {
                // Positional reads follow the same column order as the named reads above: ID
                // first, CountFieldSummary last.
                this.SetID(reader.GetInt32(0));
                this.mModuleKey = reader.GetInt32(1);
                this.mCondition = OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionUtils.DeserializeCondition(reader.GetString(2), conditionXmlSerializer);
                this.mSelectElement = OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldCollectionUtils.DeserializeFieldCollection(reader.GetString(3), fieldCollectionXmlSerializer);
                this.mCountElement = reader.GetString(4);
                this.mGroupElement = OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldCollectionUtils.DeserializeFieldCollection(reader.GetString(5), fieldCollectionXmlSerializer);
                this.mDrillElement = OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldCollectionUtils.DeserializeFieldCollection(reader.GetString(6), fieldCollectionXmlSerializer);
                this.mTitle = reader.GetString(7);
                this.mPersonFilter = reader.GetString(8);
                this.mDepartmentFilter = reader.GetString(9);
                this.mDateFilter = reader.GetString(10);
                this.mWorkloadMetricType = (WorkloadMetricType)reader.GetInt32(11);
                this.mToolTip = reader.GetString(12);
                this.mContextModuleKey = reader.GetInt32(13);
                this.mAvailability = reader.GetInt32(14);
                this.mActionTitle = reader.GetString(15);
                this.RegisterViewType = reader.GetInt32(16);
                this.RecordColumnName = reader.GetString(17);
                this.mCreatedByPersonID = reader.GetInt32(18);
                reader.GetBytes(19, 0, this.VersionString, 0, 8);
                this.CountFieldSummary = (Summary)reader.GetInt32(20);
            }

            // Summary.None from storage is normalized to Sum, so later code never has to handle
            // None.
            if (this.CountFieldSummary == Summary.None)
            {
                this.CountFieldSummary = Summary.Sum;
            }

            mIsRouted = isRouted;

            // Runs after the ID is set, because choosing the tooltip depends on the ID.
            UpdateTooltip();

            // Setting the object ID, marking the object old and registering it makes a freshly
            // loaded metric count as a clean, saved object.
            this.mOID = this.ID;
            this.MarkOld();
            RegisterToObjects();
            
        }//Fetch

        /// <summary>
        /// Replaces the stored tooltip for the eight routed IDs when occurrence routing is on for
        /// the current connection; for example ID 421 with routing on shows RoutedMetric421, while
        /// with routing off it keeps the stored text.
        /// </summary>
        private void UpdateTooltip()
        {
            if (IsRoutedMetric && ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(IdentityUtils.GetCurrentUserConnectionID()))
            {
                string tooltip = GetDynamicTooltip(this.ID);
                // An empty lookup result keeps the stored tooltip rather than blanking it.
                if (!string.IsNullOrEmpty(tooltip))
                {
                    this.mToolTip = tooltip;
                }
            }
        }

        /// <summary>
        /// True for exactly eight fixed IDs, four pairs, each of which GetDynamicTooltip maps to a
        /// tooltip.
        /// </summary>
        private bool IsRoutedMetric => 
        (this.ID == 420 || this.ID == 421) || 
        (this.ID == 500 || this.ID == 501) ||
        (this.ID == 520 || this.ID == 521) || 
        (this.ID == 502 || this.ID == 503);

        /// <summary>
        /// Maps a routed ID to its tooltip text; any other ID returns an empty string, which
        /// UpdateTooltip treats as no replacement.
        /// </summary>
        private static string GetDynamicTooltip(int id)
        {
            switch (id)
            {
                case 420:
                    return WorkloadMetricTooltips.RoutedMetric420;
                case 421:
                    return WorkloadMetricTooltips.RoutedMetric421;
                case 500:
                    return WorkloadMetricTooltips.RoutedMetric500;
                case 501:
                    return WorkloadMetricTooltips.RoutedMetric501;
                // IDs 520 and 502 share one tooltip, as do 521 and 503 below.
                case 520:
                case 502:
                    return WorkloadMetricTooltips.UnroutedNewMandatory;
                case 521:
                case 503:
                    return WorkloadMetricTooltips.UnroutedNewNonMandatory;
                default:
                    return string.Empty;
            }
        }
        #endregion
        #endregion
    }
}
