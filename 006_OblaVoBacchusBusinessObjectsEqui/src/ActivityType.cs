using System;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CommonStructures;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using System.Reflection;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// This is a generated <see cref="ActivityType"/> business object.
	/// This class is a managed list item.
	/// </summary>
	[Serializable]
	public class ActivityType : ManagedListItemBase
	{ 
		#region Constructors
		
		/// <summary>
		/// Private constructor used to create a new <see cref="ActivityType"/> object by the factory methods.
		/// </summary>
		private ActivityType(int id): base(id, false)
		{}

		/// <summary>
		/// Private constructor used during deserialization.
		/// </summary>
		private ActivityType() : base(false)
		{}
		
		#endregion // Constructors
		
		#region Factory Methods

		/// <summary>
		/// Creates a new <see cref="ActivityType"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityType"/> object.</returns>
		public static ActivityType NewActivityType()
		{			
			// Gets a fresh ID from the session; code that already has an ID calls
			// CreateActivityTypeWithID.
			return CreateActivityTypeWithID(Session2.NewID);
		}

		/// <summary>
		/// Creates a new <see cref="ActivityType"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityType"/> object.</returns>
		internal static ActivityType CreateActivityTypeWithID(int ID)
		{			
			// Internal, so only this assembly can create a type with a chosen ID, which must not
			// collide with existing ones.
			return new ActivityType(ID);
		}
		
		/// <summary>
		/// Returns a <see cref="ActivityType"/> object, based on the given ID.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityType"/> object.</returns>
		public static ActivityType GetActivityType(int id)
		{
			return Session2.Instance().GetObject(
				new DefaultCriteria(id, typeof(ActivityType))) as ActivityType;
        }

		/// <summary>
		/// Returns a <see cref="ActivityType"/> object, based on the given SafeDataReader.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityType"/> object.</returns>
		internal static ActivityType GetActivityType(SafeDataReader reader)
		{			
			ActivityType item = new ActivityType();
			// Loads from the reader's current row; the caller positions the reader and advances
			// it.
			item.Fetch(reader, false);
			return item;
        }
 
		#endregion
		/// <summary>
		/// Gets an object containing the properties to load.
		/// </summary>
		/// <returns>
		/// A <see cref="FieldCollection"/> containing all the 
		/// fields of the <see cref="ActivityType"/> object. 
		/// </returns> 

		public static FieldCollection GetSelectProperties()
		{
			// Passes false, matching the flag the constructors give the base; ActivityOutcome
			// passes true.
			return GetSelectProperties(typeof(ActivityType).Name, false);
		}
		/// <summary>
		/// Ties security checks on activity types to their own securable object type.
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
			get {return SecurableObjectType.ActivityType;}
		}

		protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
		{
			get { return ModuleKey.Equipment; }
		}
	}
}
