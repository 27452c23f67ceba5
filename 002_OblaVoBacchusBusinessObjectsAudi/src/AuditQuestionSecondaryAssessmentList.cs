/*
 * Root list of secondary assessments that registers on the "AuditQuestionSecondaryAssessment"
 * channel after each creation or fetch. Fetches go through Session2 with an optional search
 * condition. The managed list base calls back into this class for select fields, row-to-object
 * conversion and the fetch context. Child lookups filter on the parent ID path supplied by the
 * base.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
	public class AuditQuestionSecondaryAssessmentList : ManagedListBase
	{
		private AuditQuestionSecondaryAssessmentList() { }

		#region Properties

		public AuditQuestionSecondaryAssessment this[int index] 
		{
			get { return (List[index] as AuditQuestionSecondaryAssessment); }
		}

		#endregion

		public void Add(AuditQuestionSecondaryAssessment assessment)
		{
			base.Add(assessment);
		}

		public void Remove(AuditQuestionSecondaryAssessment assessment)
		{
			base.Remove(assessment);
		}

		public bool Contains(AuditQuestionSecondaryAssessment item)
		{
			return base.Contains(item);
		}

		#region Factory Methods

		public static AuditQuestionSecondaryAssessmentList NewAuditQuestionSecondaryAssessmentList()
		{
			AuditQuestionSecondaryAssessmentList list = new AuditQuestionSecondaryAssessmentList();
			// Registering makes this list receive notifications published under the same channel
			// name.
			list.RegisterToChannel("AuditQuestionSecondaryAssessment");
			return list;
		}

		public static AuditQuestionSecondaryAssessmentList GetAuditQuestionSecondaryAssessmentList()
		{
			// A null condition is passed on, so the fetch is unfiltered.
			return GetAuditQuestionSecondaryAssessmentList(null);
		}

		public static AuditQuestionSecondaryAssessmentList GetAuditQuestionSecondaryAssessmentList(Condition searchCondition)
		{
			AuditQuestionSecondaryAssessmentList list =
				(AuditQuestionSecondaryAssessmentList)Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria(searchCondition, typeof(AuditQuestionSecondaryAssessmentList)));
			list.RegisterToChannel("AuditQuestionSecondaryAssessment");
			return list;
		}

		#endregion

		/// <summary>
		/// Returns a new item with a session-assigned ID; the item is not added to this list here.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return AuditQuestionSecondaryAssessment.NewAuditQuestionSecondaryAssessment();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return AuditQuestionSecondaryAssessment.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return AuditQuestionSecondaryAssessment.GetAuditQuestionSecondaryAssessment(reader);
		}

		/// <summary>
		/// Fetches a fresh unfiltered list from the store rather than creating an empty one.
		/// </summary>
		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return GetAuditQuestionSecondaryAssessmentList();
		}

		protected override string GetFetchContext()
		{
			return "AuditQuestionSecondaryAssessment";
		}

		protected override IList DoFetchChildren(IReferenceItem parentItem)
		{
			return GetAuditQuestionSecondaryAssessmentList(new SimpleCondition(base.GetParentIDPath(), "=", parentItem.ID));
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// -1 stands for no parent and selects items whose parent ID path does not exist. Any
			// other value, e.g. 12, selects items whose parent ID equals 12.
			if(parentID == -1)
				return GetAuditQuestionSecondaryAssessmentList(new SimpleCondition(base.GetParentIDPath(), Operator.DoesNotExist));
			else
				return GetAuditQuestionSecondaryAssessmentList(new SimpleCondition(base.GetParentIDPath(), "=", parentID));
		}
	}
}
