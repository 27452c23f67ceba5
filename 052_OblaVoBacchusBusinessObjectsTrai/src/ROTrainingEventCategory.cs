/*
 * A read-only reference item for training event categories. It can be built from a reader row,
 * copied from another read-only item, or copied from an editable TrainingEventCategory. Its
 * constructors are private, so instances come only from the internal factories. The behaviour
 * lives in ReferenceItem; this class supplies the name TrainingEventCategory for both the select
 * fields and DBAlias.
 */
using System;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;


namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// Summary description for ROTrainingEventCategory.
	/// </summary>
	[Serializable()]
	public class ROTrainingEventCategory : ReferenceItem
	{
		private ROTrainingEventCategory() 
			: base(true) { }


		private ROTrainingEventCategory(ROTrainingEventCategory fromItem) 
			: base(fromItem) { }

        private ROTrainingEventCategory (TrainingEventCategory fromItem) 
			: base(fromItem) { }


		public static FieldCollection GetSelectProperties()
		{
			return ReferenceItem.GetSelectProperties("TrainingEventCategory", true);
		}
			

		/// <summary>
		/// Fetch reads from the caller's current reader row, and textBased is passed straight
		/// through to it.
		/// </summary>
		internal static ROTrainingEventCategory GetROEventCategory(SafeDataReader reader, bool textBased)
		{
            ROTrainingEventCategory newObject = new ROTrainingEventCategory();

			newObject.Fetch(reader, textBased);
			return newObject;
		}

		internal static ROTrainingEventCategory NewROEventCategory(ROTrainingEventCategory fromItem)
		{
			return new ROTrainingEventCategory(fromItem);
		}

		internal static ROTrainingEventCategory NewROEventCategory(TrainingEventCategory fromItem)
		{
			return new ROTrainingEventCategory(fromItem);
		}

		protected override string DBAlias
		{
			get { return "TrainingEventCategory"; }
		}

		
	}
}
