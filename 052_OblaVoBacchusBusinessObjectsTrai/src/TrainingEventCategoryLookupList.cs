/*
 * Provides a read-only lookup list of training event categories, loaded through the session either
 * in full or filtered by a search Condition. Every factory registers the list to the
 * TrainingEventCategory channel, which is the same name returned as FetchContext. The base
 * collection gets its select fields, row objects and stored procedure name from the overrides
 * here. NewROFromRootObject builds a read-only item from an updated TrainingEventCategory.
 */
using System;
using CSLA;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// This is a generated <see cref="TrainingEventCategoryLookupList"/> business object.
	/// </summary>
	/// <remarks>
	/// The items of this collection are <see cref="ROTrainingEventCategory"/> objects.
	/// </remarks>
	[Serializable]
	public class TrainingEventCategoryLookupList : BacchusLookupCollectionBase
	{
		#region Variable Declaration/Initialisation
		#endregion

		#region Constructors/Factory Methods
		/// <summary>
		/// The constructor is private, so lists come only from the static factories, and each of
		/// those registers the list to the channel.
		/// </summary>
		private TrainingEventCategoryLookupList()
		{
			/* require use of factory method */
		}
		#region Indexers
		/// <summary>
		/// An item that is not a ROTrainingEventCategory comes back as null through the as cast; an
		/// index out of range is left to the underlying List.
		/// </summary>
		public ROTrainingEventCategory this[int index]
		{
			get { return List[index] as ROTrainingEventCategory; }
		}
		#endregion
		#region NewTrainingEventCategoryLookupList Factory Method
		/// <summary>
		/// Creates an empty list without fetching, but still registers it to the channel.
		/// </summary>
		public static TrainingEventCategoryLookupList NewTrainingEventCategoryLookupList()
		{
			var returnValue = new TrainingEventCategoryLookupList();
			returnValue.RegisterToChannel("TrainingEventCategory");
			return returnValue;
		}
		#endregion
		#region GetTrainingEventCategoryLookupList Factory Method
		/// <summary>
		/// Loads the whole list through the session using a DefaultCriteria for this type.
		/// </summary>
		public static TrainingEventCategoryLookupList GetTrainingEventCategoryLookupList()
		{
			var returnValue = Session2.Instance().GetList(
				new DefaultCriteria(typeof(TrainingEventCategoryLookupList))) as TrainingEventCategoryLookupList;
			returnValue.RegisterToChannel("TrainingEventCategory");
			return returnValue;
		}

		/// <summary>
		/// Works like the parameterless loader, but wraps the condition in a DynamicCriteria so the
		/// session can filter the rows.
		/// </summary>
		public static TrainingEventCategoryLookupList GetTrainingEventCategoryLookupList(Condition searchCondition)
		{
			var returnValue = Session2.Instance().GetList(
				new DynamicCriteria(searchCondition, typeof(TrainingEventCategoryLookupList))) as TrainingEventCategoryLookupList;
			returnValue.RegisterToChannel("TrainingEventCategory");
			return returnValue;
		}
		#endregion
		#endregion

		#region Collection Business Methods
		#endregion

		#region Query Properties
		/// <summary>
		/// Uses the read-only item's own field list, so the columns the list selects match what
		/// each row object reads.
		/// </summary>
		protected override FieldCollection GetSelectFields()
		{
			return ROTrainingEventCategory.GetSelectProperties();
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// The textBased flag is passed straight through, so each row object reads its columns by
		/// name or by position as the base collection chooses.
		/// </summary>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROTrainingEventCategory.GetROEventCategory(reader, textBased);
		}

		#endregion

		#region Fetch

		protected override string FetchContext { get { return "TrainingEventCategory"; } }

		protected override string FetchSprocName { get { return "SelectTrainingEventCategorys"; } }

		#endregion

		/// <summary>
		/// Only a TrainingEventCategory produces a read-only item; any other object type returns
		/// null.
		/// </summary>
		protected override Common.IReferenceItem NewROFromRootObject(OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase updatedObject)
		{
			if (updatedObject is TrainingEventCategory)
				return ROTrainingEventCategory.NewROEventCategory(updatedObject as TrainingEventCategory);
			return null;
		}
	}
}
