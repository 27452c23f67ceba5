using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for ROAuditQuestionSecondaryAssessment.
	/// </summary>
	[Serializable()]
	public class ROAuditQuestionSecondaryAssessment : ReferenceItem
	{
		#region constructors

		/// <summary>
		/// Constructor required for automatic type instantiation - primary use 
		/// when cast to specific implementation is required .. as used 
		/// historically for hierarchical lists
		/// </summary>
		protected ROAuditQuestionSecondaryAssessment() : base(false) { }

		/// <summary>
		/// Initializes the object from another ReferenceItem
		/// </summary>
		/// <param name="fromItem">parent item</param>
		private ROAuditQuestionSecondaryAssessment(ROAuditQuestionSecondaryAssessment fromItem)
			: base(fromItem)
		{

		}

		private ROAuditQuestionSecondaryAssessment(AuditQuestionSecondaryAssessment fromItem)
			: base (fromItem)
		{}

		#endregion

		#region factory methods
		
		/// <summary>
		/// The base(false) constructor makes this a flat reference item, with the base Fetch
		/// filling the fields.
		/// </summary>
		internal static ROAuditQuestionSecondaryAssessment GetROAuditQuestionSecondaryAssessment(SafeDataReader reader, bool textBased)
		{
			ROAuditQuestionSecondaryAssessment category = new ROAuditQuestionSecondaryAssessment();
			category.Fetch(reader, textBased);
			return category;
		}

		internal static ROAuditQuestionSecondaryAssessment NewROAuditQuestionSecondaryAssessment(AuditQuestionSecondaryAssessment a)
		{
			return new ROAuditQuestionSecondaryAssessment(a);
		}

		#endregion

		#region properties for fetching 
		
		/// <summary>
		/// The false argument matches the non-hierarchical constructor; the two must agree.
		/// </summary>
		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("AuditQuestionSecondaryAssessment", false);
		}

		#endregion
	

		protected override string DBAlias
		{
			get { return "AuditQuestionSecondaryAssessment"; }
		}
	}
}
