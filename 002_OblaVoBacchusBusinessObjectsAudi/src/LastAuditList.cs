/*
 * Builds a list of audits tied to one audit scope item or to one title, leaving out one audit ID.
 * Both factory methods pass a criteria subclass to Session2, and Fetch casts the criteria it
 * receives back to Criteria. Fetch then runs two reads over one connection: first the audits that
 * share the latest actual start date, then the audits whose status lies strictly between
 * NotInitiated and Cancelled. Both reads append to the same list, and only audits whose CanView is
 * true are kept.
 */
using System;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for LastAuditList.cs
	/// </summary>
	[Serializable()]
	public class LastAuditList : AuditsList
	{
		#region Constants

		/// <summary>
		/// Property paths on the Audit entity used to build the Condition trees passed to
		/// SQLBuilder.
		/// </summary>
		private const string ActualDatePath = "Audit.ActualStartDate";

		private const string AuditIDPath = "Audit.ID";
		private const string AuditStatusPath = "Audit.StatusID";

		private const string AuditTitlePath = "Audit.Title";

		private const string AuditScopeTypePath = "Audit.AuditScopeItem.Type";
		private const string AuditScopeItemPath = "Audit.AuditScopeItem.ItemID";
		private const string AuditScopeItemMainPath = "Audit.AuditScopeItem.IsMain";

		#endregion

		#region Business Methods		
	
		private Condition GetFullCondition(Condition condition)
		{
			return new Conjunction(
				condition,
				new SimpleCondition(ActualDatePath, Operator.LessOrEqual)
				);
		}
		
		#endregion
		
		#region Factory Methods
		
		/// <summary>
		/// Private, so lists are only created through the static factories below.
		/// </summary>
		private LastAuditList(){}

		/// <summary>
		/// Selects by the main scope item; excludedAuditID is typically the audit being edited, so
		/// it does not list itself.
		/// </summary>
		public static LastAuditList GetLastAuditListByPrimaryScope(int excludedAuditID, ScopeItemType scopeType, int itemID)
		{
			LastAuditList list = Session2.Instance().GetList(new PrimaryScopeCriteria(excludedAuditID, scopeType, itemID)) as LastAuditList;	
			
			list.RegisterToChannel("Audit");
			
			return list;
		}

		/// <summary>
		/// Selects by title; the title is later matched with Operator.Like, not equality.
		/// </summary>
		public static LastAuditList GetLastAuditListByTitle(int excludedAuditID, string title)
		{
			LastAuditList list = Session2.Instance().GetList(new TitleCriteria(excludedAuditID, title)) as LastAuditList;	
			
			list.RegisterToChannel("Audit");
			
			return list;
		}

		#endregion
		
		/// <summary>
		/// The order matters: the latest-dated audits are appended first, then the in-progress
		/// ones, and both reads share one AdoHelper and connection.
		/// </summary>
		protected override void Fetch(System.Data.IDbConnection conn, CriteriaBase crit)
		{
			AdoHelper helper = AdoHelper.CreateHelper(Provider);

			GetLastAudits(conn, helper, crit as Criteria);
			GetRelatedAudits(conn, helper, crit as Criteria);	
		}

		private void GetLastAudits(System.Data.IDbConnection conn, AdoHelper helper, Criteria crit)
		{
			//obtiene la fecha maxima de las auditorias a utilizar
			
			DateTime maxDate = DateTime.MinValue;	

			// The same excluded ID is applied in both this read and GetRelatedAudits.
			int excludedAuditID = crit.mExcludedAuditID;
			
			SafeDataReader reader;
			Condition auditIDCondition = null;

			// Any criteria that is not PrimaryScopeCriteria is treated as TitleCriteria.
			if (crit is PrimaryScopeCriteria)
			{
				PrimaryScopeCriteria primScopeCrit = crit as PrimaryScopeCriteria;
				
				reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectMaxAuditDateByPrimaryScope", (int)primScopeCrit.mScopeType, primScopeCrit.mScopeItemID));	
				// Only scope rows flagged IsMain count, so an audit that merely includes this item
				// as a secondary scope is not matched.
				auditIDCondition = new Conjunction(
					new SimpleCondition(AuditScopeTypePath, Operator.Equal, (int)primScopeCrit.mScopeType),
					new SimpleCondition(AuditScopeItemPath, Operator.Equal, primScopeCrit.mScopeItemID),
					new SimpleCondition(AuditScopeItemMainPath, Operator.IsTrue)
					);
			}
			else
			{
				TitleCriteria titleCrit = crit as TitleCriteria;
				reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectMaxAuditDateByTitle", titleCrit.mTitle));
				auditIDCondition = new SimpleCondition(AuditTitlePath, Operator.Like, titleCrit.mTitle);
			}

			// The reader is closed in finally before the next command runs, since an open reader
			// keeps the connection busy on most providers.
			try
			{
				if (reader.Read())
				{
					maxDate = reader.GetDateTime(0);
				}				
			}
			finally
			{
				reader.Close();
			}

			// If the stored procedure returns no row, maxDate stays MinValue and no audits are
			// added in this pass.
			if (maxDate != DateTime.MinValue)
			{
				// Exact equality with maxDate, so several audits sharing the same latest start
				// date are all returned.
				Condition condition = new Conjunction(
					new SimpleCondition(AuditIDPath, Operator.NotEqual, excludedAuditID),
					new SimpleCondition(ActualDatePath, Operator.Equal, maxDate),
					auditIDCondition);

				string sql = SQLBuilder.BuildSql("Audit", condition, SelectProperties);
				SafeDataReader sdr = new SafeDataReader(helper.ExecuteReader(conn, System.Data.CommandType.Text, sql));

				try
				{
					while (sdr.Read())
					{			
						Audit audit = Audit.GetAudit(sdr);
			
						// Audits the current user may not view are read but dropped.
						if(audit.CanView)
						{
							List.Add(audit);
						}
					}
				}
				finally
				{
					sdr.Close();
				}
			}
		}

		/// <summary>
		/// Uses the same scope or title filter as GetLastAudits, but selects by status range
		/// instead of by date.
		/// </summary>
		private void GetRelatedAudits(System.Data.IDbConnection conn, AdoHelper helper, Criteria crit)
		{
			Condition dataCondition;
			if (crit is PrimaryScopeCriteria)
			{
				PrimaryScopeCriteria primScopeCrit = crit as PrimaryScopeCriteria;
				dataCondition = new Conjunction(
					new SimpleCondition(AuditScopeTypePath, Operator.Equal, (int)primScopeCrit.mScopeType),
					new SimpleCondition(AuditScopeItemPath, Operator.Equal, primScopeCrit.mScopeItemID),
					new SimpleCondition(AuditScopeItemMainPath, Operator.IsTrue)
					);
			}
			else
			{
				TitleCriteria titleCrit = crit as TitleCriteria;
				dataCondition = new SimpleCondition(AuditTitlePath, Operator.Like, titleCrit.mTitle);
			}

			// Status must be above NotInitiated and below Cancelled, so both boundary statuses are
			// excluded.
			Condition condition = new Conjunction(
				new SimpleCondition(AuditIDPath, Operator.NotEqual, crit.mExcludedAuditID),
				new SimpleCondition(AuditStatusPath, Operator.Greater, (int)AuditStatus.NotInitiated),
				new SimpleCondition(AuditStatusPath, Operator.Less, (int)AuditStatus.Cancelled),
				dataCondition
				);

			string sql = SQLBuilder.BuildSql("Audit", condition, SelectProperties);
			SafeDataReader sdr = new SafeDataReader(helper.ExecuteReader(conn, System.Data.CommandType.Text, sql));

			try
			{
				while (sdr.Read())
				{			
					Audit audit = Audit.GetAudit(sdr);
			
					if(audit.CanView)
					{
						Add(audit);
					}
				}
			}
			finally
			{
				sdr.Close();
			}
		}

		//class for criteria
		[Serializable()]
		class Criteria : CriteriaBase
		{
			/// <summary>
			/// Public fields, read directly by the fetch methods.
			/// </summary>
			public int mExcludedAuditID;

			public Criteria (int excludedAuditID) : base (typeof(LastAuditList))
			{
				mExcludedAuditID = excludedAuditID;
			}
		}

		/// <summary>
		/// Criteria for the scope-item search; the scope type is cast to int when used in queries.
		/// </summary>
		[Serializable()]
		class PrimaryScopeCriteria : Criteria
		{
			public ScopeItemType mScopeType;
			public int mScopeItemID;

			public PrimaryScopeCriteria(int excludedAuditID, ScopeItemType scopeType, int scopeItemID)
				: base (excludedAuditID)
			{
				mScopeType = scopeType;
				mScopeItemID = scopeItemID;
			}		
		}

		/// <summary>
		/// Criteria for the title search; mTitle feeds both the max-date procedure and the Like
		/// condition.
		/// </summary>
		[Serializable()]
		class TitleCriteria : Criteria
		{
			public string mTitle;

			public TitleCriteria(int excludedAuditID, string title)
				: base (excludedAuditID)
			{
				mTitle = title;
			}		
		}		
	}
}
