/*
 * Read-only reference item for other subjects, filled from the current row of a data reader or
 * from an editable OtherSubject, with select fields from ReferenceItem.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// This is the implementation of ROOtherSubject.
	/// </summary>
	[Serializable()]
	public class ROOtherSubject : ReferenceItem
	{
		#region Constructors
		/// <summary>
		/// Used only by GetROOtherSubject, which fills the object through Fetch.
		/// </summary>
		private ROOtherSubject() : base(true){}
		private ROOtherSubject(ROOtherSubject fromItem):base(fromItem){}
		private ROOtherSubject(OtherSubject fromItem):base(fromItem){}
		#endregion

		public string CalculatedPath
		{
			get
			{
				// Returns the inherited full name as it is.
				return mFullName;
			}
		}
		#region Add/Edit methods
		/// <summary>
		/// Hides the base static method; the reader must already be on the row to read.
		/// </summary>
		internal new static ROOtherSubject GetROOtherSubject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROOtherSubject result = new ROOtherSubject();
			result.Fetch(reader,textBased);
			return result;
		}		

		internal static ROOtherSubject NewROOtherSubject(OtherSubject otherSubject)
		{
			return new ROOtherSubject(otherSubject);
		}		
		#endregion

		#region Static Methods
		public new static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			// Passes the "OtherSubject" key and true to the base method.
			return OblaVo.Bacchus.BusinessObjects.Common.ReferenceItem.GetSelectProperties("OtherSubject",true);
		}
		#endregion
	}
}
