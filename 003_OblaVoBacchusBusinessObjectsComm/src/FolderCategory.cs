using System;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using Observer;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region FolderCategory ManagedListItemBase object
	/// <summary>
	/// Represents a reference object in the reference tree
	/// </summary>
	[Serializable()]
	public class FolderCategory : ManagedListItemBase
	{
		#region Constructors
		/// <summary>
		/// The private constructors force creation through NewFolderCategory, which assigns a
		/// session-generated ID, or through the reader overload, which fetches.
		/// </summary>
		private FolderCategory() : base(false)
		{}

		private FolderCategory(int ID) : base(ID, false)
		{ }

		// ----------------------------------------------------------------
		/// <summary>
		/// Instantiates a new FolderCategory object
		/// </summary>
		/// <returns>new FolderCategory object</returns>
		public static FolderCategory NewFolderCategory()
		{
			return new FolderCategory(Session2.NewID);
		}
		#endregion

		#region FolderCategory Fetch / Insert / Update / Delete methods
		// ----------------------------------------------------------------
		/// <summary>
		/// Retrieves the FolderCategory object based on the ID passed in
		/// </summary>
		/// <param name="ID">Unique identifier of the FolderCategory object</param>
		/// <returns>FolderCategory object matching the ID passed in</returns>
		public static FolderCategory GetFolderCategory(int ID)
		{
			return (FolderCategory)Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(FolderCategory)));
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Fetches a new FolderCategory object using the data in the SafeDataReader
		/// </summary>
		/// <param name="reader">DataReader containing the property values</param>
		/// <returns>populated FolderCategory object</returns>
		internal static FolderCategory GetFolderCategory(CSLA.Data.SafeDataReader reader)
		{
			FolderCategory folderCategory		= new FolderCategory();
			// false selects ordinal reading, so the column order must follow GetSelectProperties.
			folderCategory.Fetch(reader, false);
			return folderCategory;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Stores the names of the properties to be loaded from the data reader
		/// </summary>
		/// <returns>property names to be loaded</returns>
		public static FieldCollection GetSelectProperties()
		{
			return ManagedListItemBase.GetSelectProperties(typeof(FolderCategory).Name, false);
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Determines if the object can be deleted or not
		/// </summary>
		/// <returns>whether the object can be deleted or not</returns>
		public override bool CanDelete()
		{
			// A category whose ID equals any SystemFolderCategory value is built in and cannot be
			// deleted.
			foreach(SystemFolderCategory systemCategory in Enum.GetValues(typeof(SystemFolderCategory)))
			{
				if((int)systemCategory == ID)
				{
					return false;
				}
			}
			return true;
		}
		#endregion
		#region Properties / Methods
		/// <summary>
		/// Overriden property to return the appropriate value from the SecurableObjectType enum
		/// </summary>
		/// <returns>appropriate value from the SecurableObjectType enum</returns>
		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.FolderCategory; }
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Keeps track of what module the object belongs to
		/// </summary>
		protected override ModuleKey Module
		{
			// Categories belong to the administration module, not to the folder owners' module.
			get { return ModuleKey.Admin; }
		}
		#endregion

	}
	#endregion
}
