/*
 * Defines a training event category as a managed list item. A new category takes a session-issued
 * ID, and an existing one is loaded by ID through the session or filled by position from a data
 * reader. Deletion is refused when the category's ID equals any SystemTrainingEventCategory value,
 * and the security layer sees the object as a training event category in the Training module.
 */
using System;
using CSLA;
using OblaVo.Filters.Conditions;
using CSLA.Data;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// This is a generated <see cref="TrainingEventCategory"/> business object.
	/// </summary>
	[Serializable]
	public class TrainingEventCategory : ManagedListItemBase
	{
		#region Variable Declaration/Initialisation
		#region Attribute declarations
		#endregion

		#region SetDefaults Methods
		#endregion
		#endregion

		#region Constructors/Factory Methods
		/*New method Required to support Copying of objects, do not delete*/
		private TrainingEventCategory() : base(true)
		{ /* require use of factory method */
		}

		/// <summary>
		/// Passes the ID and true to the base constructor; NewTrainingEventCategory calls it with
		/// Session2.NewID.
		/// </summary>
		private TrainingEventCategory(Int32 id) : base(id, true)
		/*This contructor is required to support CSLA 2 creation and fetch logic*/
		{}
		

		#region NewTrainingEventCategory Factory Method
		public static TrainingEventCategory NewTrainingEventCategory()
		{
			var returnValue = new TrainingEventCategory(Session2.NewID);
			return returnValue;
		}

		#endregion
		#region GetTrainingEventCategory Factory Method
		/// <summary>
		/// Loads through the session with a DefaultCriteria for this type; the as cast yields null
		/// if the session returns an object of another type.
		/// </summary>
		public static TrainingEventCategory GetTrainingEventCategory(int id)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(TrainingEventCategory))) as TrainingEventCategory;
		}
		#endregion
		#region GetTrainingEventCategory Factory Method
		/// <summary>
		/// Calls Fetch(reader, false), so the columns are read by position.
		/// </summary>
		public static TrainingEventCategory GetTrainingEventCategory(SafeDataReader reader)
		{
			var returnValue = new TrainingEventCategory();
			returnValue.Fetch(reader, false);
			return returnValue;
		}
		#endregion
		#endregion
		#region Attribute Properties
		#endregion

		#region Child Properties
		#endregion

		#region Query Properties
		/// <summary>
		/// typeof(...).Name gives TrainingEventCategory, so the field prefix follows the class
		/// name.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return ManagedListItemBase.GetSelectProperties(typeof(TrainingEventCategory).Name, true);
		}
		#endregion
		#region Connection Properties
		#endregion
		#region SaveAsNewTempID Method
		#endregion
		#region InternalInitialiseTransactionalProperties
		#endregion

		#region Children Access

		#endregion
		#region Fetch

		#endregion

		#region Data Access
		#endregion

		#region CheckRules

		#endregion

		#region Other

		#endregion

        /// <summary>
        /// Compares the ID with each SystemTrainingEventCategory value cast to int. For example, if
        /// any member had the value 2, category 2 could not be deleted, while any other ID passes
        /// this check.
        /// </summary>
        public override bool CanDelete()
        {
            // Cannot delete system items
            foreach (var value in Enum.GetValues(typeof (SystemTrainingEventCategory)))
            {
                if ((int)value == ID)
                    return false;
            }

            return true;
        }

		/// <summary>
		/// Together with Module, this identifies the object to the security layer as a training
		/// event category in the Training module.
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.TrainingEventCategory; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Training; }
		}
    }
}
