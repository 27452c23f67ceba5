/*
 * A read-only reference item for training event locations. It can be built from a reader row,
 * copied from another read-only item, or copied from an editable TrainingEventLocation. Its
 * private constructors leave the internal factories as the only way in. The behaviour lives in
 * ReferenceItem, with TrainingEventLocation as the name for its select fields.
 */
using System;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;


namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// Summary description for ROTrainingEventLocation.
	/// </summary>
	[Serializable()]
	public class ROTrainingEventLocation : ReferenceItem
	{
		private ROTrainingEventLocation() 
			: base(true) { }


		private ROTrainingEventLocation(ROTrainingEventLocation fromItem) 
			: base(fromItem) { }

		private ROTrainingEventLocation(TrainingEventLocation fromItem) 
			: base(fromItem) { }


		public static FieldCollection GetSelectProperties()
		{
			return ReferenceItem.GetSelectProperties("TrainingEventLocation", true);
		}
			

		/// <summary>
		/// Fetch reads from the caller's current reader row, and textBased is passed straight
		/// through to it.
		/// </summary>
		internal static ROTrainingEventLocation GetROTrainingEventLocation(SafeDataReader reader, bool textBased)
		{
			ROTrainingEventLocation newObject = new ROTrainingEventLocation();

			newObject.Fetch(reader, textBased);
			return newObject;
		}

		internal static ROTrainingEventLocation NewROTrainingEventLocation(ROTrainingEventLocation fromItem)
		{
			return new ROTrainingEventLocation(fromItem);
		}

		internal static ROTrainingEventLocation NewROTrainingEventLocation(TrainingEventLocation fromItem)
		{
			return new ROTrainingEventLocation(fromItem);
		}

		
	}
}
