/*
 * A read-only reference item for TrainingUserDefinedField6 values. It can be built from a reader
 * row, copied from another read-only item, or copied from an editable TrainingUserDefinedField6.
 * Its private constructors leave the internal factories as the only way in. The behaviour lives in
 * ReferenceItem, with TrainingUserDefinedField6 as the name for its select fields.
 */
using System;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;


namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// Summary description for ROTrainingUserDefinedField6.
	/// </summary>
	[Serializable()]
	public class ROTrainingUserDefinedField6 : ReferenceItem
	{
		private ROTrainingUserDefinedField6() 
			: base(true) { }


		private ROTrainingUserDefinedField6(ROTrainingUserDefinedField6 fromItem) 
			: base(fromItem) { }

		private ROTrainingUserDefinedField6 (TrainingUserDefinedField6 fromItem) 
			: base(fromItem) { }


		public static FieldCollection GetSelectProperties()
		{
			return ReferenceItem.GetSelectProperties("TrainingUserDefinedField6", true);
		}
			

		/// <summary>
		/// Fetch reads from the caller's current reader row, and textBased is passed straight
		/// through to it.
		/// </summary>
		internal static ROTrainingUserDefinedField6 GetROTrainingUserDefinedField6(SafeDataReader reader, bool textBased)
		{
			ROTrainingUserDefinedField6 newObject = new ROTrainingUserDefinedField6();

			newObject.Fetch(reader, textBased);
			return newObject;
		}

		internal static ROTrainingUserDefinedField6 NewROTrainingUserDefinedField6(ROTrainingUserDefinedField6 fromItem)
		{
			return new ROTrainingUserDefinedField6(fromItem);
		}

		internal static ROTrainingUserDefinedField6 NewROTrainingUserDefinedField6(TrainingUserDefinedField6 fromItem)
		{
			return new ROTrainingUserDefinedField6(fromItem);
		}

		
	}
}
