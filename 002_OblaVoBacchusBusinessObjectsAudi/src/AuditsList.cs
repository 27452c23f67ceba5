/*
 * Holds a list of Audit objects fetched by a filter condition, with read access narrowed to what
 * the current user may view. A fetch runs through DataPortal_Fetch and Fetch. The condition is
 * restricted by security rules, turned into SQL, and each viewable row becomes an Audit, either
 * all at once or in pages handed to a callback. Recurring audits are expanded into occurrences by
 * RecurringAuditsHelper, which uses the saved search condition and a static cache of audit numbers
 * shared by every instance. The list stays current by registering with each series audit to get
 * their "EndUpdate" notifications, and with the "Audit" channel to get "Deleted" events.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using GotDotNet.ApplicationBlocks.Data;
using Observer;

using CSLA;
using CSLA.Server;
using CSLA.Data;

using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Audits.Utils;
using OblaVo.CommonInterfaces;
using OblaVo.Utilities;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable()]
	[OblaVo.Bacchus.BusinessObjects.Attributes.ItemType(typeof(Audit))]
	public class AuditsList : BacchusRootCollectionBase, ICalculateColumnData, ISecurableList
	{
		#region Properties

		/// <summary>
		/// The field list is not serialized; SelectProperties rebuilds it on first use after
		/// deserialization.
		/// </summary>
		[NonSerialized]
		private QueryBuilder.FieldCollection mSelectProperties;
		/// <summary>
		/// These are the series audits this list is registered with as an observer; Dispose
		/// unregisters them all.
		/// </summary>
		private ArrayList mSeriesAudits = new ArrayList();
		/// <summary>
		/// This is the user's unmodified search condition, passed to RecurringAuditsHelper whenever
		/// occurrences are generated or updated.
		/// </summary>
		private Condition mSearchCondition;

		public Audit this[int index]
		{
			get
			{
				return List[index] as Audit;
			}
		}

		/// <summary>
		/// Duplicates are skipped through a linear Equals check. A non-recurring audit's number is
		/// added to the shared number cache only when the cache is already loaded and lacks that
		/// number.
		/// </summary>
		public void Add(Audit item)
		{
			if (!Contains(item))
			{
				List.Add(item);

                if (auditsNumberList != null && !auditsNumberList.Contains(item.Number)
                    && !item.IsRecurring)
                {
                    auditsNumberList.Add(item.Number);
                }
            }
		}

		/// <summary>
		/// Removing an audit also drops its number from the shared cache, if the cache is loaded.
		/// </summary>
		public void Remove(Audit item)
		{
			if (Contains(item))
			{
				List.Remove(item);

                if (auditsNumberList != null && auditsNumberList.Contains(item.Number))
                {
                    auditsNumberList.Remove(item.Number);
                }
            }
		}

        public QueryBuilder.FieldCollection SelectProperties
        {
            get
            {
                if (null == mSelectProperties)
                {
                    mSelectProperties = GetSelectProperties();
                }

                return mSelectProperties;
            }
        }

        /// <summary>
        /// Registering makes the series audit's notifications reach OnNotification; the Contains
        /// check keeps it from being registered twice.
        /// </summary>
        public void AddSeriesAudit(Audit seriesAudit)
        {
            if (!mSeriesAudits.Contains(seriesAudit))
            {
                mSeriesAudits.Add(seriesAudit);
                seriesAudit.Register(this);
            }
        }

        public void RemoveSeriesAudit(Audit seriesAudit)
        {
            if (mSeriesAudits.Contains(seriesAudit))
            {
                mSeriesAudits.Remove(seriesAudit);
                seriesAudit.Unregister(this);
            }
        }

		/// <summary>
		/// Overwrites the slot directly, with no duplicate check and no update of the number cache.
		/// </summary>
		public void Replace(int index, Audit newAudit)
		{
            List[index] = newAudit;
		}

		/// <summary>
		/// Copies the series registrations and the search condition, but not the items themselves.
		/// </summary>
		public void ApplySeriesAudits(AuditsList audits)
		{
			foreach (Audit a in audits.mSeriesAudits)
			{
				AddSeriesAudit(a);
			}

			mSearchCondition = audits.mSearchCondition;
		}
 
        // This code returns the properties that would be used to query the database.
        private QueryBuilder.FieldCollection GetSelectProperties()
		{
			QueryBuilder.FieldCollection properties = new QueryBuilder.FieldCollection();

			properties.Add(new QueryBuilder.Field("Audit.ID"));
			properties.Add(new QueryBuilder.Field("Audit.AuditCategoryID"));
			properties.Add(new QueryBuilder.Field("Audit.AuditCategoryID.CalculatedPath"));
			properties.Add(new QueryBuilder.Field("Audit.Number"));
			properties.Add(new QueryBuilder.Field("Audit.Title"));
			properties.Add(new QueryBuilder.Field("Audit.BaselineStartDate"));
			properties.Add(new QueryBuilder.Field("Audit.BaselineEndDate"));
			properties.Add(new QueryBuilder.Field("Audit.BaselineDuration"));
			properties.Add(new QueryBuilder.Field("Audit.BaselineDurationUnitID"));
			properties.Add(new QueryBuilder.Field("Audit.BaselineDurationUnitID.Name"));
			properties.Add(new QueryBuilder.Field("Audit.ScheduledStartDate"));
			properties.Add(new QueryBuilder.Field("Audit.ScheduledEndDate"));
			properties.Add(new QueryBuilder.Field("Audit.ScheduledDuration"));
			properties.Add(new QueryBuilder.Field("Audit.ScheduledDurationUnitID"));
			properties.Add(new QueryBuilder.Field("Audit.ScheduledDurationUnitID.Name"));
			properties.Add(new QueryBuilder.Field("Audit.ActualStartDate"));
			properties.Add(new QueryBuilder.Field("Audit.ActualEndDate"));
			properties.Add(new QueryBuilder.Field("Audit.ActualDuration"));
			properties.Add(new QueryBuilder.Field("Audit.ActualDurationUnitID"));
			properties.Add(new QueryBuilder.Field("Audit.ActualDurationUnitID.Name"));
			properties.Add(new QueryBuilder.Field("Audit.AgreedOnDate"));
			properties.Add(new QueryBuilder.Field("Audit.AgreedByPersonID"));
			properties.Add(new QueryBuilder.Field("Audit.AgreedByPersonID.FullName"));
			properties.Add(new QueryBuilder.Field("Audit.FindingsCompleteDate"));
			properties.Add(new QueryBuilder.Field("Audit.ClosedDate"));
			properties.Add(new QueryBuilder.Field("Audit.ClosedByPersonID"));
			properties.Add(new QueryBuilder.Field("Audit.ClosedByPersonID.FullName"));
            properties.Add(new QueryBuilder.Field("Audit.UserDefinedField1ID"));
            properties.Add(new QueryBuilder.Field("Audit.UserDefinedField1ID.CalculatedPath"));
            properties.Add(new QueryBuilder.Field("Audit.UserDefinedField2ID"));
            properties.Add(new QueryBuilder.Field("Audit.UserDefinedField2ID.CalculatedPath"));
            properties.Add(new QueryBuilder.Field("Audit.StatusID"));
			properties.Add(new QueryBuilder.Field("Audit.StatusID.Name"));
			properties.Add(new QueryBuilder.Field("Audit.Overview"));
			properties.Add(new QueryBuilder.Field("Audit.SeriesInfo"));
			properties.Add(new QueryBuilder.Field("Audit.TargetDate"));
			properties.Add(new QueryBuilder.Field("Audit.CreatedByPersonID"));
			properties.Add(new QueryBuilder.Field("Audit.Version"));
			properties.Add(new QueryBuilder.Field("Audit.TitleSource"));
			properties.Add(new QueryBuilder.Field("Audit.SeriesBehaviour"));

			return properties;
		}


		/// <summary>
		/// Merges a freshly fetched list into this one. A non-AuditsList or empty list is ignored.
		/// Occurrences are generated in the incoming list first, then its series registrations and
		/// items are moved over, with Add dropping duplicates. The incoming list is disposed even
		/// if a step fails, which clears it and unregisters it from its series audits.
		/// </summary>
		public override void ApplyList(RootCollectionBase collection)
		{
			if (collection is AuditsList == false)
				return;
			AuditsList temp = collection as AuditsList;

			if (temp.Count == 0)
				return;
			try
			{
				BeginUpdate();

				mSearchCondition = temp.mSearchCondition;

				RecurringAuditsHelper.GenerateOccurrences(temp, temp.mSearchCondition, GetAuditsNumberList());

				foreach(Audit audit in temp.mSeriesAudits)
				{
					mSeriesAudits.Add(audit);
					audit.Register(this);
				}

				foreach (Audit t in temp)
				{
					Add(t);
				}

				EndUpdate();

				OnDataLoaded(EventArgs.Empty);
			}
			finally
			{
				temp.Dispose();
			}
		}

		/// <summary>
		/// Linear scan using Audit.Equals, so every Add costs one pass over the list.
		/// </summary>
		public bool Contains(Audit item)
		{
			foreach (Audit a in List)
			{
				if (a.Equals(item))
					return true;
			}

			return false;
		}

		public bool Contains(int id)
		{
			foreach (Audit a in List)
			{
				if (a.ID.Equals(id))
					return true;
			}

			return false;
		}
        #endregion

		#region Constructors
		/// <summary>
		/// Each construction resets the static number cache to null, so the next
		/// GetAuditsNumberList call reloads it.
		/// </summary>
		protected AuditsList()
		{
             auditsNumberList = null;
        }

        #endregion

		#region New

		/// <summary>
		/// Joining the "Audit" channel is what delivers the "Deleted" events to
		/// OnChannelNotification.
		/// </summary>
		public static AuditsList NewAuditsList()
		{
            auditsNumberList = null;
            AuditsList list = new AuditsList();
            list.RegisterToChannel("Audit");
			return list;
		}
		#endregion

		#region Get

		/// <summary>
		/// The session resolves Criteria through DataPortal_Fetch, which sets mSearchCondition.
		/// Occurrences are then generated here with no number list.
		/// </summary>
		public static AuditsList GetAuditsList(Condition condition)
		{
			AuditsList list = Session2.Instance().GetList(new Criteria(condition)) as AuditsList;
            list.RegisterToChannel("Audit");
            RecurringAuditsHelper.GenerateOccurrences(list, list.mSearchCondition, null);
			return list;
		}

        /// <summary>
        /// This static cache is shared by all instances; null means not loaded yet.
        /// </summary>
        static private List<string> auditsNumberList;

        /// <summary>
        /// Loads the distinct audit numbers once and serves the cached list afterwards. If loading
        /// fails the cache stays null, this returns null, and the next call tries again.
        /// </summary>
        public List<string> GetAuditsNumberList()
        {
            if (auditsNumberList != null)
                return auditsNumberList;

            try
            {
                AuditNumbersCollection col = Session2.Instance().GetList(new AuditNumbersCollection.Criteria()) as AuditNumbersCollection;
                auditsNumberList = col.AuditNumbers.Distinct().ToList();
            }
            catch
            {
                auditsNumberList = null;
            }

            return auditsNumberList;
        }

		/// <summary>
		/// The paging methods pass Criteria to the session, which sets PagingCallbackObject, so
		/// Fetch takes the FetchPages path.
		/// </summary>
		public static IAsyncResult BeginPageAuditsList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, object state)
		{
			return Session2.Instance().BeginPageList(new Criteria(condition), listPaged, completed, state);
		}

		public static void EndPageAuditsList(IAsyncResult ar)
		{
			Session2.Instance().EndPageList(ar);
		}

		public static void PageAuditsList(Condition condition, ListPagedCallback listPaged, object state)
		{
			Session2.Instance().PageList(new Criteria(condition), listPaged, state);
		}

		#endregion

		#region Disposing


		/// <summary>
		/// The loop always takes index 0, because each RemoveSeriesAudit call shrinks mSeriesAudits
		/// by one until it is empty.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				Clear();

				while(mSeriesAudits.Count > 0)
				{
					RemoveSeriesAudit(mSeriesAudits[0] as Audit);
				}
			}
		}

		#endregion

		#region Local Notifications

		/// <summary>
		/// Only an "EndUpdate" event that carries a recurring audit makes the helper regenerate
		/// that series' occurrences in this list.
		/// </summary>
		protected override void OnNotification(EventBase evt)
		{
			SimpleEvent se = evt as SimpleEvent;

            if (se.Name.Equals("EndUpdate"))
			{
				Audit audit = se.Value as Audit;

				if (audit.IsRecurring)
				{
					RecurringAuditsHelper.UpdateRecurringAudits(this, audit, mSearchCondition, GetAuditsNumberList());
				}
			}
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Restores the observer link with each series audit after deserialization, so their
		/// notifications reach this list again.
		/// </summary>
		protected override void OnDeserialized()
		{
			foreach(Audit audit in mSeriesAudits)
			{
				audit.Register(this);
			}
		}

		#endregion

		#region Channel

		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent ce = evt as ChannelEvent;
			Audit audit = ce.Value as Audit;

			// A deleted recurring audit that this list tracks as a series has the whole series
			// removed; any other deleted audit is removed on its own.
			if (ce.Name.Equals("Deleted"))
			{
                if (audit.IsRecurring && mSeriesAudits.Contains(audit))
                    RecurringAuditsHelper.RemoveSeries(this, audit);
                else
                    Remove(audit);
			}
		}

		#endregion

		#region Data Access
		/// <summary>
		/// The connection stays open only for the duration of Fetch and is closed even if Fetch
		/// throws.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					Fetch(conn, criteria as CriteriaBase);
				}
				finally
				{
					conn.Close();
				}
			}

		}

		/// <summary>
		/// Only the nested Criteria type is handled; other criteria leave the list empty.
		/// </summary>
		protected virtual void Fetch(IDbConnection conn, CriteriaBase crit)
		{
			PageableCriteriaBase pcrit = crit as PageableCriteriaBase;
			Criteria critUser = crit as Criteria;

			if (critUser != null)
			{
				Condition condition = critUser.mCondition;
                if (!CanViewAll())
                {
                    // Without the static view-all permission, the condition is wrapped with the
                    // user's dynamic-role and rule-based restrictions.
                    condition = ReplaceConditionViewDynamicRoles(condition, IdentityUtils.GetCurrentUserID());
                }

                if (condition == null)
                {
                    condition = new Conjunction();
                }

                // The helper gets a clone, so its rewrite of the condition never alters the user's
                // condition saved at the end.
                condition = RecurringAuditsHelper.UpdateSearchCondition(condition.Clone());

				string select = SQLBuilder.BuildSql("Audit", condition, SelectProperties);
				AdoHelper helper = AdoHelper.CreateHelper(Provider);

                // Loading the rows into a DataTable lets the database reader close before any
                // Audit objects are built.
                DataTable dt = new DataTable();
                using (IDataReader dr = helper.ExecuteReader(conn, CommandType.Text, select))
                {
                    dt.Load(dr);
                }

				using (SafeDataReader reader = new SafeDataReader(dt.CreateDataReader())) // default fetch
				{
					if (pcrit.PagingCallbackObject != null)
					{
						FetchPages(reader, critUser); // fetch pages
					}
					else
					{
						while (reader.Read())
						{
							Audit audit = Audit.GetAudit(reader);

							// Rows the current user cannot view are dropped even after the SQL
							// filter.
							if (audit.CanView)
							{
								List.Add(audit);
							}
						}
					}
				}

				mSearchCondition = critUser.mCondition;
			}
		}
		
		/// <summary>
		/// Sends rows to the callback every PageSize rows counted, viewable or not, so a page can
		/// hold fewer audits. For example, with PageSize 50 and 120 rows, NextPage gets called at
		/// 50 and 100, then once more with the last 20 rows and a count of 120. If the row count is
		/// an exact multiple, that final call gets an empty list.
		/// </summary>
		private void FetchPages(SafeDataReader reader, Criteria crit)
		{
			IDataFetchFeedback callback = crit.PagingCallbackObject;

			bool stop = false;
			int current = 0;
			int step = callback.PageSize;
			
			AuditsList list = new AuditsList();
			list.mSearchCondition = crit.mCondition;

			while (reader.Read() && !stop)
			{
				current++;

                Audit audit = Audit.GetAudit(reader);

				if (audit.CanView)
				{	
					list.Add(audit);
				}

				if ((current) % step == 0)
				{
					callback.NextPage(list, current, ref stop);
					
					list = new AuditsList();
					list.mSearchCondition = crit.mCondition;
				}
			}

			// final calback
			callback.NextPage(list, current, ref stop);
		}

		#endregion

		#region ICalculateColumnData Members

		/// <summary>
		/// Returns false and does no setup; EndCalc is likewise empty.
		/// </summary>
		public bool BeginCalc(object client)
		{
			return false;
		}

		/// <summary>
		/// The data array holds the audit, the month start as a date string, and a status ID. Only
		/// IDs from 0 to 13 are passed to GetAuditStatusInMonth. Any other input, or any exception,
		/// yields null.
		/// </summary>
		public object Calculate(object client, params object[] data)
		{
			try
			{
				Audit audit = data[0] as Audit;
				
				if(audit != null)
				{
					DateTime monthBegin = Convert.ToDateTime(data[1].ToString());
					int auditStatusID = Convert.ToInt32(data[2].ToString());

                    if(auditStatusID >= 0 && auditStatusID <= 13)
					    return audit.GetAuditStatusInMonth(monthBegin, auditStatusID);
				}
			}
			catch
			{
				// swallow exception
			}

			return null;
		}

		public void EndCalc(object client)
		{
		}

		#endregion

        #region ISecurableList members

        public bool CanViewAll()
        {
            return SecurityUtils.HasStaticPermission(SecurableCommandID.Audit_View);
        }

        /// <summary>
        /// If the given user has one or more roles in its list of dynamic roles having view permission
        /// on the Audit page, the condition is built by adding additionnal conditions
        /// to match 1/ all the IDs of the related department allowed 2/ the current person ID.
        /// </summary>
        /// <param name="fetchCondition"> Search condition set by the user</param>
        /// <param name="userID"> The current user ID</param>
        /// <returns> the new Condition for fetching audits.</returns>
        public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            // The result is the user's condition ANDed with one disjunction of every path through
            // which viewing is allowed.
            Conjunction conj = new Conjunction();
            if (fetchCondition != null)
            {
                conj.Add(fetchCondition);
            }

            Disjunction disj = new Disjunction();
            int[] deputors = SecurityClient.GetInstance().GetActiveDeputorIDs(
                IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.Audit_View, IdentityUtils.GetCurrentUserID());
            List<int> deputorList = new List<int>(deputors);

            CheckStaticViewWithRules(ref disj);
            int[] dynamicRoles = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(),
                SecurableCommandID.Audit_View);
            List<int> dynamicRolesList = new List<int>(dynamicRoles);

            // The current user is appended, so the loop builds the same role matches for the user
            // and for every active deputor.
            deputorList.Add(userID);
            // For example, with roles 12 and 14, user 7 and deputor 3, the disjunction gains
            // Auditor.PersonID=3, CreatedByPersonID=3, Auditor.PersonID=7 and CreatedByPersonID=7.
            for (int i = 0; i < deputorList.Count; i++)
            {
                if (dynamicRolesList.Contains(11))
                {
                    AddLeadAuditor(ref disj, deputorList[i]);
                }

                if (dynamicRolesList.Contains(12))
                {
                    AddMatch(ref disj, deputorList[i], "Audit.Auditor.PersonID");
                }

                if (dynamicRolesList.Contains(13))
                {
                    AddMatch(ref disj, deputorList[i], "Audit.Auditee.PersonID");
                }

                if (dynamicRolesList.Contains(14))
                {
                    AddMatch(ref disj, deputorList[i], "Audit.CreatedByPersonID");
                }

                if (dynamicRolesList.Contains(30))
                {
                    AddMatch(ref disj, deputorList[i], "Audit.AuditNote.CreatedByPersonID");
                }
            }

            conj.Add(disj);
            return conj;
        }

        /// <summary>
        /// Adds one exact-match test of the given field against the person ID as another
        /// alternative.
        /// </summary>
        static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {
            SimpleCondition sc = new SimpleCondition(metadataFieldName, Operator.MatchesExactly, userID);
            condition.Add(sc);
        }

        /// <summary>
        /// In case of static view permission, this method finds all the view static condition created
        /// for the current user and add them.
        /// </summary>
        /// <param name="condition">OUT: the condition to build</param>
        static void CheckStaticViewWithRules(ref Disjunction condition)
        {
            // Each inner list becomes one conjunction, so all of its rules must hold; the
            // conjunctions are then alternatives in the disjunction.
            List<List<SecurityClient.ViewCondition>> viewConditions = SecurityClient.GetInstance().GetViewConditions(
                IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.Audit_View);

            foreach (List<SecurityClient.ViewCondition> allVC in viewConditions)
            {
                Conjunction conj = new Conjunction();

                foreach (SecurityClient.ViewCondition viewCondition in allVC)
                {
                    // The type rule admits audits whose category is the given category or one of
                    // its hierarchy descendants.
                    if (viewCondition.MatchTypeRule)
                    {
                        SimpleCondition sc = new SimpleCondition(
                            "Audit.AuditCategoryID",
                            Operator.MatchesHierarchyDescendantsOf,
                            viewCondition.MatchTypeConditionID1);
                        conj.Add(sc);
                    }

                    // Requires a department scope item whose ID is among the departments evaluated
                    // from the current user's department.
                    if (viewCondition.MatchUserDeptRule)
                    {
                        Conjunction conjScope = new Conjunction();
                        SimpleCondition scScope =
                            new SimpleCondition("Audit.AuditScopeItem.Type",
                            Operator.MatchesExactly, ScopeItemType.Department);
                        conjScope.Add(scScope);

                        int[] deptIDs = SecurityClient.GetInstance().GetDepartmentsToEvaluate(
                            IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserDepartmentID());

                        Disjunction dept = new Disjunction();
                        foreach (int deptID in deptIDs)
                        {
                            SimpleCondition scDeptID =
                                new SimpleCondition("Audit.AuditScopeItem.ItemID",
                                Operator.MatchesExactly, deptID);
                            dept.Add(scDeptID);
                        }
                        conjScope.Add(dept);
                        conj.Add(conjScope);
                    }

                    // Same as the user-department rule, but evaluated from the rule's own related
                    // department.
                    if (viewCondition.MatchRelatedDepartment)
                    {
                        Conjunction conjScope = new Conjunction();
                        SimpleCondition scScope =
                            new SimpleCondition("Audit.AuditScopeItem.Type",
                            Operator.MatchesExactly, ScopeItemType.Department);
                        conjScope.Add(scScope);

                        int[] deptIDs = SecurityClient.GetInstance().GetDepartmentsToEvaluate(
                            IdentityUtils.GetCurrentUserSessionID(), viewCondition.RelatedDepartmentID);

                        Disjunction dept = new Disjunction();
                        foreach (int deptID in deptIDs)
                        {
                            SimpleCondition scDeptID =
                                new SimpleCondition("Audit.AuditScopeItem.ItemID",
                                Operator.MatchesExactly, deptID);
                            dept.Add(scDeptID);
                        }
                        conjScope.Add(dept);
                        conj.Add(conjScope);
                    }


                }

                condition.Add(conj);
            }
        }

        /// <summary>
        /// Both tests on Audit.Auditor are ANDed, so the person ID must match and IsLeadAuditor
        /// must be true.
        /// </summary>
        static void AddLeadAuditor(ref Disjunction condition, int userID)
        {
            Conjunction conj = new Conjunction();
            SimpleCondition sc = new SimpleCondition("Audit.Auditor.PersonID", Operator.MatchesExactly, userID);
            SimpleCondition sc1 = new SimpleCondition("Audit.Auditor.IsLeadAuditor", Operator.MatchesExactly, true);
            conj.Add(sc);
            conj.Add(sc1);
            condition.Add(conj);
        }

        #endregion
        #region Criteria

        /// <summary>
        /// Carries the user's condition; the pageable base supplies PagingCallbackObject, which
        /// decides between paged and whole fetches.
        /// </summary>
        [Serializable()]
		class Criteria : PageableCriteriaBase
		{
			public Condition mCondition;

			/// <summary>
			/// Creates new instance of <see cref="Criteria"/>.
			/// </summary>
			public Criteria(Condition condition) : base(typeof(AuditsList))
			{
				mCondition = condition;
			}
		}

		#endregion
	}
}
