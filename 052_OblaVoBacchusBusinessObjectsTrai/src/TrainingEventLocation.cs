/*
 * Defines a training event location as a managed list item with no fields of its own. A new
 * location takes a session-issued ID, and an existing one is loaded by ID through the session or
 * filled by position from a data reader. Its select list comes from ManagedListItemBase under this
 * type's name, and the security layer sees it as a training event location in the Training module.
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
	/// This is a generated <see cref="TrainingEventLocation"/> business object.
	/// </summary>
	[Serializable]
	public class TrainingEventLocation : ManagedListItemBase
	{
		#region Variable Declaration/Initialisation
		#region Attribute declarations
		#endregion

		#region SetDefaults Methods
		#endregion
		#endregion

		#region Constructors/Factory Methods
		/*New method Required to support Copying of objects, do not delete*/
		private TrainingEventLocation() : base(true)
		{ /* require use of factory method */
		}

		/// <summary>
		/// NewTrainingEventLocation calls this constructor with Session2.NewID, while the private
		/// parameterless constructor serves the reader-based factory.
		/// </summary>
		private TrainingEventLocation(Int32 id) : base(id, true)
		/*This contructor is required to support CSLA 2 creation and fetch logic*/
		{}
		

		#region NewTrainingEventLocation Factory Method
		public static TrainingEventLocation NewTrainingEventLocation()
		{
			var returnValue = new TrainingEventLocation(Session2.NewID);
			return returnValue;
		}

		#endregion
		#region GetTrainingEventLocation Factory Method
		/// <summary>
		/// Because of the as cast, this returns null rather than throwing if the session hands back
		/// an object of another type.
		/// </summary>
		public static TrainingEventLocation GetTrainingEventLocation(int id)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(TrainingEventLocation))) as TrainingEventLocation;
		}
		#endregion
		#region GetTrainingEventLocation Factory Method
		/// <summary>
		/// Calls Fetch(reader, false), so the columns are read by position.
		/// </summary>
		public static TrainingEventLocation GetTrainingEventLocation(SafeDataReader reader)
		{
			var returnValue = new TrainingEventLocation();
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
		/// typeof(...).Name gives TrainingEventLocation, so the field prefix follows the class
		/// name.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return ManagedListItemBase.GetSelectProperties(typeof(TrainingEventLocation).Name, true);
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

		/// <summary>
		/// Together with Module, this identifies the object to the security layer as a training
		/// event location in the Training module.
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.TrainingEventLocation; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Training; }
		}

		#endregion
	}
}
