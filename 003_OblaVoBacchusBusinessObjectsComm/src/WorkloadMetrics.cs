/*
 * Loads workload metric results for a set of metric IDs and fills in the results for each metric.
 * A Criteria object carries the IDs, filters and progress sink to the data portal, whose
 * DataPortal_Fetch opens a connection and calls Fetch. Fetch drops unknown or wrong-typed IDs,
 * then for each metric it picks SQL by ID and routing state, reads the rows into the shared List,
 * and folds them into a Metric kept in MetricList. List is cleared for each metric, so MetricList
 * is what builds up across the run. GetWorkloadMetricResultList2 runs the same fetch through a
 * delegate and reports back through a completion callback.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using System.Collections;
    using System.ComponentModel;
    using System.Data;

    using CSLA;
    using CSLA.Data;
    using System.Runtime.Remoting.Messaging;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes;
	using System.Windows.Forms;
	using OblaVo.Bacchus.ServiceClient;
	using GotDotNet.ApplicationBlocks.Data;

	/// <summary>
	/// Event args handed to the completion callback of the asynchronous fetch; the user-state slot
	/// of the base class is always passed as null.
	/// </summary>
	[Serializable()]
	public class WorkloadMetricsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{
		/// <summary>
		/// The fetched WorkloadMetricResultList, or null when the fetch threw; check Error before
		/// using it.
		/// </summary>
		public readonly object Result;

		public WorkloadMetricsCompletedEventArgs(object result, Exception error, bool cancel) : base(error, cancel, null)
		{
			Result = result;
		}
	}

	/// <summary>
	/// Carries the inputs of one asynchronous fetch into DoMetrics and carries its Result back out
	/// to DoMetricsCompleted; the same instance is both the delegate argument and the async state.
	/// </summary>
	[Serializable()]
	public class WorkloadMetricArgs : System.ComponentModel.CancelEventArgs
	{
		private WorkloadMetricsCompletedEventHandler mCompletionCallback;
		private OblaVo.Utilities.IProgress mProgress;
        private System.Collections.ArrayList mWorkloadMetricIDs;
        private object mPersonFilterValue;
		private object mDepartmentFilterValue;
		private object mGroupFilterValue;
		private OblaVo.Filters.Conditions.Condition mDateFilterValue;
        private OblaVo.Filters.Conditions.Condition mSearchCriteria;
        private WorkloadMetricType mMetricType;
		private OblaVo.Bacchus.BusinessObjects.Common.WorkloadMetricResultList mResult;
		/// <summary>
		/// Control handed with the callback to ThreadUtils.ProcessDelegate when the fetch
		/// completes.
		/// </summary>
		private Control mControl;

		public OblaVo.Bacchus.BusinessObjects.Common.WorkloadMetricResultList Result
		{
			get{return mResult;}
			set{mResult = value;}
		}
		
		public WorkloadMetricsCompletedEventHandler CompletionCallback
		{
			get{return this.mCompletionCallback;}
			set{this.mCompletionCallback = value;}
		}
		
		public OblaVo.Utilities.IProgress Progress
		{
			get{return this.mProgress;}
			set{this.mProgress = value;}
		}

        public System.Collections.ArrayList WorkloadMetricIDs
		{
			get{return this.mWorkloadMetricIDs;}
			set{this.mWorkloadMetricIDs = value;}
		}

		public object PersonFilterValue
		{
			get{return this.mPersonFilterValue;}
			set{this.mPersonFilterValue = value;}
		}
		public object DepartmentFilterValue
		{
			get{return this.mDepartmentFilterValue;}
			set{this.mDepartmentFilterValue = value;}
		}
		public object GroupFilterValue
		{
			get{return this.mGroupFilterValue;}
			set{this.mGroupFilterValue = value;}
		}
		public OblaVo.Filters.Conditions.Condition DateFilterValue
		{
			get{return this.mDateFilterValue;}
			set{this.mDateFilterValue = value;}
		}
        public OblaVo.Filters.Conditions.Condition SearchCriteria
        {
            get{return this.mSearchCriteria;}
            set{this.mSearchCriteria = value;}
        }
        public WorkloadMetricType MetricType
        {
			get{return this.mMetricType;}
			set{this.mMetricType = value;}
        }

		public Control Control
		{
			get{return this.mControl;}
			set{this.mControl = value;}
		}

		/// <summary>
		/// Stores every argument unchanged; Result stays null until DoMetrics sets it.
		/// </summary>
		public WorkloadMetricArgs(OblaVo.Utilities.IProgress progress, 
                            WorkloadMetricsCompletedEventHandler completionCallback, 
                            System.Collections.ArrayList workloadMetricIDs,
                            object personFilterValue,
							object departmentFilterValue,
							object groupFilterValue,
							OblaVo.Filters.Conditions.Condition dateFilterValue,
                            OblaVo.Filters.Conditions.Condition searchCriteria,
                            WorkloadMetricType metricType, 
							Control control)
		{
			Progress = progress;
			CompletionCallback = completionCallback;
			WorkloadMetricIDs = workloadMetricIDs;
			PersonFilterValue = personFilterValue;
			DepartmentFilterValue = departmentFilterValue;
			GroupFilterValue = groupFilterValue;
			DateFilterValue = dateFilterValue;
            SearchCriteria = searchCriteria;
            MetricType = metricType;
			Control = control;
		}
	}
	/// <summary>
	/// Read-only collection of raw result rows plus a MetricList that holds the folded result of
	/// each metric fetched.
	/// </summary>
	[Serializable()]
	public class WorkloadMetricResultList : BacchusReadOnlyCollectionBase
	{
		/// <summary>
		/// Metric ID whose date condition PrepareFilter adjusts by the incident reaction time
		/// before adding it to the filter.
		/// </summary>
		private const int CMandatoryIncidentMetricID = 431;
        #region Declarations

        /// <summary>
        /// One Metric per fetched metric ID, added by RunWorkloadMetric; it persists across metrics
        /// while List is cleared each time.
        /// </summary>
        private MetricList mMetricList;
		private System.Collections.ArrayList mSelectProperties;
		private string mSelectStatement;

        #endregion Declarations

        #region Properties

        public System.Collections.ArrayList SelectProperties
		{
			get{return mSelectProperties;}
		}

		public string SelectStatement
		{
			get{return mSelectStatement;}
			set{mSelectStatement = value;}
		}

        /// <summary>
        /// Returns null rather than throwing if the stored item is not a WorkloadMetricResult.
        /// </summary>
        public WorkloadMetricResult this[int index]
        {
            get{return List[index] as WorkloadMetricResult;}
        }

		public MetricList MetricList
		{
			get{return mMetricList;}
		}
        #endregion Properties

        #region Methods

        /// <summary>
        /// Public add that skips any item already present by Equals; rows read in Fetch go straight
        /// into List and do not pass this check.
        /// </summary>
        public void Add(WorkloadMetricResult workloadMetricResult)
        {
            if (!Contains(workloadMetricResult))
            {
                List.Add(workloadMetricResult);
            }
		}

        /// <summary>
        /// Builds a header of Dim1, Dim2 and Summary separated by five tabs each, then a CRLF, and
        /// the loop appends one more CRLF per item.
        /// </summary>
        public override string ToString()
        {
            string ret = null;
            string tab = "\t\t\t\t\t";

            ret = string.Format("Dim1{0}Dim2{0}Summary", tab);

            ret += "\r\n";

            for (int i = 0; i < Count; i++)
            {
                ret += "\r\n";
                WorkloadMetricResult wmr = this[i];

            }


            return ret;
        }

        /// <summary>
        /// Linear scan using WorkloadMetricResult.Equals, so each Add costs one pass over the list.
        /// </summary>
        public Boolean Contains(WorkloadMetricResult item)
        {
            foreach (WorkloadMetricResult iWMR in List)
            {

                if (iWMR.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Methods

        #region Initialization

        /// <summary>
        /// Private so that instances come only from the data portal path through the static
        /// factories.
        /// </summary>
        private WorkloadMetricResultList()
		{
            AllowSort = true;
            AllowFind = true;
            mSelectProperties = new System.Collections.ArrayList();
			this.mMetricList = new MetricList();
        }

        /// <summary>
        /// Synchronous fetch with no progress reporting: the Criteria gets a null progress sink, so
        /// the progress helpers do nothing.
        /// </summary>
        public static WorkloadMetricResultList GetWorkloadMetricResultList(System.Collections.ArrayList workloadMetricIDs, 
                                                                    object personFilterValue,
																	object departmentFilterValue,
																	object groupFilterValue,
																	OblaVo.Filters.Conditions.Condition dateFilterValue,
                                                                    OblaVo.Filters.Conditions.Condition searchCriteria,
                                                                    WorkloadMetricType metricType)
        {
			CriteriaBase criteria= new WorkloadMetricResultList.Criteria(null, 
                                                                workloadMetricIDs, 
                                                                personFilterValue,
                                                                departmentFilterValue,
                                                                groupFilterValue,
                                                                dateFilterValue,
                                                                searchCriteria,
                                                                metricType);

			// Session2.GetList runs the fetch; the "as" cast yields null if it returns some other
			// type.
			return CSLAUtils.Session.Session2.Instance().GetList(criteria) as WorkloadMetricResultList;
		}

        /// <summary>
        /// Same synchronous fetch as the overload above, with progress passed through to Criteria
        /// so Fetch can report each metric.
        /// </summary>
        public static WorkloadMetricResultList GetWorkloadMetricResultList(OblaVo.Utilities.IProgress progress, 
																		   System.Collections.ArrayList workloadMetricIDs, 
																		   object personFilterValue,
																		   object departmentFilterValue,
																		   object groupFilterValue,
																		   OblaVo.Filters.Conditions.Condition dateFilterValue,
																		   OblaVo.Filters.Conditions.Condition searchCriteria,
																		   WorkloadMetricType metricType)
		{
			CriteriaBase criteria= new WorkloadMetricResultList.Criteria(progress, 
                                                                    workloadMetricIDs, 
                                                                    personFilterValue,
                                                                    departmentFilterValue,
                                                                    groupFilterValue,
                                                                    dateFilterValue,
                                                                    searchCriteria,
                                                                    metricType);

			return CSLAUtils.Session.Session2.Instance().GetList(criteria) as WorkloadMetricResultList;
		}

		/// <summary>
		/// Starts the fetch on a delegate invocation and returns at once; the loaded list reaches
		/// the caller through completionCallback as WorkloadMetricsCompletedEventArgs.Result.
		/// </summary>
		public static WorkloadMetricResultList GetWorkloadMetricResultList2(OblaVo.Utilities.IProgress progress,
																			Control syncControl,
																			WorkloadMetricsCompletedEventHandler completionCallback,
																			System.Collections.ArrayList workloadMetricIDs,
																			object personFilterValue,
																			object departmentFilterValue,
																			object groupFilterValue,
																			OblaVo.Filters.Conditions.Condition dateFilterValue,
																			OblaVo.Filters.Conditions.Condition searchCriteria,
																			WorkloadMetricType metricType)
		{
			// DoMetrics runs on the thread BeginInvoke uses, not on the caller's thread.
			WorkloadMetricDelegate del = new WorkloadMetricDelegate(DoMetrics);

			WorkloadMetricArgs args = new WorkloadMetricArgs(progress, completionCallback, workloadMetricIDs, personFilterValue, departmentFilterValue, groupFilterValue, dateFilterValue, searchCriteria, metricType, syncControl);

			// The args object is passed both as the delegate argument and as the async state, so
			// DoMetricsCompleted can read the Result that DoMetrics stored on it.
			del.BeginInvoke(null, args, new AsyncCallback(DoMetricsCompleted), args);

			// Returns args.Result as it stands when BeginInvoke returns, without waiting for
			// DoMetrics.
			return args.Result;
		}

		/// <summary>
		/// Worker body for the asynchronous path: builds a Criteria from args and stores the loaded
		/// list on args.Result.
		/// </summary>
		public static void DoMetrics(object sender,
			WorkloadMetricArgs args)
		{
			args.Result = CSLAUtils.Session.Session2.Instance().GetList(new WorkloadMetricResultList.Criteria(args.Progress, args.WorkloadMetricIDs, args.PersonFilterValue, args.DepartmentFilterValue, args.GroupFilterValue, args.DateFilterValue, args.SearchCriteria, args.MetricType)) as WorkloadMetricResultList;
		}

		/// <summary>
		/// Completion callback for the delegate started by GetWorkloadMetricResultList2; it turns
		/// the outcome into event args and passes them on to the caller's callback.
		/// </summary>
		public static void DoMetricsCompleted(IAsyncResult asyncResult)
		{
			AsyncResult result = (AsyncResult) asyncResult; 
			// get the Delegate that was executed. 
			WorkloadMetricDelegate del = (WorkloadMetricDelegate) result.AsyncDelegate; 
			// retrieve the arguments
			WorkloadMetricArgs args = (WorkloadMetricArgs) asyncResult.AsyncState;

			object returnValue = null;
			Exception funcError = null;

			try
			{
				// EndInvoke rethrows any exception thrown inside DoMetrics, which is caught below
				// and passed on as the event's Error with a null result.
				del.EndInvoke(asyncResult);
				returnValue = args.Result;
			}
			catch (Exception error)
			{
				funcError = error;
			}

			// Cancel is always false here; the callback receives a single
			// WorkloadMetricsCompletedEventArgs as its argument array.
			OblaVo.Utilities.ThreadUtils.ThreadUtils.ProcessDelegate(args.CompletionCallback, args.Control, new object[]{new WorkloadMetricsCompletedEventArgs(returnValue, funcError, false)});
		}
        #endregion Initialization

        #region Factory methods

		/// <summary>
		/// Data portal entry point; criteria is expected to be this class's private Criteria.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
        {
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				// The finally closes the connection even when Fetch throws, before the using block
				// disposes it.
				try
				{
					Fetch(conn, criteria as Criteria);
				}
				finally
				{
					conn.Close();
				}
			}
        }

		/// <summary>
		/// Runs every requested metric on one connection and folds each metric's rows into its
		/// Metric's MetricResult.
		/// </summary>
		private void Fetch(IDbConnection conn, Criteria criteria)
		{
			AdoHelper helper = AdoHelper.CreateHelper(Provider);

			UpdateWorkloadProgress(criteria, "Retrieving Workload Metrics", 0);
			// Loads the metric definitions with an empty condition; they are used to validate IDs
			// and to look each one up by ID below.
			WorkloadMetricList workloadMetricList = WorkloadMetricList.GetWorkloadMetricList(new OblaVo.Filters.Conditions.SimpleCondition());
			
			// max is read before ValidateMetricIDList removes entries, so the progress maximum
			// counts the IDs as requested.
			int max = criteria.mWorkloadMetrics.Count;
			int current = 0;
			InitializeWorkloadProgress(criteria, max);
			
			// Changes criteria.mWorkloadMetrics in place; after this every remaining ID exists in
			// workloadMetricList and has the requested type, so the ItemByID cast below finds a
			// definition.
			ValidateMetricIDList(criteria.mWorkloadMetrics, criteria.mWorkloadMetricType, workloadMetricList);

			// Routing state and the catch-all user ID are fetched once from the application server
			// and used for every metric.
			string userConnectionID = IdentityUtils.GetCurrentUserConnectionID();
			bool routingEnabled = ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(userConnectionID);
			int unroutedUserID = ApplicationServerClientProxy.DefaultInstance().GetOccurrenceCatchAllUserID(userConnectionID);
			
			foreach (int workloadMetricID in criteria.mWorkloadMetrics)
			{
				WorkloadMetric workloadMetric = (WorkloadMetric) workloadMetricList.ItemByID(workloadMetricID);
				UpdateWorkloadProgress(criteria, workloadMetric.Title, current++);
				// List is locked by default; it is unlocked only to clear it, so each metric
				// starts with an empty row set.
				Locked = false;
				List.Clear();
				Locked = true;
				// Fills List with this metric's rows and returns the Metric it registered in
				// MetricList.
				Metric metric = RunWorkloadMetric(conn, helper, workloadMetric, criteria, routingEnabled, unroutedUserID);
				foreach (WorkloadMetricResult result in List)
				{
					WorkloadMetricResultType metricResultType = result.MetricResultType;
					switch(metricResultType)
					{
						// Each Simple row replaces MetricResult, so with several rows the last
						// row's GroupCount is kept.
						case WorkloadMetricResultType.Simple:
							metric.MetricResult = new SimpleMetricResult(result.GroupCount);	        	
						break;
						// The group result is created on the first row and each row adds one
						// (GroupID, GroupDescription, GroupCount) entry.
						case WorkloadMetricResultType.SimpleGroup:
							if(metric.MetricResult == null)
							{
								metric.MetricResult = new SimpleGroupMetricResult();
							}
							ISimpleGroupMetricResult groupResult = metric.MetricResult as ISimpleGroupMetricResult;
							if(workloadMetric.IsGrouped)
							{
								groupResult.GroupMetricResultDataList.Add(result.GroupID,
																	result.GroupDescription,
																	result.GroupCount);
							}
							else
							{
								groupResult.GroupMetricResultDataList.Add(result.GroupID,
																	result.GroupDescription,
																	result.GroupCount);
							}
						break;
						// Each row adds or looks up its group through the compound list's Add,
						// then adds its subgroup with MetricCount under that group.
						case WorkloadMetricResultType.ComplexGroup:
							if(metric.MetricResult == null)
							{
								metric.MetricResult = new ComplexGroupMetricResult();
							}
							IComplexGroupMetricResult complexResult = metric.MetricResult as IComplexGroupMetricResult;
							ICompoundGroupMetricResultData compGroup = complexResult.CompoundGroupMetricResultDataList.Add(result.GroupID,
																			result.GroupDescription);
							compGroup.GroupMetricResultDataList.Add(result.SubGroupID,
																	result.SubGroupDescription,
																	result.MetricCount);	        	
						break;	        
					}   
				}
			}
		}
		
		/// <summary>
		/// Registers a Metric for the ID in MetricList before running SQL, then reads the rows into
		/// List through Fetch(reader, metric).
		/// </summary>
		private Metric RunWorkloadMetric(IDbConnection conn, AdoHelper helper, WorkloadMetric workloadMetric, Criteria criteria, bool routingEnabled, int unroutedUserID)
		{
			Metric metric;
			metric = MetricList.Add(workloadMetric.ID);
			string sql = GetWorkloadMetricSQL(workloadMetric, criteria, routingEnabled, unroutedUserID);

			using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
			{
				Fetch(reader, metric);
			}

			return metric;
		}

		/// <summary>
		/// Routed SQL is used only for the eight IDs listed and only when routing is enabled; all
		/// other cases, including those IDs with routing off, go to the unrouted builder.
		/// </summary>
		private string GetWorkloadMetricSQL(WorkloadMetric workloadMetric, Criteria criteria, bool routingEnabled, int unroutedUserID)
		{
			if ((workloadMetric.ID == 420 || workloadMetric.ID == 421 || workloadMetric.ID == 500 || workloadMetric.ID == 501 || workloadMetric.ID == 502 || workloadMetric.ID == 503 || workloadMetric.ID == 520 || workloadMetric.ID == 521) && routingEnabled)
			{
				return GetWorkloadMetricSQLRouted(workloadMetric.ID, criteria, routingEnabled, unroutedUserID);
			}
			else
			{
				return GetWorkloadMetricSQLUnrouted(workloadMetric, criteria);
			}
		}

		/// <summary>
		/// Called only with routingEnabled true and one of the eight routed IDs, so the default
		/// branch handles 502, 503, 520 and 521.
		/// </summary>
		private static string GetWorkloadMetricSQLRouted(int workloadMetricID, Criteria criteria, bool routingEnabled, int unroutedUserID)
		{
			switch (workloadMetricID)
			{
				case 420:
					// The four IDs handled here get their template with the markers of the chosen
					// filter removed, through PrepareFilterRouted.
					return PrepareFilterRouted(Strings.WorkloadMetric420Unfiltered, criteria);				
				case 421:
					return PrepareFilterRouted(Strings.WorkloadMetric421Unfiltered, criteria);	
								
				case 500:
					return PrepareFilterRouted(Strings.WorkloadMetricGrouped420, criteria);			
				case 501:
					return PrepareFilterRouted(Strings.WorkloadMetricGrouped421, criteria);				
				default:
					// The checked user is the person filter when one is set, otherwise the current
					// user; a non-numeric person value makes int.Parse throw FormatException.
					int currentUserID = IdentityUtils.GetCurrentUserID();
					currentUserID = criteria.mPersonFilterValue == null ? currentUserID : int.Parse(criteria.mPersonFilterValue.ToString());
					// The fixed templates are returned when the checked user is the catch-all
					// user, or when no person, department or group filter is set.
					if ((currentUserID == unroutedUserID) || ((criteria.mPersonFilterValue == null && criteria.mDepartmentFilterValue == null && criteria.mGroupFilterValue == null) && routingEnabled))
					{
						switch (workloadMetricID)
						{
							case 520:				
								return Strings.WorkloadMetric520;
							case 521:				
								return Strings.WorkloadMetric521;
								
							case 502:			
								return Strings.WorkloadMetricGrouped520;
							case 503:			
								return Strings.WorkloadMetricGrouped521;
						}
					}
					// Otherwise the grouped IDs get a query that returns no rows, and the others
					// get a single row holding 0.
					if (workloadMetricID == 500 || workloadMetricID == 501 || workloadMetricID == 502 || workloadMetricID == 503)
					{
						return "SELECT 0 WHERE 1 = 0";
					}
					else
					{
						return "SELECT 0";
					}
			}
		}

		/// <summary>
		/// IDs with special handling return fixed or template SQL straight away; all others are
		/// built from the metric's context, fields and filter.
		/// </summary>
		private string GetWorkloadMetricSQLUnrouted(WorkloadMetric workloadMetric, Criteria criteria)
		{
			switch (workloadMetric.ID)
			{
				//	incident routed countings
				case 500:
					return Strings.WorkloadMetric420UnroutedUngrouped;

				case 501:
					return Strings.WorkloadMetric421UnroutedUngrouped;

				// With routing off, IDs 502 and 503 return no rows and 520 and 521 return a single
				// zero row.
				case 502: //	Grouping by unrouted is not supported at this time
				case 503: //	Grouping by unrouted is not supported at this time
					return "SELECT 0 WHERE 1 = 0";

				case 520:
				case 521:
					return "SELECT 0";

				case 555:
					// The person filter is parsed to an int through ToFilterID; a null filter
					// leaves the placeholder formatted with null.
					return string.Format(Strings.WorkloadMetric555_PersonDirectReporters, ToFilterID(criteria.mPersonFilterValue));

				case 600:
					return Get600Metric(criteria);

				case 601:
					return Get601Metric(criteria);

				case 604:
					return Get604Metric(criteria);
			}
			// The context names the business object the query runs against; GetContext returns an
			// empty string for key 0 and for unknown keys.
			string context = GetContext(workloadMetric.ContextModuleKey, workloadMetric.RegisterViewType, workloadMetric.PersonFilter);
			OblaVo.QueryBuilder.FieldCollection fields = new OblaVo.QueryBuilder.FieldCollection();

			PrepareFields(fields, workloadMetric);

			OblaVo.Filters.Conditions.Conjunction filter = new OblaVo.Filters.Conditions.Conjunction();
			PrepareFilter(filter, workloadMetric, criteria);

			// SQLBuilder turns the context, the conjunction of conditions and the field list into
			// one SQL statement.
			string sql = SQLBuilder.BuildSql(context, filter, fields);

			// Only metric 371 post-processes the built SQL.
			switch (workloadMetric.ID)
			{
				case 371:
					return Get371Metric(sql);
				default:
					return sql;
			}
		}

		/// <summary>
		/// Appends a revision check inside the final closing parenthesis of the built statement.
		/// </summary>
		private static string Get371Metric(string sql)
		{
			// Removes every trailing ')' and one is added back after the EXISTS clause; for
			// example "... WHERE (X = 1)" becomes "... WHERE (X = 1 AND EXISTS(...)" followed by a
			// newline and ")".
			sql = sql.TrimEnd(')');
			
			sql = string.Format("{0} AND EXISTS(SELECT ID FROM [Revision] WHERE [DocumentID] = N1.[ID] AND [StatusID] != '2'){1})", sql, System.Environment.NewLine);

			return sql;
		}

		/// <summary>
		/// Picks the narrowest filter set, person before department before group, and otherwise the
		/// unfiltered template.
		/// </summary>
		private static string Get600Metric(Criteria criteria)
		{
			// The value must be a boxed int greater than zero; a string "5" fails "is int" and
			// falls through to the next filter.
			if (criteria.mPersonFilterValue is int && int.Parse(criteria.mPersonFilterValue.ToString()) > 0)
			{
				return string.Format(Strings.WorkloadMetric600_User, criteria.mPersonFilterValue);
			}
			else
			{
				if (criteria.mDepartmentFilterValue is int && int.Parse(criteria.mDepartmentFilterValue.ToString()) > 0)
				{
					return string.Format(Strings.WorkloadMetric600_Department, criteria.mDepartmentFilterValue);
				}
				else
				{
					if (criteria.mGroupFilterValue is int && int.Parse(criteria.mGroupFilterValue.ToString()) > 0)
					{
						return string.Format(Strings.WorkloadMetric600_Group, criteria.mGroupFilterValue);
					}
					else
					{
						return Strings.WorkloadMetric600;
					}
				}
			}
		}

		/// <summary>
		/// Same precedence and int check as Get600Metric, using the 601 templates.
		/// </summary>
		private static string Get601Metric(Criteria criteria)
		{
			if (criteria.mPersonFilterValue is int && int.Parse(criteria.mPersonFilterValue.ToString()) > 0)
			{
				return string.Format(Strings.WorkloadMetric601_User, criteria.mPersonFilterValue);
			}
			else
			{
				if (criteria.mDepartmentFilterValue is int && int.Parse(criteria.mDepartmentFilterValue.ToString()) > 0)
				{
					return string.Format(Strings.WorkloadMetric601_Department, criteria.mDepartmentFilterValue);
				}
				else
				{
					if (criteria.mGroupFilterValue is int && int.Parse(criteria.mGroupFilterValue.ToString()) > 0)
					{
						return string.Format(Strings.WorkloadMetric601_Group, criteria.mGroupFilterValue);
					}
					else
					{
						return Strings.WorkloadMetric601;
					}
				}
			}
		}

		/// <summary>
		/// Same precedence and int check as Get600Metric, using the 604 templates.
		/// </summary>
		private static string Get604Metric(Criteria criteria)
		{
			if (criteria.mPersonFilterValue is int && int.Parse(criteria.mPersonFilterValue.ToString()) > 0)
			{
				return string.Format(Strings.WorkloadMetric604_User, criteria.mPersonFilterValue);
			}
			else
			{
				if (criteria.mDepartmentFilterValue is int && int.Parse(criteria.mDepartmentFilterValue.ToString()) > 0)
				{
					return string.Format(Strings.WorkloadMetric604_Department, criteria.mDepartmentFilterValue);
				}
				else
				{
					if (criteria.mGroupFilterValue is int && int.Parse(criteria.mGroupFilterValue.ToString()) > 0)
					{
						return string.Format(Strings.WorkloadMetric604_Group, criteria.mGroupFilterValue);
					}
					else
					{
						return Strings.WorkloadMetric604;
					}
				}
			}
		}

		/// <summary>
		/// Builds an AND of the metric's own condition, the search criteria and whichever person,
		/// department, group and date filters apply to this metric.
		/// </summary>
		private static void PrepareFilter(OblaVo.Filters.Conditions.Conjunction filter, WorkloadMetric workloadMetric, Criteria criteria)
		{
            filter.Add(workloadMetric.Condition);
            filter.Add(criteria.mSearchCriteria);
			// A filter value is used only when the metric names the field to apply it to; an empty
			// field name skips it.
			if (criteria.mPersonFilterValue != null && workloadMetric.PersonFilter != "")
			{
				filter.Add(new OblaVo.Filters.Conditions.SimpleCondition(workloadMetric.PersonFilter, '=', criteria.mPersonFilterValue)
				{ DataType = OblaVo.Metadata.DataType.ForeignKey });
            }
			if (criteria.mDepartmentFilterValue != null && workloadMetric.DepartmentFilter !="")
			{
				filter.Add(new OblaVo.Filters.Conditions.SimpleCondition(workloadMetric.DepartmentFilter, OblaVo.Filters.Conditions.Operator.FilterDepartmentEfective, criteria.mDepartmentFilterValue)
				{ DataType = OblaVo.Metadata.DataType.EnumListText });
            }
			// The group filter field is built from PersonFilter, so a metric with no person field
			// gets no group condition.
			if (criteria.mGroupFilterValue != null && workloadMetric.PersonFilter != "")
			{
				// For example "Owner.ID" loses its ".ID" and becomes "Owner.PersonGroup.GroupID";
				// "Owner" becomes "Owner.PersonGroup.GroupID" too.
				string groupFilter = workloadMetric.PersonFilter;
				if (groupFilter.EndsWith(".ID"))
				{
					groupFilter = groupFilter.Substring(0, groupFilter.Length - 3);
				}
				groupFilter = groupFilter + ".PersonGroup.GroupID";
				filter.Add(new OblaVo.Filters.Conditions.SimpleCondition(groupFilter, '=', criteria.mGroupFilterValue)
				{ DataType = OblaVo.Metadata.DataType.ForeignKey });
            }
			if (workloadMetric.DateFilter != string.Empty && criteria.mDateCondition != null)
			{
				// Works on a clone so that changing the field name and values does not alter the
				// criteria's condition, which is reused for every metric; a condition that is not
				// a SimpleCondition is skipped.
				OblaVo.Filters.Conditions.SimpleCondition condition = criteria.mDateCondition.Clone() as OblaVo.Filters.Conditions.SimpleCondition;
				if (condition != null)
				{
					condition.FieldName = workloadMetric.DateFilter;
					condition.DataType = OblaVo.Metadata.DataType.DateTime;
					if (workloadMetric.ID == WorkloadMetricResultList.CMandatoryIncidentMetricID)
					{
						int reactionTime, reactionTimeUOM;
						ApplicationServerClientProxy.DefaultInstance().GetIncidentReactionTime(IdentityUtils.GetCurrentUserConnectionID(), out reactionTime, out reactionTimeUOM);
						// The reaction time is turned into hours: 2 Days gives 48, while 5 in any
						// other unit stays 5.
						int hours = (reactionTimeUOM == (int)TimeUOMType.Days) ? (reactionTime * 24) : reactionTime;

						// A period value is converted first; otherwise a non-null Tag makes the
						// condition start from the current time.
						if (condition.Values[0] is OblaVo.Utilities.Period)
						{
							DateConditionUtils.ConvertPeriod(condition);
						}
						else if (condition.Tag != null) //if this is because of from history, then use CurrentTime
						{
							condition.Values[0] = DateTime.Now;
						}
						// The hour offset is then applied to the condition's values through
						// DateConditionUtils.ConvertValues.
						DateConditionUtils.ConvertValues(condition, hours);
					}
					filter.Add(condition);
				}
			}
		}
        /// <summary>
        /// Removes the marker text of the first non-null filter, person before department before
        /// group, and formats the template with that filter's parsed ID; with no filter the
        /// template is returned untouched.
        /// </summary>
        private static string PrepareFilterRouted(string sql, Criteria criteria)
        {
            if (criteria.mPersonFilterValue != null)
            {
				return string.Format(sql.Replace("-- Person Filter Value --", string.Empty), ToFilterID(criteria.mPersonFilterValue));
            }
            else if (criteria.mDepartmentFilterValue != null)
            {
				return string.Format(sql.Replace("-- Department Filter Join --", string.Empty).Replace("-- Department Filter Value --", string.Empty), ToFilterID(criteria.mDepartmentFilterValue));
            }
            else if (criteria.mGroupFilterValue != null)
            {
				return string.Format(sql.Replace("-- Group Filter Join --", string.Empty).Replace("-- Group Filter Value --", string.Empty), ToFilterID(criteria.mGroupFilterValue));
            }
            else
            {
                return sql;
            }
        }

		/// <summary>
		/// Null stays null; any other value is parsed from its ToString into a boxed int, and
		/// non-numeric text throws FormatException.
		/// </summary>
		private static object ToFilterID(object filterValue)
		{
			if (filterValue == null)
			{
				return null;
			}
			return int.Parse(filterValue.ToString());
		}
        /// <summary>
        /// Field order is group fields, then drill fields, then the count field, which always comes
        /// last.
        /// </summary>
        private static void PrepareFields(OblaVo.QueryBuilder.FieldCollection fields, WorkloadMetric workloadMetric)
		{
			if (workloadMetric.IsGrouped)
			{
				foreach (OblaVo.QueryBuilder.Field field in workloadMetric.GroupElement)
				{
					fields.Add(field);
				}
			}
			if (workloadMetric.IsDrilled)
			{
				foreach (OblaVo.QueryBuilder.Field field in workloadMetric.DrillElement)
				{
                    fields.Add(field);
				}
			}
			// The count field is copied from the metric's CountElement, so setting Summary does
			// not change the definition.
			OblaVo.QueryBuilder.Field countElement = new OblaVo.QueryBuilder.Field(workloadMetric.CountElement);
			countElement.Summary = workloadMetric.CountFieldSummary;
			fields.Add(countElement);
		}

        /// <summary>
        /// Removes IDs that have no definition or whose type differs from metricType; an entry that
        /// is not an int throws InvalidCastException.
        /// </summary>
        private static void ValidateMetricIDList(IList metricIDList, WorkloadMetricType metricType, BacchusRootCollectionBase metricList)
        {
            // Walks backwards so RemoveAt never shifts an entry not yet visited: with [5, 7, 9]
            // and 7 unknown, i=2 keeps 9, i=1 removes 7, leaving [5, 9].
            for (int i=metricIDList.Count - 1; i>=0; i--)
            {
                int id =(int)metricIDList[i];
                WorkloadMetric workloadMetric = metricList.ItemByID(id) as WorkloadMetric;
                if (workloadMetric == null)
                {
                    metricIDList.RemoveAt(i);
                } else if (workloadMetric.WorkloadMetricType != metricType)
                {
                    metricIDList.RemoveAt(i);
                }
            }
        }

		/// <summary>
		/// A null progress sink is skipped, and OperationException from the sink is ignored so that
		/// the fetch continues.
		/// </summary>
		private static void InitializeWorkloadProgress(Criteria criteria, int progressMax)
		{
			try
			{
				if (criteria.mProgress != null)
				{
					criteria.mProgress.InitializeProgress(progressMax);
				}
			}
			catch (Belikov.GenuineChannels.OperationException)
			{
			}
		}

		/// <summary>
		/// Same guards as InitializeWorkloadProgress; the value returned by UpdateProgress is
		/// assigned to a local and nothing else.
		/// </summary>
		private static void UpdateWorkloadProgress(Criteria criteria, string progressString, int progress)
		{
			try
			{
				if (criteria.mProgress != null)
				{
					bool cancel = criteria.mProgress.UpdateProgress(progressString, progress);
				}
			}
			catch (Belikov.GenuineChannels.OperationException)
			{
			}
		}

		/// <summary>
		/// Appends one WorkloadMetricResult per reader row to List, unlocking only while adding.
		/// </summary>
		private void Fetch(SafeDataReader reader, Metric metric)
		{
            Locked = false;
            try
            {
                while (reader.Read())
                {
                    List.Add(WorkloadMetricResult.GetWorkloadMetricResult(reader));
                }
            }
            finally
            {
                // The finally closes the reader and relocks List even if building a row throws.
                reader.Close();
                Locked = true;
            }
		}

		/// <summary>
		/// Returns the name of the bo to query for a given bo key.
		/// </summary>
		private string GetContext(int moduleKey, int registerContext, string personFilter = null)
		{
			// Maps module key and register type to the business object name that SQLBuilder
			// queries.
			switch (moduleKey)
			{
				case 0:		//	Workloadmetric
					return string.Empty;

				case 1:		//Incident
					switch (registerContext)
					{
						case 2:			//Stage
							return "IncidentStage";

						case 3:			//Stage Action
							return "IncidentStageAction";
						default:
							// An incident person filter that refers to WizardFieldDefinition
							// switches the context to WizardTemplate.
							if (!string.IsNullOrEmpty(personFilter) && personFilter.Contains("WizardFieldDefinition"))
							{
								return "WizardTemplate";
							}
							else
							{
								return "Incident";
							}
					}
				case 2:		//Audit
					return "Audit";

				case 3:		//Document
					if (registerContext == 5) //Change Request
					{
						return "ChangeRequest";
					}
					else
					{
						return "Document";
					}

				case 4:		//Customer
					return "Customer";

				case 5:		//Person
					if (registerContext == 2) //Training Event
					{
						return "PersonTrainingEvent";
					}
					else
					{
						return "Person";
					}

				case 6:		//Supplier
					return "Supplier";

				case 8:		//Customer Evaluation
					return "Person";

				case 10:	//Equipment
					if (registerContext == 2) //Maintenance
					{
						return "ActivityItem";
					}
					else
					{
						return "EquipmentItem";
					}

				case 11:	//Training Events
					if(registerContext == 2)//Training Course
					{
						return "TrainingEventTemplate";
					}
					else
					{
						return "TrainingEvent";
					}

				case 13:	//Occurrence
					return "Occurrence";

				case 15:	//Occurrence Incident
					return "OccurrenceIncident";

				default:
					return string.Empty;
			}
		}
		#endregion Fetch

		#region Nested Classes

		/// <summary>
		/// Serializable fetch parameters sent through the data portal; its fields are public so the
		/// static helpers can read them directly.
		/// </summary>
		[Serializable()]
		private class Criteria:  CriteriaBase
		{
			public System.Collections.ArrayList mWorkloadMetrics;
			public object mPersonFilterValue;
			public object mDepartmentFilterValue;
			public object mGroupFilterValue;
            public OblaVo.Filters.Conditions.Condition mDateCondition;
            public OblaVo.Filters.Conditions.Condition mSearchCriteria;
			public WorkloadMetricType mWorkloadMetricType;
			public OblaVo.Utilities.IProgress mProgress;

			public Criteria(OblaVo.Utilities.IProgress progress,
							System.Collections.ArrayList workloadMetrics,
							object personFilterValue,
							object departmentFilterValue,
							object groupFilterValue,
							OblaVo.Filters.Conditions.Condition dateCondition,
                            OblaVo.Filters.Conditions.Condition searchCriteria,
							WorkloadMetricType metricType) : base(typeof(WorkloadMetricResultList))
			{
				// Copies the IDs into a new list so that ValidateMetricIDList removes entries from
				// this copy and not from the caller's list; a null list makes AddRange throw
				// ArgumentNullException.
				mWorkloadMetrics = new ArrayList();
				mWorkloadMetrics.AddRange(workloadMetrics);
				mPersonFilterValue = personFilterValue;
				mDepartmentFilterValue = departmentFilterValue;
				mGroupFilterValue = groupFilterValue;
                mDateCondition = dateCondition;
                mSearchCriteria = searchCriteria;
				mWorkloadMetricType = metricType;
				mProgress = progress;
			}
		}

		#endregion Nested Classes
	}
}
