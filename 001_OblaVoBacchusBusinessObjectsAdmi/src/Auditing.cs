/*
 * Declares the contracts for permission-bearing groups and their members, plus enums for name
 * display formats, password reuse checks and person contact types. IGroup extends
 * IPermissionAssignable, so every group also exposes Permissions and EffectivePermissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    public interface IGroup : IPermissionAssignable
    {
        void ImportPropertiesFrom(IGroup clippedObject);
        bool IsSafeToDelete { get; }
        bool IsDynamic { get; }

        string GroupName { get; set; }
        string GroupDescription { get; set; }
        string CreatedDate { get; set; }
        Int32 CreatedByPersonID { get; set; }

        Int32 ID { get; }
        OblaVo.Bacchus.BusinessObjects.Administration.StaticRoleStaticRoleCollection StaticRoles { get; set; }

        string MapsToADGroup { get; set; }
        bool SupportsADGroupMapping { get; }
        
    }

    public interface IGroupMembershipAssignable
    {
        string DisplayName { get; }
        System.Collections.IList IsMemberOf { get; set; }
        bool IsValid { get; }
    }

    [Serializable()]
	public enum NameFormat
	{
		None,
		JBloggs,
		BJohn,
		JohnB,
		BloggsJ
	}


    [Serializable()]
    public enum PasswordChangeCheckType
    {
        CanBeAny,
        NeverSameAsLast,
        NeverSameAsAny
    }

    [Serializable()]

    public enum PersonContactType
    {
        /// <summary>
        /// Each archived kind is Archived plus its active kind: ArchivedCustomer is 6, which is 4 +
        /// 2.
        /// </summary>
        None = 0,
        Employee = 1,
        Customer = 2,
        Supplier = 3,

        Archived = 4,
        ArchivedEmployee = 5,
        ArchivedCustomer = 6,
        ArchivedSupplier = 7
    }

}
