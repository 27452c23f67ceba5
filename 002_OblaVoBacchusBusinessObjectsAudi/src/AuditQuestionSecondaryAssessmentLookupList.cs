/*
 * Read-only lookup list of secondary assessments, filled through Session2 and registered on the
 * "AuditQuestionSecondaryAssessment" channel. The lookup base uses the select fields, stored
 * procedure name and fetch context given here, and builds each row into a read-only item. When an
 * editable assessment is updated, NewROFromRootObject turns it into the read-only form this list
 * holds.
 */
using System;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
	public class AuditQuestionSecondaryAssessmentLookupList : BacchusLookupCollectionBase
	{
		private AuditQuestionSecondaryAssessmentLookupList() { }
		
		public ROAuditQuestionSecondaryAssessment this[int index] 
		{
			get { return this.List[index] as ROAuditQuestionSecondaryAssessment; }
		}

		public static AuditQuestionSecondaryAssessmentLookupList NewAuditQuestionSecondaryAssessmentLookupList()
		{
			AuditQuestionSecondaryAssessmentLookupList list = new AuditQuestionSecondaryAssessmentLookupList();
			list.RegisterToChannel("AuditQuestionSecondaryAssessment");
			return list;
		}

		public static AuditQuestionSecondaryAssessmentLookupList GetAuditQuestionSecondaryAssessmentLookupList()
		{
			AuditQuestionSecondaryAssessmentLookupList list =
				(AuditQuestionSecondaryAssessmentLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(AuditQuestionSecondaryAssessmentLookupList)));
			list.RegisterToChannel("AuditQuestionSecondaryAssessment");
			return list;
		}

		public static AuditQuestionSecondaryAssessmentLookupList GetAuditQuestionSecondaryAssessmentLookupList(Condition searchCondition)
		{
			AuditQuestionSecondaryAssessmentLookupList list =
				(AuditQuestionSecondaryAssessmentLookupList)Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(AuditQuestionSecondaryAssessmentLookupList)));
			list.RegisterToChannel("AuditQuestionSecondaryAssessment");
			return list;
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return ROAuditQuestionSecondaryAssessment.GetSelectProperties();
		}

		/// <summary>
		/// The textBased flag received from the base is passed straight to the read-only item's
		/// factory.
		/// </summary>
		protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			return ROAuditQuestionSecondaryAssessment.GetROAuditQuestionSecondaryAssessment(reader, textBased);
		}

		protected override string FetchContext{get { return "AuditQuestionSecondaryAssessment";}}

		protected override string FetchSprocName {get { return "SelectAuditQuestionSecondaryAssessments";}}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Only an AuditQuestionSecondaryAssessment is converted; any other updated object
			// gives null.
			if (updatedObject is AuditQuestionSecondaryAssessment)
				return ROAuditQuestionSecondaryAssessment.NewROAuditQuestionSecondaryAssessment(updatedObject as AuditQuestionSecondaryAssessment);

			return null;
		}
	}
}
