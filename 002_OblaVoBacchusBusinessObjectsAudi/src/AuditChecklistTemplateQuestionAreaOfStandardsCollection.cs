/*
 * Holds the area-of-standard links for one audit checklist template question and loads them from
 * the database. Loading goes through Session2 with a criteria carrying the question's ID.
 * DataPortal_Fetch then unwraps that ID, runs a stored procedure and turns each row into a child
 * link object. The New overrides let code written against the base collection create links of this
 * specific type, so added items match fetched ones.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
	public class AuditChecklistTemplateQuestionAreaOfStandardsCollection : QuestionAreaOfStandardsCollection
	{

		#region Properties

		/// <summary>
		/// Casts with as, so an item of another type comes back as null instead of throwing.
		/// </summary>
		public AuditChecklistTemplateQuestionAreaOfStandard this[int index] 
		{
			get { return (List[index] as AuditChecklistTemplateQuestionAreaOfStandard); }
		}
		#endregion

		#region QuestionAreaOfStandardsCollection

		public override QuestionAreaOfStandard NewQuestionAreaOfStandard()
		{
			return AuditChecklistTemplateQuestionAreaOfStandard.NewAuditChecklistTemplateQuestionAreaOfStandard();
		}

		public override QuestionAreaOfStandard NewQuestionAreaOfStandard(int areaOfStandardID)
		{
			return AuditChecklistTemplateQuestionAreaOfStandard.NewAuditChecklistTemplateQuestionAreaOfStandard(areaOfStandardID);
		}

		public override QuestionAreaOfStandard NewQuestionAreaOfStandard(QuestionAreaOfStandard questionAreaOfStandard)
		{
			return AuditChecklistTemplateQuestionAreaOfStandard.NewAuditChecklistTemplateQuestionAreaOfStandard(questionAreaOfStandard);
		}

		public override QuestionAreaOfStandard NewQuestionAreaOfStandard(ROAreaOfStandard areaOfStandard)
		{
			return AuditChecklistTemplateQuestionAreaOfStandard.NewAuditChecklistTemplateQuestionAreaOfStandard(areaOfStandard);
		}
		#endregion

		/// <summary>
		/// Sorting, finding and editing are enabled, and the list is marked as a child of its
		/// owning question.
		/// </summary>
		private AuditChecklistTemplateQuestionAreaOfStandardsCollection()
		{
			AllowSort = true;
			AllowFind = true;
			AllowEdit = true;
			MarkAsChild();
		}

		#region Factory Methods
		
		internal static AuditChecklistTemplateQuestionAreaOfStandardsCollection NewAuditChecklistTemplateQuestionAreaOfStandardsCollection()
		{
			return new AuditChecklistTemplateQuestionAreaOfStandardsCollection();
		}

		internal static AuditChecklistTemplateQuestionAreaOfStandardsCollection GetAuditChecklistTemplateQuestionAreaOfStandardsCollection(AuditChecklistTemplateQuestion parent)
		{
			// Only the parent's ID travels in the criteria; it arrives back in DataPortal_Fetch.
			return (AuditChecklistTemplateQuestionAreaOfStandardsCollection) Session2.Instance().GetList(new Criteria(parent.ID));
		}

		#endregion

		#region Fetch Support

		protected override void DataPortal_Fetch(object criteria)
		{
			// The criteria must be this class's Criteria; its ParentID selects which question's
			// links are loaded.
			AuditChecklistTemplateQuestionAreaOfStandardsCollection.Criteria context = criteria as AuditChecklistTemplateQuestionAreaOfStandardsCollection.Criteria;
			Fetch(context.ParentID);
		}

		private void Fetch(Question parent)
		{
			Fetch(parent.ID);
		}

		private void Fetch(BankQuestion parent)
		{
			Fetch(parent.ID);
		}

		/// <summary>
		/// Opens its own connection and adds one child per returned row, appending to whatever the
		/// list already holds. When no rows come back, the list stays as it was.
		/// </summary>
		protected void Fetch(int parentID)
		{
			using(IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectAuditChecklistTemplateQuestionAreaOfStandardsByQuestionID", parentID)))
					{
						try
						{
							while (reader.Read())
							{
								List.Add(AuditChecklistTemplateQuestionAreaOfStandard.GetAuditChecklistTemplateQuestionAreaOfStandard(reader));
							}
						}
						finally
						{
							// The reader is closed even when building a child throws, and before
							// the connection is closed below.
							reader.Close();
						}
					}
				}
				finally
				{
					conn.Close();
				}
			}
		}

		#endregion

		#region Criteria
		[Serializable()]
		protected class Criteria : CriteriaBase
		{
			/// <summary>
			/// The setter is private, so the parent ID is fixed once the criteria is built.
			/// </summary>
			public int ParentID
			{
				get;
				private set;
			}

			public Criteria(int parentID) : base(typeof(AuditChecklistTemplateQuestionAreaOfStandardsCollection))
			{ 
				ParentID = parentID;
			}
		}
		#endregion
	}
}
