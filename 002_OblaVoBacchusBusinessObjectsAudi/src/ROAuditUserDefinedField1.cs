using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for ROAuditUserDefinedField1.
	/// </summary>
	[Serializable()]
	public class ROAuditUserDefinedField1 : ReferenceItem
	{
		#region constructors

		/// <summary>
		/// Constructor required for automatic type instantiation - primary use 
		/// when cast to specific implementation is required .. as used 
		/// historically for hierarchical lists
		/// </summary>
		private ROAuditUserDefinedField1() : base(true) { }

		/// <summary>
		/// Initializes the object from another ReferenceItem
		/// </summary>
		/// <param name="fromItem">parent item</param>
		private ROAuditUserDefinedField1(ROAuditUserDefinedField1 fromItem)
			: base(fromItem)
		{

		}

		private ROAuditUserDefinedField1(AuditUserDefinedField1 fromItem)
			: base(fromItem)
		{ }

		#endregion

		#region factory methods

		/// <summary>
		/// The full hierarchical name, filled by the base ReferenceItem.
		/// </summary>
		public string CalculatedPath
		{
			get { return mFullName; }
		}

		internal static ROAuditUserDefinedField1 GetROAuditUserDefinedField1(SafeDataReader reader, bool textBased)
		{
			ROAuditUserDefinedField1 result = new ROAuditUserDefinedField1();
			result.Fetch(reader, textBased);
			return result;
		}

		internal static ROAuditUserDefinedField1 NewROAuditUserDefinedField1(AuditUserDefinedField1 fromItem)
		{
			return new ROAuditUserDefinedField1(fromItem);
		}

		#endregion

		#region properties for fetching 

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// The true argument matches the hierarchical constructor, so the select includes the
			// hierarchy columns the base Fetch reads.
			return GetSelectProperties("AuditUserDefinedField1", true);
		}

		#endregion
	
	}
}
