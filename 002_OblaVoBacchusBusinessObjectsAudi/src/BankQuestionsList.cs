/*
 * Keeps a collection of BankQuestion objects in memory, loaded either by a filter condition or as
 * the immediate children of one question. Factory methods hand a Criteria or a ParentCriteria to
 * Session2's GetList, and DataPortal_Fetch picks a query by the criteria type. The condition path
 * runs SQL built from the condition and SelectFields, while the parent path calls a stored
 * procedure. Lists made new or by condition register on the "BankQuestion" channel, and "Added"
 * and "Deleted" events then keep their contents in step. Lookups and membership checks scan the
 * list linearly.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using ConnectionFactory=OblaVo.Bacchus.DataAccess.ConnectionFactory ;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using Observer;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable]
	public class BankQuestionsList: BacchusRootCollectionBase
	{
		/// <summary>
		/// Not serialized, so it is null after deserialization, and SelectFields rebuilds it on
		/// next use.
		/// </summary>
		[NonSerialized]private FieldCollection mSelectFields =null;

		public BankQuestion this [int index]
		{
			get{return List[index] as BankQuestion;}
		}

		/// <summary>
		/// Returns the first item with a matching ID, or null if there is none.
		/// </summary>
		public BankQuestion BankQuestionByID(int ID)
		{
			foreach(BankQuestion bankQuestion in List)
				if(bankQuestion.ID==ID)
					return bankQuestion;
			return null;
		}

		/// <summary>
		/// Contains compares with BankQuestion.Equals, so adding an item already present does
		/// nothing.
		/// </summary>
		public void Add(BankQuestion item)
		{
			if(!Contains(item))
				List.Add(item);
		}
		public void Remove(BankQuestion item)
		{
			if(Contains(item))
				List.Remove(item);
		}
		public FieldCollection SelectFields
		{
			get
			{
				if(mSelectFields==null)
					mSelectFields=GetSelectFields();
				return mSelectFields;
			}
		}

		/// <summary>
		/// Loads the immediate children of questionID and merges them in, skipping items already
		/// present.
		/// </summary>
		public  void FetchChildren(int questionID)
		{
			BankQuestionsList questionsList= BankQuestionsList.GetBankQuestionsList(questionID);
			foreach(BankQuestion bankQuestion in questionsList)
				this.Add(bankQuestion);
		}
		private  FieldCollection GetSelectFields()
		{
			FieldCollection fields = new FieldCollection();

			fields.Add(new Field("BankQuestion.ID"));
			fields.Add(new Field("BankQuestion.ParentID"));
			fields.Add(new Field("BankQuestion.QuestionText"));
			// Rows come back sorted by SortOrder ascending.
			fields.Add(new Field("BankQuestion.SortOrder", Order.Ascending));
			fields.Add(new Field("BankQuestion.CreatedByPersonID"));
			fields.Add(new Field("BankQuestion.Version"));
			fields.Add(new Field("BankQuestion.Score"));
			fields.Add(new Field("BankQuestion.AreaOfStandardID"));
			fields.Add(new Field("BankQuestion.AreaOfStandardID.Name"));
			fields.Add(new Field("BankQuestion.Guidance"));
			fields.Add(new Field("BankQuestion.UsePredefinedResponse"));
			fields.Add(new Field("BankQuestion.YesResponseText"));
			fields.Add(new Field("BankQuestion.AllowEditYesResponseText"));
			fields.Add(new Field("BankQuestion.NoResponseText"));
			fields.Add(new Field("BankQuestion.AllowEditNoResponseText"));
			fields.Add(new Field("BankQuestion.RaiseNCOnNoResponse"));
			fields.Add(new Field("BankQuestion.NoResponseNCSourceID"));
			fields.Add(new Field("BankQuestion.NoResponseNCSourceID.Name"));
			fields.Add(new Field("BankQuestion.NoResponseNCSeverityID"));
			fields.Add(new Field("BankQuestion.NoResponseNCSeverityID.Name"));
			fields.Add(new Field("BankQuestion.PartialResponseText"));
			fields.Add(new Field("BankQuestion.AllowEditPartialResponseText"));
			fields.Add(new Field("BankQuestion.RaiseNCOnPartialResponse"));
			fields.Add(new Field("BankQuestion.PartialResponseNCSourceID"));
			fields.Add(new Field("BankQuestion.PartialResponseNCSourceID.Name"));
			fields.Add(new Field("BankQuestion.PartialResponseNCSeverityID"));
			fields.Add(new Field("BankQuestion.PartialResponseNCSeverityID.Name"));
			fields.Add(new Field("BankQuestion.IsCategory"));
			fields.Add(new Field("BankQuestion.NoResponseNCRaiseAsOccInc"));
			fields.Add(new Field("BankQuestion.NoResponseNCAuditCategoryID"));
			fields.Add(new Field("BankQuestion.NoResponseNCRiskAssessmentID"));
			fields.Add(new Field("BankQuestion.PartialResponseNCRaiseAsOccInc"));
			fields.Add(new Field("BankQuestion.PartialResponseNCAuditCategoryID"));
			fields.Add(new Field("BankQuestion.PartialResponseNCRiskAssessmentID"));
			fields.Add(new Field("BankQuestion.NoResponseSecondaryResponseRequired"));
			fields.Add(new Field("BankQuestion.PartialResponseSecondaryResponseRequired"));
			return fields;
		}

		/// <summary>
		/// A collection of any other type is ignored without error. The adds are bracketed by
		/// BeginUpdate and EndUpdate, and Add skips duplicates.
		/// </summary>
		public override void ApplyList(RootCollectionBase collection)
		{
			if(!(collection is BankQuestionsList))
				return;
			BankQuestionsList list = collection as BankQuestionsList;
			BeginUpdate();
			foreach(BankQuestion bq in list)
			{
				Add(bq);
			}
			EndUpdate();
		}

		public bool Contains(BankQuestion item)
		{
			foreach(BankQuestion bankQuestion in List)
				if(bankQuestion.Equals(item))
					return true;

			return false;
		}

		/// <summary>
		/// Matches on ID alone, unlike the overload above that uses Equals.
		/// </summary>
		public bool Contains(int id)
		{
			foreach(BankQuestion bankQuestion in List)
				if(bankQuestion.ID.Equals(id))
					return true;

			return false;
		}
		private BankQuestionsList()
		{
		}
		public static BankQuestionsList NewBankQuestionsList()
		{
			BankQuestionsList q = new BankQuestionsList();
			q.RegisterToChannel("BankQuestion");
			return q;
		}

		public static BankQuestionsList GetBankQuestionsList(Condition condition)
		{
			BankQuestionsList list = Session2.Instance().GetList(new Criteria(condition)) as BankQuestionsList;
			list.RegisterToChannel("BankQuestion");
			return list;
		}
		/// <summary>
		/// Unlike the condition overload, this list is not registered on the "BankQuestion"
		/// channel, so channel events do not update it.
		/// </summary>
		public static BankQuestionsList GetBankQuestionsList(int parentID)
		{
			return Session2.Instance().GetList(new ParentCriteria(parentID)) as BankQuestionsList;
		}

		/// <summary>
		/// After base disposal, items are removed one at a time through Remove until the list is
		/// empty.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			while(List.Count>0)
				Remove(this[0]);
		}

		/// <summary>
		/// Event names other than "Deleted" or "Added" are ignored. Value is cast to BankQuestion.
		/// </summary>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent channelEvent = evt as ChannelEvent;

			if (channelEvent.Name.Equals("Deleted"))
			{
				Remove(channelEvent.Value as BankQuestion);
			}
			else if (channelEvent.Name.Equals("Added"))
			{
				Add(channelEvent.Value as BankQuestion);
			}
			return;
		}


		protected   override void   DataPortal_Fetch(object    criteria)
		{
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
					// Any criteria that is not a Criteria is handled as a ParentCriteria.
					if(criteria is Criteria)
						Fetch(connection,criteria as Criteria);
					else
						Fetch(connection,criteria as ParentCriteria);
				}
				finally
				{
					// Closing in finally closes the connection even when a fetch throws, before
					// the using block disposes it.
					connection.Close();
				}
			}
		}

		/// <summary>
		/// Rows go straight into List, bypassing the duplicate check in Add. This path passes false
		/// to GetBankQuestion, while the parent path passes true.
		/// </summary>
		private void Fetch(IDbConnection  conn, Criteria crit)
		{
			// The SQL text combines the "BankQuestion" alias, the caller's condition and
			// SelectFields, so it returns the columns and ordering listed there.
			string sql = OblaVo.Bacchus.BusinessObjects.Common.SQLBuilder.BuildSql("BankQuestion",crit.mCondition,SelectFields);
			AdoHelper helper=AdoHelper.CreateHelper(Provider);
			using (SafeDataReader  theDataReader  =  new SafeDataReader(helper.ExecuteReader(conn,CommandType.Text,sql)))
			{
				try
				{
					while(theDataReader.Read())
						List.Add(BankQuestion.GetBankQuestion(theDataReader,false));
				}
				finally
				{
					theDataReader.Close();
				}
			}
		}
		private void Fetch(IDbConnection  conn, ParentCriteria crit)
		{
			AdoHelper helper=AdoHelper.CreateHelper(Provider);
			// @ID carries the parent question's ID to the SelectBankQuestionImmediateChildrenByPK
			// stored procedure.
			IDataParameter parameter=ConnectionFactory.GetParameter("@ID",crit.mParentID,-1,"Sql");

			using (SafeDataReader  theDataReader  =  new SafeDataReader(helper.ExecuteReader(conn,"SelectBankQuestionImmediateChildrenByPK",parameter)))
			{
				try
				{
					while(theDataReader.Read())
						List.Add(BankQuestion.GetBankQuestion(theDataReader,true));
				}
				finally
				{
					theDataReader.Close();
				}
			}
		}

		#region Private Data

		/// <summary>
		/// Serializable so it can travel through the CSLA data portal. mCondition holds the filter
		/// given to GetBankQuestionsList.
		/// </summary>
		[Serializable]
		private class Criteria : CSLA.CriteriaBase
		{
			public  Condition mCondition=null;
			public Criteria(Condition condition):base(typeof(BankQuestionsList))
			{
				mCondition=condition;
			}
		}
		#endregion
		#region Private Data

		/// <summary>
		/// Carries only the parent question ID for the stored-procedure fetch.
		/// </summary>
		[Serializable]
		private class ParentCriteria : CSLA.CriteriaBase
		{
			public  int mParentID;
			public ParentCriteria(int parentID):base(typeof(BankQuestionsList))
			{
				mParentID=parentID;
			}
		}
		#endregion
	}
}
