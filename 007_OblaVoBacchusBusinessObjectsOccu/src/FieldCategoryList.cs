/*
 * Provides the list of field categories, fetched through the session with a DefaultCriteria that
 * carries an optional search condition. The base list calls the overrides here to create items,
 * choose the select fields from FieldCategory, build each row with FieldCategory's reader factory
 * and make empty lists. Child lookups filter on the parent-ID path, with -1 meaning rows whose
 * parent ID is null. The constructor registers for notifications, and the Subscribe attribute
 * names the FieldCategory channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Csla;
using Csla.Data;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using IReferenceItem = OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem;
using OblaVo.Utilities;
using OblaVo.ActiveObjects;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
    [Register("___ALL_EVENTS___")]
	[Subscribe("FieldCategory")]
	[List("Field Category", typeof(FieldCategory), ModuleKey.Admin, true)]
    public class FieldCategoryList : ManagedListBase<FieldCategoryList, FieldCategory>
	{
		private FieldCategoryList()
        {
            RegisterAndSubscribe();
        }
        
		public static FieldCategoryList NewFieldCategoryList()
		{
			return new FieldCategoryList();
		}

		public static FieldCategoryList GetFieldCategoryList()
		{
		    // Passes a null search condition on to the criteria.
		    return GetFieldCategoryList(null);
		}

		public static FieldCategoryList GetFieldCategoryList(Condition searchCondition)
		{
            return (FieldCategoryList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(FieldCategoryList)));
        }
        
		public override FieldCategory AddNewItem()
		{
			// Returns a new, detached category; it is not added to this list here.
			return FieldCategory.NewFieldCategory();
		}

		protected override FieldCollection GetSelectFields()
		{
			return FieldCategory.GetSelectProperties();
		}

        protected override FieldCategory PopulateObject(SafeDataReader reader)
		{
			return FieldCategory.GetFieldCategory(reader);
		}

        protected override FieldCategoryList GetNewList()
        {
            return NewFieldCategoryList();
        }

		protected override string GetFetchContext()
		{
			return "FieldCategory";
		}

        protected override IList<FieldCategory> DoFetchChildren(IReferenceItem parentItem)
        {
            // Filters on the parent-ID path being equal to the parent item's ID.
            return GetFieldCategoryList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override FieldCategoryList DoFetchChildren(int parentID)
        {
            // -1 stands for no parent: DoFetchChildren(-1) selects rows whose parent ID IS NULL,
            // while DoFetchChildren(5) selects rows whose parent ID equals 5.
            if (parentID == -1)
                return GetFieldCategoryList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            else
            {
                return GetFieldCategoryList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
    }
}
