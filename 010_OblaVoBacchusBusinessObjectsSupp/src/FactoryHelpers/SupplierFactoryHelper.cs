/*
 * Registers the supplier module's types with three shared factories so other code can resolve them
 * by string key. The object factory maps "Supplier" to the Supplier class. The lookup factory ties
 * each read-only lookup list to its key, the securable command that governs selecting from it, and
 * the item type it holds. The list factory ties editable lists to display names and the Suppliers
 * module. Register keeps no state of its own: every entry lives in the factory singletons, so it
 * must run before anything asks those factories for these keys.
 */
using System;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.BusinessObjects.Suppliers.FactoryHelpers;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers.FactoryHelpers
{
    /// <summary>
    /// Has no fields or instance members; Register is its only member and is static.
    /// </summary>
    public sealed class SupplierFactoryHelper
	{
		#region Register

		/// <summary>
		/// Each key string below is the name callers later use to find the type, so renaming a key
		/// breaks every caller that still asks for the old one.
		/// </summary>
		public static void Register()
		{
            // Lets the object factory build a Supplier from the name "Supplier" alone; this
            // registry is separate from the list registry, so the same key is used again at the
            // list registration further down.
            ObjectTypeFactory.Instance.Register("Supplier", typeof(Supplier));

            // Lookup registrations pass the key, the read-only list type, the command checked
            // before selection, a field sub type (None in every call here) and the item type;
            // administration-managed lists use Administration commands, while the
            // user-defined-field lists use SupplierUDF commands.
            LookupListFactory.Instance.Register("AssessmentBody",
                                                              typeof(AssessmentBodyLookupList),
                                                              SecurableCommandID.AdministrationAssessmentBodySelect,
                                                              FieldDataSubType.None, typeof(AssessmentBody));
            LookupListFactory.Instance.Register("SupplierStandardType",
                                                              typeof(SupplierStandardTypeLookupList),
                                                              SecurableCommandID.AdministrationStandardTypeSelect,
                                                              FieldDataSubType.None, typeof(SupplierStandardType));
            // The user-defined-field lookup keys match the channel and fetch-context strings their
            // list classes use, for example "SupplierUserDefinedField8" in
            // SupplierUserDefinedField8LookupList.
            LookupListFactory.Instance.Register("SupplierUserDefinedField1",
                                                              typeof(SupplierUserDefinedField1LookupList),
                                                              SecurableCommandID.SupplierUDF1Select,
                                                              FieldDataSubType.None, typeof(SupplierUserDefinedField1));
            LookupListFactory.Instance.Register("SupplierUserDefinedField2",
                                                              typeof(SupplierUserDefinedField2LookupList),
                                                              SecurableCommandID.SupplierUDF2Select,
                                                              FieldDataSubType.None, typeof(SupplierUserDefinedField2));
            LookupListFactory.Instance.Register("SupplierUserDefinedField8",
                                                              typeof(SupplierUserDefinedField8LookupList),
                                                              SecurableCommandID.SupplierUDF8Select,
                                                              FieldDataSubType.None, typeof(SupplierUserDefinedField8));
            LookupListFactory.Instance.Register("SupplierUserDefinedField9",
                                                              typeof(SupplierUserDefinedField9LookupList),
                                                              SecurableCommandID.SupplierUDF9Select,
                                                              FieldDataSubType.None, typeof(SupplierUserDefinedField9));
            LookupListFactory.Instance.Register("SupplierApprovalBasis",
                                                              typeof(SupplierApprovalBasisLookupList),
                                                              SecurableCommandID.AdministrationApprovalBasisSelect,
                                                              FieldDataSubType.None, typeof(SupplierApprovalBasis));
            LookupListFactory.Instance.Register("SupplierApprovalStatus",
                                                              typeof(SupplierApprovalStatusLookupList),
                                                              SecurableCommandID.AdministrationApprovalStatusSelect,
                                                              FieldDataSubType.None, typeof(SupplierApprovalStatus));
            LookupListFactory.Instance.Register("SupplierCategory",
                                                              typeof(SupplierCategoryLookupList),
                                                              SecurableCommandID.AdministrationSupplierCategorySelect,
                                                              FieldDataSubType.None, typeof(SupplierCategory));
            
            // List registrations pass a display name, the item type, the editable list type, the
            // owning module and a flag that is true in every call here; unlike the lookup keys,
            // these names contain spaces.
            ListFactory.Instance.Register("Supplier", typeof(Supplier), typeof(SuppliersList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Supplier User Defined Field 1", typeof(SupplierUserDefinedField1), typeof(SupplierUserDefinedField1sList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Supplier User Defined Field 2", typeof(SupplierUserDefinedField2), typeof(SupplierUserDefinedField2sList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Supplier User Defined Field 8", typeof(SupplierUserDefinedField8), typeof(SupplierUserDefinedField8sList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Supplier User Defined Field 9", typeof(SupplierUserDefinedField9), typeof(SupplierUserDefinedField9sList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Assessment Body", typeof(AssessmentBody), typeof(AssessmentBodyList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Approval Basis", typeof(SupplierApprovalBasis), typeof(SupplierApprovalBasisList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Approval Status", typeof(SupplierApprovalStatus), typeof(SupplierApprovalStatusList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Supplier Category", typeof(SupplierCategory), typeof(SupplierCategoryList),
            ModuleKey.Suppliers, true);
            ListFactory.Instance.Register("Supplier Standard Type", typeof(SupplierStandardType), typeof(SupplierStandardTypeList),
            ModuleKey.Suppliers, true);
            // A second name for the same Supplier and SuppliersList pair registered above, so
            // "Supplier" and "Supplier Name" both resolve to the same list type.
            ListFactory.Instance.Register("Supplier Name", typeof(Supplier), typeof(SuppliersList),
            ModuleKey.Suppliers, true);
        }

		#endregion
	};
}
