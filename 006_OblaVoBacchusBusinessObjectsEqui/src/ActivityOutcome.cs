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
	/// This is a generated <see cref="ActivityOutcome"/> business object.
	/// This class is a managed list item.
	/// </summary>
	[Serializable]
	public class ActivityOutcome : ManagedListItemBase
	{ 
		#region Constructors
		
		/// <summary>
		/// Private constructor used to create a new <see cref="ActivityOutcome"/> object by the factory methods.
		/// </summary>
		private ActivityOutcome(int id): base(id, true)
		{}

		/// <summary>
		/// Private constructor used during deserialization.
		/// </summary>
		private ActivityOutcome() : base(true)
		{}
		
		#endregion // Constructors
		
		#region Factory Methods

		/// <summary>
		/// Creates a new <see cref="ActivityOutcome"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityOutcome"/> object.</returns>
		public static ActivityOutcome NewActivityOutcome()
		{			
			// Session2.NewID supplies the ID, so the outcome has its key before it is ever saved.
			return new ActivityOutcome(Session2.NewID);
		}
		
		/// <summary>
		/// Returns a <see cref="ActivityOutcome"/> object, based on the given ID.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityOutcome"/> object.</returns>
		public static ActivityOutcome GetActivityOutcome(int id)
		{
			return Session2.Instance().GetObject(
				new DefaultCriteria(id, typeof(ActivityOutcome))) as ActivityOutcome;
        }

		/// <summary>
		/// Returns a <see cref="ActivityOutcome"/> object, based on the given SafeDataReader.
		/// </summary>
		/// <returns>A reference to the created <see cref="ActivityOutcome"/> object.</returns>
		internal static ActivityOutcome GetActivityOutcome(SafeDataReader reader)
		{			
			// Built with the parameterless constructor, then loaded from the current reader row.
			ActivityOutcome item = new ActivityOutcome();
			item.Fetch(reader, false);
			return item;
        }
 
		#endregion
		
		/// <summary>
		/// Gets an object containing the properties to load.
		/// </summary>
		/// <returns>
		/// A <see cref="FieldCollection"/> containing all the 
		/// fields of the <see cref="ActivityOutcome"/> object. 
		/// </returns> 
		public static FieldCollection GetSelectProperties()
		{
			// The flag passed here matches the one given to the base constructors; ActivityType
			// passes false throughout.
			return GetSelectProperties(typeof(ActivityOutcome).Name, true);
		}
	
		/// <summary>
		/// Ties security checks on outcomes to their own securable object type.
		/// </summary>
		protected override Bacchus.Security.Common.SecurableObjectType ObjectType
		{
			get {return SecurableObjectType.ActivityOutcome;}
		}

		protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
		{
			get { return ModuleKey.Equipment; }
		}
	}
}
