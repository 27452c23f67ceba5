/*
 * Read-only reference item for the second audit user defined field, filled either from the current
 * row of a data reader or from an editable AuditUserDefinedField2, with its select fields supplied
 * by ReferenceItem.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// This is the implementation of ROAuditUserDefinedField2.
	/// </summary>
	[Serializable()]
	public class ROAuditUserDefinedField2 : ReferenceItem
	{
		#region Constructors
		/// <summary>
		/// Only GetROAuditUserDefinedField2 uses this constructor, and it fills the object through
		/// Fetch right after.
		/// </summary>
		private ROAuditUserDefinedField2() : base(true)
		{}
		private ROAuditUserDefinedField2(ROAuditUserDefinedField2 fromItem):base(fromItem){}
		private ROAuditUserDefinedField2(AuditUserDefinedField2 fromItem):base(fromItem){}
		#endregion

		public string CalculatedPath				
		{
			get
			{
				// Returns the inherited full name unchanged.
				return mFullName;
			}
		}

		#region Add/Edit methods
		/// <summary>
		/// Hides the base static of the same name; textBased is passed on to the base Fetch without
		/// change.
		/// </summary>
		internal new static ROAuditUserDefinedField2 GetROAuditUserDefinedField2(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROAuditUserDefinedField2 result = new ROAuditUserDefinedField2();
			result.Fetch(reader,textBased);
			return result;
		}		

		internal static ROAuditUserDefinedField2 NewROAuditUserDefinedField2(AuditUserDefinedField2 fromItem)
		{
			return new ROAuditUserDefinedField2(fromItem);
		}		
		#endregion

		#region Static Methods
		public new static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			// The base method is given this item's key and true.
			return OblaVo.Bacchus.BusinessObjects.Common.ReferenceItem.GetSelectProperties("AuditUserDefinedField2",true);
		}
		#endregion
	}
}
