/*
 * Turns a flat run of Question objects, each carrying a level, into a tree of new bank questions
 * and saves that tree under an existing parent. The constructor walks the run once and keeps a
 * table holding the latest list index at each level. It links each question to the nearest earlier
 * question one level shallower, using temporary IDs drawn from Session2.NewID. On save,
 * CheckConcurrency flags the batch if the parent's stored version differs from the version
 * captured at construction. DoInsertUpdate then saves the questions in list order and swaps each
 * temporary parent ID for the real ID its parent has just received.
 */
using System;
using System.Collections;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable]
	public class BankQuestionHierarchy : BacchusBusinessBase
	{
		/// <summary>
		/// New questions in input order. Every parent comes before its children, and DoInsertUpdate
		/// depends on that order.
		/// </summary>
		private ArrayList mNewBankQuestions;
		/// <summary>
		/// Indexed by level relative to the first question. Each slot holds the mNewBankQuestions
		/// index of the most recent question seen at that level.
		/// </summary>
		private ArrayList mLevelsList;
		/// <summary>
		/// Version of the parent bank question when the questions were taken. CheckConcurrency
		/// compares it with the server copy.
		/// </summary>
		private long mParentVersion=-1;
		private BankQuestionHierarchy()
		{
			mNewBankQuestions=new ArrayList();
		}

		/// <summary>
		/// parentID becomes the parent of every question at the batch's top level.
		/// </summary>
		private BankQuestionHierarchy(ArrayList questions,int parentID,long version):this()
		{
			SetParentID(parentID);
			mParentVersion=version;
			AddNewQuestions(questions);
		}
		
		private void AddNewQuestions(ArrayList questions)
		{
			if(mLevelsList==null)
				mLevelsList=new ArrayList();

			// The first question defines relative level 0. The list must not be empty, and no
			// later question may be shallower than the first; either case throws from ArrayList
			// indexing.
			Question firstQuestion=questions[0] as Question;
			int levelDiffernce=firstQuestion.Level;
			for(int i=0;i<questions.Count;++i)
			{
				Question question=questions[i] as Question;
				// Trace with levels 2,3,3,2,3: the relative levels 0,1,1,0,1 give parent indexes
				// -1,0,0,-1,3. Items 1 and 2 hang under item 0, and item 4 hangs under item 3.
				int parentIndex=GetParentIndex(question.Level-levelDiffernce,i);
				int parentID=ParentID;
				// -1 marks a top-level question, which keeps the batch's ParentID. Any other
				// question points at its parent's TempID, because the parent has no database ID
				// yet.
				if(parentIndex!=-1)
					parentID=(mNewBankQuestions[parentIndex] as HierarchicalBankQuestion).TempID;
				mNewBankQuestions.Add(HierarchicalBankQuestion.NewHierarchicalBankQuestion(question,parentID));
			}
		}

		/// <summary>
		/// Returns the index of the latest question one level up, or -1 for level 0, and records
		/// index as the latest at myLevel. A question deeper than any seen so far may be at most
		/// one level deeper than the deepest recorded, or the indexing and Insert throw.
		/// </summary>
		private int GetParentIndex(int myLevel,int index)
		{
			// The first call always comes with level 0, so this inserts at the front.
			if(mLevelsList.Count==0)
			{
				mLevelsList.Insert(myLevel,index);
				return -1;
			}

			int parentIndex=myLevel==0?-1:(int)mLevelsList[myLevel-1];
			if(mLevelsList.Count<=myLevel)
			{
				mLevelsList.Insert(myLevel,index);
			}
			else
			{
				// Overwriting the slot makes later questions one level deeper attach to this newer
				// one instead of the earlier one.
				mLevelsList[myLevel]=index;
			}
			return parentIndex;

		}


		protected override void CheckConcurrency(BacchusBusinessBase parent, BacchusBusinessBase serverState) 
		{
			// -1 means there is no existing parent to check against, so the check is skipped.
			if(ParentID!=-1)
			{
				BankQuestion theServerBankQuestionVersion=BankQuestion.GetServerBankQuestion(ParentID);
				// A negative server ID, or a Version different from mParentVersion, records the
				// "BankQuestionsChanged" broken rule for this batch.
				if(theServerBankQuestionVersion.ID < 0 || theServerBankQuestionVersion.Version!=mParentVersion)
					BrokenRules.Assert("BankQuestionsChanged", 
						"Bank questions have been changed by another user since they were fetched and must be reloaded", 
						"CollectionConcurrency" , true);
			}

		}

		public static BankQuestionHierarchy NewBankQuestionHierarchy(ArrayList questions,int parentID,long parentVersion)
		{
			return new BankQuestionHierarchy(questions,parentID,parentVersion);
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Maps each TempID to its list position, so a child's temporary ParentID can be traced
			// back to the parent object.
			SortedList levelsMap=new SortedList();
			for(int i=0;i<mNewBankQuestions.Count;++i)
			{
				HierarchicalBankQuestion question=mNewBankQuestions[i] as HierarchicalBankQuestion;
				levelsMap.Add(question.TempID,i);
			}
			
			//on levels insert, let parent id point to the new inserted parent, using the TempID
			foreach(HierarchicalBankQuestion hBankQuestion in mNewBankQuestions)
			{
				// Parents come first in the list, so each parent has already been through Update
				// and carries its new ID when its children are reached. A ParentID missing from
				// the map is the batch's outer parent and is left unchanged.
				if(levelsMap.ContainsKey(hBankQuestion.ParentID))
				{
					int parentIndex=(int)levelsMap[hBankQuestion.ParentID];
					int insertedParentID=(mNewBankQuestions[parentIndex] as HierarchicalBankQuestion).ID;
					// If the parent's ID is still -1, the child keeps the temporary value.
					if(insertedParentID!=-1)
					{
						hBankQuestion.ParentID=insertedParentID;
					}
				}

				// Each question is saved individually, with no parent object passed.
				hBankQuestion.Update(null,args);
			}
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			//To save by parent, nothing done here
			return null;
		}

		protected override CSLA.CriteriaBase NewCriteria()
		{
			//No Criteria is needed
			return null;
		}

		protected override void ReFetch()
		{
		}



		public override string FriendlyName
		{
			get
			{
				return ID.ToString();
			}
		}
	}
	
	/// <summary>
	/// Field-by-field snapshot of one Question plus a TempID. It is written through the
	/// "BankQuestion" alias given by DBAlias.
	/// </summary>
	[Serializable]
	public class HierarchicalBankQuestion:BacchusBusinessBase2
	{
		private int	mTempID=-1;
		private string mQuestionText=string.Empty;
		private int mScore=0;
		private int mAreaOfStandardID=-1;
		private string mGuidance=string.Empty;
		private bool mUsePredefinedResponse=false;
		private int mCreatedByPersonID=-1;
		private string mYesResponseText=string.Empty;
		private bool mAllowEditYesResponseText=false;
		private string mNoResponseText=string.Empty;
		private bool mAllowEditNoResponseText=false;
		private bool mRaiseNcOnNoResponse=false;
		private int mNoResponseNcSourceID=-1;
		private int mNoResponseNcSeverityID=-1;
		private string mPartialResponseText=string.Empty;
		private bool mAllowEditPartialResponseText=false;
		private bool mRaiseNcOnPartialResponse=false;
		private int mPartialResponseNcSourceID=-1;
		private int mPartialResponseNcSeverityID=-1;
		private bool mIsCategory=false;
		protected bool mNoResponseNCRaiseAsOccInc = false;
		protected int mNoResponseNCAuditCategoryID = -1;
		protected int mNoResponseNCRiskAssessmentID = -1;
		protected bool mPartialResponseNCRaiseAsOccInc = false;
		protected int mPartialResponseNCAuditCategoryID = -1;
		protected int mPartialResponseNCRiskAssessmentID = -1;
		protected bool mNoResponseSecondaryResponseRequired = false;
		protected bool mPartialResponseSecondaryResponseRequired = false;


		private HierarchicalBankQuestion():base()
		{
			// Each instance draws a fresh number from Session2.NewID, and its children use that
			// number as their ParentID until the instance is saved.
			mTempID=Session2.NewID;		
		}

		public int TempID
		{
			get{return mTempID;}
		}

		
		public string QuestionText
		{
			get{return mQuestionText;}
		}

		internal static HierarchicalBankQuestion NewHierarchicalBankQuestion(Question question, int parentID)
		{
			HierarchicalBankQuestion hQuestion = new HierarchicalBankQuestion();
			hQuestion.ParentID = parentID;
			// ParentID is set first, and CopyFromQuestion does not touch it.
			hQuestion.CopyFromQuestion(question);
			return hQuestion;
		}


		/// <summary>
		/// Copies values out rather than keeping the Question, so the saved record reflects the
		/// source as it was at this call.
		/// </summary>
		private void CopyFromQuestion(Question question)
		{
			mUsePredefinedResponse = question.UsePredefinedResponse;
			mAllowEditYesResponseText = question.AllowEditYesResponseText;
			mAllowEditNoResponseText = question.AllowEditNoResponseText;
			mAllowEditPartialResponseText = question.AllowEditPartialResponseText;
			mRaiseNcOnNoResponse = question.RaiseNcOnNoResponse;
			mRaiseNcOnPartialResponse = question.RaiseNcOnPartialResponse;
			mQuestionText = question.QuestionText;
			mScore = question.Score;
			mGuidance = question.Guidance;
			mYesResponseText = question.YesResponseText;
			mNoResponseText = question.NoResponseText;
			mPartialResponseText = question.PartialResponseText;
			mNoResponseNcSeverityID = question.NoResponseNcSeverityID;
			mNoResponseNcSourceID = question.NoResponseNcSourceID;
			mPartialResponseNcSeverityID = question.PartialResponseNcSeverityID;
			mPartialResponseNcSourceID = question.PartialResponseNcSourceID;
			mAreaOfStandardID = question.AreaOfStandardID;
			mIsCategory = question.IsCategory;
			mNoResponseNCRaiseAsOccInc = question.NoResponseNCRaiseAsOccInc;
			mNoResponseNCAuditCategoryID = question.NoResponseNCAuditCategoryID;
			mNoResponseNCRiskAssessmentID = question.NoResponseNCRiskAssessmentID;
			mPartialResponseNCRaiseAsOccInc = question.PartialResponseNCRaiseAsOccInc;
			mPartialResponseNCAuditCategoryID = question.PartialResponseNCAuditCategoryID;
			mPartialResponseNCRiskAssessmentID = question.PartialResponseNCRiskAssessmentID;
			mNoResponseSecondaryResponseRequired = question.NoResponseSecondaryResponseRequired;
			mPartialResponseSecondaryResponseRequired = question.PartialResponseSecondaryResponseRequired;
			
		}

		protected override void ReFetch()
		{
		}

		protected override void CheckConcurrency(BacchusBusinessBase parent, BacchusBusinessBase serverState)
		{
			
		}

		protected override void DoUpdateThis(UpdateEventArgs args)
		{
			// The audit transaction is opened only when the logger is installed, and the base
			// update runs inside it. PopulateLogEntry receives a blank HierarchicalBankQuestion,
			// this instance and an XmlChangeSetGenerator before the commit.
			BusinessObjectAuditLogger al = new BusinessObjectAuditLogger(this.ConnectionID);
			try
			{
				if( al.Installed )
				{
					al.BeginTransaction( );
				}
				base.DoUpdateThis(args);
				if( al.Installed )
				{
					al.PopulateLogEntry(SessionID, ID, OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.Audits, ID.ToString(), OblaVo.Bacchus.Security.Common.SecurableObjectType.BankQuestion,new HierarchicalBankQuestion(), this, new Traceability.XmlChangeSetGenerator());
					al.CommitTransaction( ); 
				}
			}
			catch( Exception )
			{
				// On any exception the audit transaction is rolled back, and the same exception is
				// rethrown with its stack trace kept.
				al.RollbackTransaction( );
				throw;
			}
		}

		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			ArrayList SQLParams = new ArrayList();
			// @ID is added only for Modify, so an insert sends no ID.
			if(updateType==BusinessBaseUpdateType.Modify)
				SQLParams.Add(ConnectionFactory.GetParameter("@ID",ID,-1,"Sql"));
			// Question text is trimmed before it is sent.
			SQLParams.Add(ConnectionFactory.GetParameter("@QuestionText",mQuestionText.Trim(),string.Empty,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@ParentID",ParentID,-1,"Sql"));
			// SortOrder is always sent as -1.
			SQLParams.Add(ConnectionFactory.GetParameter("@SortOrder",-1,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@CreatedByPersonID",mCreatedByPersonID,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@Score",mScore,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@AreaOfStandardID",mAreaOfStandardID,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@Guidance",mGuidance,string.Empty,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@UsePredefinedResponse",mUsePredefinedResponse,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@YesResponseText",mYesResponseText,string.Empty,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@AllowEditYesResponseText",mAllowEditYesResponseText,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseText",mNoResponseText,string.Empty,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@AllowEditNoResponseText",mAllowEditNoResponseText,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@RaiseNCOnNoResponse",mRaiseNcOnNoResponse,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseNCSourceID",mNoResponseNcSourceID,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseNCSeverityID",mNoResponseNcSeverityID,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseText",mPartialResponseText,string.Empty,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@AllowEditPartialResponseText",mAllowEditPartialResponseText,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@RaiseNCOnPartialResponse",mRaiseNcOnPartialResponse,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseNCSourceID",mPartialResponseNcSourceID,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseNCSeverityID",mPartialResponseNcSeverityID,-1,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@IsCategory",mIsCategory,null,"Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseNCRaiseAsOccInc", this.mNoResponseNCRaiseAsOccInc, false, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseNCAuditCategoryID", this.mNoResponseNCAuditCategoryID, -1, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseNCRiskAssessmentID", this.mNoResponseNCRiskAssessmentID, -1, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseNCRaiseAsOccInc", this.mPartialResponseNCRaiseAsOccInc, false, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseNCAuditCategoryID", this.mPartialResponseNCAuditCategoryID, -1, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseNCRiskAssessmentID", this.mPartialResponseNCRiskAssessmentID, -1, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@NoResponseSecondaryResponseRequired", this.mNoResponseSecondaryResponseRequired, false, "Sql"));
			SQLParams.Add(ConnectionFactory.GetParameter("@PartialResponseSecondaryResponseRequired", this.mPartialResponseSecondaryResponseRequired, false, "Sql"));
			return (IDataParameter[])SQLParams.ToArray(typeof(IDataParameter));
		}

		protected override string DBAlias
		{
			get
			{
				return "BankQuestion";
			}
		}
	}
}
