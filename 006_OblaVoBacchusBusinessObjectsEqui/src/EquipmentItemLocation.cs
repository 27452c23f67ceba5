/*
 * Managed-list item for equipment item locations: new items get a session ID, and existing ones
 * load by ID through Session2, by path through DataPortal, or from a reader row when a list builds
 * them. The security overrides give the base class the EquipmentItemLocation object type and the
 * Equipment module.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Manages EquipmentItemLocation.
	/// </summary>
	[Serializable]
	public class EquipmentItemLocation : ManagedListItemBase
	{
		#region Constructor
		private EquipmentItemLocation (int id) : base(id, true)
		{}

		private EquipmentItemLocation() : base(true)
		{}
		#endregion

		#region Factory Methods
	
		public static EquipmentItemLocation NewEquipmentItemLocation()
		{
			return new EquipmentItemLocation(Session2.NewID);
		}

		public static EquipmentItemLocation GetEquipmentItemLocation(int id)
		{
			return Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(id, typeof(EquipmentItemLocation))) as EquipmentItemLocation;
		}

        /// <summary>
        /// Goes directly to DataPortal.Fetch with a PathCriteria, not through Session2 as the ID
        /// overload does.
        /// </summary>
        public static EquipmentItemLocation GetEquipmentItemLocation(string path)
		{
            return DataPortal.Fetch(new PathCriteria(path, typeof(EquipmentItemLocation))) as EquipmentItemLocation;
        }


		/// <summary>
		/// Fills the item from the reader's current row, passing false as the base fetch flag.
		/// </summary>
		internal static EquipmentItemLocation GetEquipmentItemLocation(SafeDataReader reader)
		{
			EquipmentItemLocation equipmentItemLocation = new EquipmentItemLocation();
			equipmentItemLocation.Fetch(reader, false);
			return equipmentItemLocation;
		}

        /// <summary>
        /// Passes this type's name and true to the shared base builder.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return ManagedListItemBase.GetSelectProperties(typeof(EquipmentItemLocation).Name, true);
        }

        #endregion

        #region Security

        /// <summary>
        /// These two overrides report this item's securable type and module to the base class.
        /// </summary>
        protected override SecurableObjectType ObjectType { get { return SecurableObjectType.EquipmentItemLocation; } }
        protected override ModuleKey Module { get { return ModuleKey.Equipment; } }

        #endregion
	}
}
