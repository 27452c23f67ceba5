/*
 * Defines a field category as a flat managed list item for the Admin module. A new instance gets
 * its ID from NewID, a single item is loaded through the session with a DefaultCriteria, and
 * FieldCategoryList builds items from a data reader through the internal factory. Viewing is
 * always permitted.
 */
using System;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	public class FieldCategory : ManagedListItemBase<FieldCategory>
	{
		
		private FieldCategory()
			: base(false)
		{
            // Every instance gets NewID at construction, including those that are then filled from
            // a reader.
            SetID(NewID);    
		}

		public static FieldCategory NewFieldCategory()
		{
			return new FieldCategory();
		}

		public static FieldCategory GetFieldCategory(int id)
		{
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(FieldCategory))) as FieldCategory;
		}
		
		internal static FieldCategory GetFieldCategory(SafeDataReader reader)
		{
			FieldCategory category = new FieldCategory();
			category.Fetch(reader, false);
			return category;
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties(typeof(FieldCategory).Name, false);
		}

		protected override void ApplySecurity()
		{
			// Grants view rights unconditionally; no other permission flag is set here.
			mCanView = true;
		}

		public override bool IsHierarchical
		{
			get { return false; } 
		}

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.FieldCategory; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Admin; }
		}
	}
}
