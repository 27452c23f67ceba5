/*
 * Editable root list of Incident objects, loaded with one generated SQL query either into the list
 * itself or handed out page by page to a callback. Each fetch wraps an optional search condition
 * in Criteria and passes it to Session2; DataPortal_Fetch casts its argument back to that
 * Criteria. Users without the static view-all permission have the condition narrowed by
 * ReplaceConditionViewDynamicRoles, and each row is also filtered by the incident's own CanView.
 * Lists from the factories are registered on the Incident channel and remove an incident when a
 * Deleted event for it arrives. The select field set is built once per instance and reused for
 * each query.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;

using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using OblaVo.Utilities;
using OblaVo.CommonInterfaces;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// IncidentsList (editable root list).
	/// </summary>
	/// <remarks>
	/// This class is the list of <see cref="Incident"/> objects.
	/// </remarks>
	[Serializable()]
	[ItemType(typeof(Incident))]
	public class IncidentsList : BacchusRootCollectionBase, ISecurableList
	{
		/// <summary>
		/// Cached field list; NonSerialized, so after deserialization it is null and SelectFields
		/// rebuilds it on next use.
		/// </summary>
		[NonSerialized]
		private FieldCollection mSelectFields;

		#region Business Methods
		
			
		#region Collection Business Methods
		/// <summary>
		/// Gets the <see cref="Incident"/> at the given position.
		/// </summary>
		public Incident this[int index]
		{
			get
			{
				return List[index] as Incident;
			}
		}

		/// <summary>
		/// Adds an object to the collection.
		/// </summary>
		/// <param name="incident">The Incident item to add to the collection</param>
		public void Add(Incident incident)
		{
			// Duplicates are skipped by a linear Equals scan, so loading n incidents costs about
			// n*n/2 comparisons.
			if (!Contains(incident))
			{ 
				this.List.Add(incident);
			}
		}

		/// <summary>
		/// Removes an object from the collection.
		/// </summary>
		/// <param name="item">The Incident item to be removed from the collection</param>
		public void Remove(Incident item)
		{
			// Removing an incident that is not present does nothing.
			if (Contains(item))
			{ 
				this.List.Remove(item);
			}
		}

		/// <summary>
		/// Determines whether the collection contains the given object.
		/// </summary>
		public bool Contains(Incident item)
		{
			foreach (Incident child in List)
			{
				if (child.Equals(item))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the collection contains an object with the given ID.
		/// </summary>
		public bool Contains(int id)
		{
			// Matches on ID only, unlike Contains(Incident), which uses Equals.
			foreach (Incident child in List)
			{
				if (child.ID.Equals(id))
					return true;
			}
			return false;
		}
		#endregion

		#region Select definition
		/// <summary>
		/// Gets the select properties to be fetched.
		/// </summary>
		public FieldCollection SelectFields
		{
			get
			{
				// Built on first use and reused for every query this instance runs.
				if (mSelectFields == null)
					mSelectFields = GetSelectFields();
				return mSelectFields;
			}
		}

		/// <remarks/>
		private FieldCollection GetSelectFields()
		{
			// Each entry is a dotted path from Incident; entries with a further segment ask for a
			// field of the record an ID column refers to, such as OwnerPersonID.FullName next to
			// OwnerPersonID. The SQL built in Fetch selects exactly this set.
			FieldCollection fields = new FieldCollection();
			fields.Add(@"Incident.ID");
			fields.Add(@"Incident.IncidentSourceTypeID");
			fields.Add(@"Incident.IncidentSourceTypeID.CalculatedPath");
			fields.Add(@"Incident.Number");
			fields.Add(@"Incident.Details");
			fields.Add(@"Incident.RaisedDate");
			fields.Add(@"Incident.TargetDate");
			fields.Add(@"Incident.ClosedDate");
			fields.Add(@"Incident.ClosedByPersonID");
			fields.Add(@"Incident.ClosedByPersonID.FullName");
			fields.Add(@"Incident.AuditID");
			fields.Add(@"Incident.AuditID.Title");
			fields.Add(@"Incident.AuditID.StatusID");
			fields.Add(@"Incident.AuditID.Number");
			fields.Add(@"Incident.OwnerPersonID");
			fields.Add(@"Incident.OwnerPersonID.FullName");
			fields.Add(@"Incident.RecordedByPersonID");
			fields.Add(@"Incident.RecordedByPersonID.FullName");
			fields.Add(@"Incident.RaisingCustomerID");
			fields.Add(@"Incident.RaisingCustomerID.CalculatedPath");
			fields.Add(@"Incident.RaisingPersonID");
			fields.Add(@"Incident.RaisingPersonID.FullName");
			fields.Add(@"Incident.RaisedAgainstSupplierID");
			fields.Add(@"Incident.RaisedAgainstSupplierID.CalculatedPath");
			fields.Add(@"Incident.RaisedAgainstRevisionID");
			fields.Add(@"Incident.RaisedAgainstRevisionID.Title");
			fields.Add(@"Incident.RaisedAgainstDepartmentID");
			fields.Add(@"Incident.RaisedAgainstDepartmentID.CalculatedPath");
			fields.Add(@"Incident.RaisedAgainstAreaOfStandardID");
			fields.Add(@"Incident.RaisedAgainstAreaOfStandardID.CalculatedPath");
			fields.Add(@"Incident.RaisedAgainstPersonID");
			fields.Add(@"Incident.RaisedAgainstPersonID.FullName");
			fields.Add(@"Incident.RaisedAgainstProcessID");
			fields.Add(@"Incident.RaisedAgainstProcessID.CalculatedPath");
			fields.Add(@"Incident.RaisedAgainstProductServiceID");
			fields.Add(@"Incident.RaisedAgainstProductServiceID.CalculatedPath");
			fields.Add(@"Incident.CurrencyID");
			fields.Add(@"Incident.CurrencyID.Name");
			fields.Add(@"Incident.CurrencyID.Symbol");
			fields.Add(@"Incident.Cost1");
			fields.Add(@"Incident.Cost2");
			fields.Add(@"Incident.Cost3");
			fields.Add(@"Incident.Cost4");
			fields.Add(@"Incident.Cost5");
			fields.Add(@"Incident.TotalCost");
			fields.Add(@"Incident.Time1");
			fields.Add(@"Incident.Time2");
			fields.Add(@"Incident.Time3");
			fields.Add(@"Incident.Time4");
			fields.Add(@"Incident.Time5");
			fields.Add(@"Incident.TotalTime");
			fields.Add(@"Incident.DurationUnitID");
			fields.Add(@"Incident.DurationUnitID.Name");
			fields.Add(@"Incident.RootCauseID");
			fields.Add(@"Incident.RootCauseID.CalculatedPath");
			fields.Add(@"Incident.ResolutionID");
			fields.Add(@"Incident.ResolutionID.CalculatedPath");
			fields.Add(@"Incident.StatusID");
			fields.Add(@"Incident.StatusID.Name");
			fields.Add(@"Incident.SeverityID");
			fields.Add(@"Incident.SeverityID.Name");
			fields.Add(@"Incident.FaultCategoryID");
			fields.Add(@"Incident.FaultCategoryID.CalculatedPath");
			fields.Add(@"Incident.Keywords");
			fields.Add(@"Incident.UserDefinedField1ID");
			fields.Add(@"Incident.UserDefinedField1ID.CalculatedPath");
			fields.Add(@"Incident.UserDefinedField2ID");
			fields.Add(@"Incident.UserDefinedField2ID.CalculatedPath");
			fields.Add(@"Incident.UserDefinedField3");
			fields.Add(@"Incident.UserDefinedField4");
			fields.Add(@"Incident.UserDefinedField5PersonID");
			fields.Add(@"Incident.UserDefinedField5PersonID.FullName");
			fields.Add(@"Incident.UserDefinedField6PersonID");
			fields.Add(@"Incident.UserDefinedField6PersonID.FullName");
			fields.Add(@"Incident.UserDefinedField7");
			fields.Add(@"Incident.UserDefinedField8");
			fields.Add(@"Incident.CreatedByPersonID");
			fields.Add(@"Incident.Version");
			fields.Add(@"Incident.RaisedAgainstSupplierID.Address");
			fields.Add(@"Incident.RaisedAgainstSupplierID.City");
			fields.Add(@"Incident.RaisedAgainstSupplierID.County");
			fields.Add(@"Incident.RaisedAgainstSupplierID.PostCode");
			fields.Add(@"Incident.RaisedAgainstSupplierID.CountryID.Name");
			fields.Add(@"Incident.RaisingCustomerID.Address");
			fields.Add(@"Incident.RaisingCustomerID.City");
			fields.Add(@"Incident.RaisingCustomerID.County");
			fields.Add(@"Incident.RaisingCustomerID.PostCode");
			fields.Add(@"Incident.RaisingCustomerID.CountryID.Name");
			fields.Add("Incident.RaisedFromQuestionID");
			fields.Add("Incident.RaisedFromQuestionID.QuestionText");
			return fields;
		}

		#endregion
		#endregion		

		#region Updating from another object
		
		public override void ApplyList(RootCollectionBase collection)
		{
			// Any other collection type is ignored and is not disposed.
			if (!(collection is IncidentsList)) return;
			IncidentsList otherCollection = collection as IncidentsList;
			try
			{
				// Adds go through Add, so incidents already present are skipped.
				BeginUpdate();

				foreach (Incident item in otherCollection)
					Add(item);
				EndUpdate();
				
				// Listeners are told the data is loaded only after EndUpdate.
				OnDataLoaded(EventArgs.Empty);
			} 
			finally
			{
				// The source collection is disposed in every case, including when adding throws,
				// so callers must not use it afterwards.
				otherCollection.Dispose();
			}
		}

		#endregion Updating from another object
		
		#region Nested class IncidentsCriteria
		/// <summary>
		/// Carries the search condition through the session to DataPortal_Fetch; the pageable base
		/// supplies PagingCallbackObject, which Fetch checks to choose paging.
		/// </summary>
		[Serializable()]
		private class Criteria : PageableCriteriaBase
		{
			#region Constructors
			public Criteria(Condition crit) : base(typeof(IncidentsList))
			{
				this.SearchCondition = crit;
			}
			#endregion

			#region Business Methods
			/// <summary>
			/// null means no filter, returning all incidents the user may view.
			/// </summary>
			public Condition SearchCondition;
            #endregion
		}
		#endregion

		#region Constructors
		private IncidentsList()
		{
		}
		#endregion Constructors
		
		#region Startup methods

		#region Method NewIncidentsList

		/// <summary>
		/// Creates a new empty instance of the <see cref="IncidentsList"/> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentsList"/> collection.</returns>
		public static IncidentsList NewIncidentsList()
		{
			IncidentsList list = new IncidentsList();
			// Registration lets OnChannelNotification remove deleted incidents from this list.
			list.RegisterToChannel("Incident");
			return list;
		}

		#endregion Method NewIncidentsList

		#region Method GetIncidentsList

		/// <summary>
		/// Returns a  <see cref="IncidentsList"/> collection.
		/// </summary>
		/// <param name="condition">The search condition, or null for all records.</param>
		/// <returns>A reference to the fetched <see cref="IncidentsList"/> collection.</returns>
		public static IncidentsList GetIncidentsList(Condition condition)
		{	
			
			// The list returned by the session is registered on the channel before being handed
			// back, as in NewIncidentsList.
			IncidentsList incidentList = Session2.Instance().GetList(new Criteria(condition)) as IncidentsList;
			incidentList.RegisterToChannel("Incident");
			return incidentList;
		}

		/// <summary>
		/// Returns all <see cref="Incident"/> objects.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="IncidentsList"/> collection.</returns>
		public static IncidentsList GetIncidentsList()
		{
			return GetIncidentsList(null);
		}

		#endregion Method GetIncidentsList
		
		#region Paging
		/// <summary>
		/// Starts a paged fetch that hands each page to listPaged; completion is reported through
		/// completed, and EndPageIncidentsList takes the returned IAsyncResult.
		/// </summary>
		public static IAsyncResult BeginPageIncidentsList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, object state)
		{
			
			// run asynchronously
			return Session2.Instance().BeginPageList(new Criteria(condition), listPaged, completed, state);
		}

		public static void EndPageIncidentsList(IAsyncResult ar)
		{
			Session2.Instance().EndPageList(ar);
		}

		/// <summary>
		/// Blocking variant of the paged fetch.
		/// </summary>
		public static void PageIncidentsList(Condition condition, ListPagedCallback listPaged, object state)
		{
			Session2.Instance().PageList(new Criteria(condition), listPaged, state);
		}

		#endregion
		
		#endregion Startup methods

		#region Data Access
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent cEvent = evt as ChannelEvent;
			// Only Deleted events are acted on, removing the incident if it is in the list; other
			// events are ignored and the base handler is not called.
			if (cEvent.Name.Equals("Deleted"))
			{
				Remove(cEvent.Value as Incident);
			}
		}

		/// <summary>
		/// Loads a <see cref="IncidentsList"/> object from the database.
		/// </summary>
		/// <param name="criteria">The <see cref="IncidentsList"/> criteria object with the parameters to send to the database.</param>
		protected override void DataPortal_Fetch(object criteria)
		{	
			// The criteria must be this list's own Criteria type; anything else makes the cast
			// throw.
			Criteria crit = (Criteria)criteria;
			using (IDbConnection conn = this.CreateConnection())
			{
				conn.Open();
				try
				{
					// Text-Based
					Fetch(conn, crit);
				}
				finally
				{
					// The finally closes the connection even if Fetch throws; the using block then
					// disposes it.
					conn.Close();
				}
			}
		}

		private void Fetch(IDbConnection conn, Criteria crit)
		{
			Condition fetchCondition = crit.SearchCondition;
			// Users with the view-all permission get the search condition as given; others get it
			// combined with their view rules and roles.
			if (!CanViewAll())
				fetchCondition = ReplaceConditionViewDynamicRoles(fetchCondition, IdentityUtils.GetCurrentUserID());
			string sCmd = SQLBuilder.BuildSql("Incident", fetchCondition, this.SelectFields);

			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			DataTable dt = new DataTable();
			// The whole result is first copied into a DataTable, so the database reader is drained
			// and all rows are held in memory before any Incident is built.
			dt.Load(helper.ExecuteReader(conn, CommandType.Text, sCmd));
			using (SafeDataReader reader = new SafeDataReader(dt.CreateDataReader()))
			{
				// A paging callback on the criteria switches to page-by-page delivery instead of
				// filling this list.
				if (crit.PagingCallbackObject != null)
				{
					FetchPages(reader, crit.PagingCallbackObject);
				}
				else
				{
				while (reader.Read())
				{
					Incident item = Incident.GetIncident(reader);
						// Rows the user may not view are dropped even after the SQL filter.
						if (item.CanView)
							this.Add(item);
				}
			}
			}
		}

		

		/// <summary>
		/// Delivers incidents to feedback in pages, each page a new IncidentsList, and after the
		/// loop always sends one more page with whatever remains.
		/// </summary>
		private void FetchPages(SafeDataReader reader, IDataFetchFeedback feedback)
		{
			bool cancel = false;
			int count = 0;
			int pageSize = feedback.PageSize;
			IncidentsList page = new IncidentsList();
			while (reader.Read() && !cancel)
			{
				// count includes rows later dropped by CanView, so a page can hold fewer than
				// PageSize items.
				count++;

				Incident item = Incident.GetIncident(reader);
				if (item.CanView)
				page.Add(item);
				// PageSize must be non-zero for this modulo. With PageSize 50 and 120 rows, pages
				// go out at counts 50 and 100 and the final call carries the last 20; with exactly
				// 100 rows the final call carries an empty page.
				if (count % pageSize == 0)
				{
					// The callback may set cancel, which stops reading at the next loop test; the
					// final call after the loop is still made.
					feedback.NextPage(page, count, ref cancel);
					// A fresh list per page, so the callback may keep the page it was given.
					page = new IncidentsList();
				}				
			}
			// Handle remaining records that didn't fill a complete page (there must be at least one).
			feedback.NextPage(page, count, ref cancel);
		}
		#endregion

		#region ISecurableList Members

		public bool CanViewAll()
		{
			// Holding this static permission lets Fetch skip the role-based narrowing of the
			// search condition.
			return SecurityUtils.HasStaticPermission(SecurableCommandID.INCVIEW_PRIORITY);
		}

		/// <summary>
		/// Builds fetchCondition AND (any static view rule OR any role-based field match). For
		/// deputors 12 and 15 and userID 5 with role code 4 present, the disjunction gets
		/// OwnerPersonID equal to 12, to 15 and to 5.
		/// </summary>
		public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
		{
			Conjunction total = new Conjunction();
			// A null search condition contributes nothing, leaving only the view restriction.
			if (fetchCondition != null)
				total.Add(fetchCondition);
			Disjunction dynamicCondition = new Disjunction();

			// Deputor IDs are looked up for the current session user, not for the userID argument.
			int[] deputorIds = SecurityClient.GetInstance().GetActiveDeputorIDs(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.INCVIEW_PRIORITY, IdentityUtils.GetCurrentUserID());
			List<int> userIdentities = new List<int>(deputorIds);
			// Static view rules are added to the disjunction before any role matches.
			CheckStaticViewWithRules(ref dynamicCondition);

			int[] dynamicRoles = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.INCVIEW_PRIORITY);
			List<int> listDynamicRoles = new List<int>(dynamicRoles);
			// The user's own ID goes last, after the deputors.
			userIdentities.Add(userID);
			for (int i = 0; i < userIdentities.Count; i++)
			{
				// Each role code present adds one equality test per identity against a fixed
				// field; codes not checked here add nothing.
				if (listDynamicRoles.Contains(3))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.RaisingPersonID");
				if (listDynamicRoles.Contains(4))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.OwnerPersonID");
				if (listDynamicRoles.Contains(5))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.CreatedByPersonID");
				if (listDynamicRoles.Contains(6))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.IncidentStage.OwnerPersonID");
				if (listDynamicRoles.Contains(7))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.IncidentStage.CreatedByPersonID");
				if (listDynamicRoles.Contains(8))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.IncidentStage.IncidentStageAction.OwnerPersonID");
				if (listDynamicRoles.Contains(9))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.IncidentStage.IncidentStageAction.CreatedByPersonID");
				if (listDynamicRoles.Contains(10))
					AddMatch(ref dynamicCondition, userIdentities[i], "Incident.IncidentNote.CreatedByPersonID");				
			}
			total.Add(dynamicCondition);
			return total;
		}

		private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
		{
			// Appends field equals userID as one more alternative.
			SimpleCondition expression = new SimpleCondition(metadataFieldName,
				Operator.EQUALS,
				userID);
			condition.Add(expression);
		}
		private static void CheckStaticViewWithRules(ref Disjunction condition)
		{
			// Each inner list becomes one conjunction, and the conjunctions are alternatives in
			// the shared disjunction.
			List<List<SecurityClient.ViewCondition>> viewCondition = SecurityClient.GetInstance().GetViewConditions(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.INCVIEW_PRIORITY);
			foreach (List<SecurityClient.ViewCondition> keyValuePair in viewCondition)
			{
				Conjunction match = new Conjunction();
				foreach (SecurityClient.ViewCondition condit in keyValuePair)
				{
					if (condit.MatchTypeRule)
					{
						// Flags set within one rule are ANDed: a rule with both the type and
						// user-department flags requires the source type and the department to
						// match.
						SimpleCondition expression = new SimpleCondition("Incident.IncidentSourceTypeID", Operator.IN, condit.MatchTypeConditionID1);
						match.Add(expression);
					}
					if (condit.MatchUserDeptRule)
					{
						// Uses the current user's department, not a value from the rule.
						SimpleCondition expression = new SimpleCondition("Incident.RaisedAgainstDepartmentID", Operator.IN, IdentityUtils.GetCurrentUserDepartmentID());
						match.Add(expression);
					}
					if (condit.MatchRelatedDepartment)
					{
						SimpleCondition expression = new SimpleCondition("Incident.RaisedAgainstDepartmentID", Operator.IN, condit.RelatedDepartmentID);
						match.Add(expression);
					}
				}
				condition.Add(match);
			}
		}
		#endregion
	}
}
