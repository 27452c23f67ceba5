/*
 * A read-only reference item for TrainingUserDefinedField5 values. It can be built from a reader
 * row, copied from another read-only item, or copied from an editable TrainingUserDefinedField5.
 * Its private constructors leave the internal factories as the only way in. The behaviour lives in
 * ReferenceItem, with TrainingUserDefinedField5 as the name for its select fields.
 */
using System;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;


namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// Summary description for ROTrainingUserDefinedField5.
	/// </summary>
	[Serializable()]
	public class ROTrainingUserDefinedField5 : ReferenceItem
	{
		private ROTrainingUserDefinedField5() 
			: base(true) { }


		private ROTrainingUserDefinedField5(ROTrainingUserDefinedField5 fromItem) 
			: base(fromItem) { }

		private ROTrainingUserDefinedField5(TrainingUserDefinedField5 fromItem) 
			: base(fromItem) { }


		public static FieldCollection GetSelectProperties()
		{
			return ReferenceItem.GetSelectProperties("TrainingUserDefinedField5", true);
		}
			

		/// <summary>
		/// Fetch reads from the caller's current reader row, and textBased is passed straight
		/// through to it.
		/// </summary>
		internal static ROTrainingUserDefinedField5 GetROTrainingUserDefinedField5(SafeDataReader reader, bool textBased)
		{
			ROTrainingUserDefinedField5 newObject = new ROTrainingUserDefinedField5();

			newObject.Fetch(reader, textBased);
			return newObject;
		}

		internal static ROTrainingUserDefinedField5 NewROTrainingUserDefinedField5(ROTrainingUserDefinedField5 fromItem)
		{
			return new ROTrainingUserDefinedField5(fromItem);
		}

		internal static ROTrainingUserDefinedField5 NewROTrainingUserDefinedField5(TrainingUserDefinedField5 fromItem)
		{
			return new ROTrainingUserDefinedField5(fromItem);
		}

		
	}
}
