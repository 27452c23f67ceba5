/*
 * Links one area of standard to an audit checklist template question as a child object. The link
 * is identified by the standard's ID and has the question as its parent. It can be built blank,
 * from an ID, from another standard object (whose description or calculated path becomes its
 * description), or read from a data row. On save, the owning question's ID is copied in as the
 * parent ID before each delete or insert stored procedure runs. An insert first counts the
 * existing links, so the same pair is stored only once.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
	public class AuditChecklistTemplateQuestionAreaOfStandard : QuestionAreaOfStandard
	{
		/// <summary>
		/// Every other constructor chains here, so every instance is marked as a child object.
		/// </summary>
		private AuditChecklistTemplateQuestionAreaOfStandard()
		{
			MarkAsChild();
		}

		private AuditChecklistTemplateQuestionAreaOfStandard(int ID) : this()
		{
			SetID(ID);
		}

		private AuditChecklistTemplateQuestionAreaOfStandard(QuestionAreaOfStandard standard) : this(standard.ID)
		{
			mStandardDescription = standard.StandardDescription;
		}

		/// <summary>
		/// A read-only standard supplies its CalculatedPath as the description shown for the link.
		/// </summary>
		private AuditChecklistTemplateQuestionAreaOfStandard(ROAreaOfStandard standard) : this(standard.ID)
		{
			mStandardDescription = standard.CalculatedPath;
		}
		
		#region Factory Methods
		
		internal static AuditChecklistTemplateQuestionAreaOfStandard NewAuditChecklistTemplateQuestionAreaOfStandard()
		{
			return new AuditChecklistTemplateQuestionAreaOfStandard();
		}

		internal static AuditChecklistTemplateQuestionAreaOfStandard NewAuditChecklistTemplateQuestionAreaOfStandard(int standardID)
		{
			return new AuditChecklistTemplateQuestionAreaOfStandard(standardID);
		}

		internal static AuditChecklistTemplateQuestionAreaOfStandard NewAuditChecklistTemplateQuestionAreaOfStandard(QuestionAreaOfStandard standard)
		{
			return new AuditChecklistTemplateQuestionAreaOfStandard(standard);
		}

		internal static AuditChecklistTemplateQuestionAreaOfStandard NewAuditChecklistTemplateQuestionAreaOfStandard(ROAreaOfStandard standard)
		{
			return new AuditChecklistTemplateQuestionAreaOfStandard(standard);
		}

		internal static AuditChecklistTemplateQuestionAreaOfStandard GetAuditChecklistTemplateQuestionAreaOfStandard(SafeDataReader reader)
		{
			AuditChecklistTemplateQuestionAreaOfStandard stand = new AuditChecklistTemplateQuestionAreaOfStandard();
			stand.Fetch(reader);
			return stand;
		}
		
		#endregion

		/// <summary>
		/// Row columns map QuestionID to the parent ID and AreaOfStandardID to the ID. Setting mOID
		/// to the same ID and calling MarkOld makes the object count as already stored rather than
		/// new.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetParentID(reader.GetInt32("QuestionID"));
			SetID(reader.GetInt32("AreaOfStandardID"));
			mStandardDescription = reader.GetString("StandardDescription");
			mOID = ID;
			MarkOld();
		}

		#region Fetch Support

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The parent ID is refreshed from the owning question right before the delete
			// parameters are built.
			SetParentID((args.Parent as AuditChecklistTemplateQuestion).ID);
			helper.ExecuteNonQuery(args.Transaction, "DeleteAuditChecklistTemplateQuestionAreaOfStandard", GetParametersCollection(BusinessBaseUpdateType.Delete));
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as AuditChecklistTemplateQuestion).ID);

			// Example: if question 7 already links standard 3, the count stored procedure returns
			// 1 and no insert runs, so a duplicate link is skipped.
			int count =  (int)helper.ExecuteScalar(args.Transaction, "CountAuditChecklistTemplateQuestionAreaOfStandards",GetParametersCollection(BusinessBaseUpdateType.Insert));
			if(count == 0)
				helper.ExecuteNonQuery(args.Transaction, "InsertNewAuditChecklistTemplateQuestionAreaOfStandard", GetParametersCollection(BusinessBaseUpdateType.Insert));
		}
		#endregion

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Finds the counterpart with the same ID in the parent's AreaOfStandardsCollection.
			// With no parent there is nothing to match, so null is returned.
			if(parentServerObject != null)
				return (parentServerObject as AuditChecklistTemplateQuestion).AreaOfStandardsCollection.ItemByID(ID);

			return null;
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		#region Criteria
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// Stays -1 until the constructor stores the given ID.
			/// </summary>
			public int mID = -1;
			public Criteria(int ID) : base(typeof(AuditChecklistTemplateQuestionAreaOfStandard))
			{
				mID = ID;
			}
		}
		#endregion
	}
}
