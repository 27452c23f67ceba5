/*
 * Registers the customer business types with three shared factories reached through their Instance
 * members. Register adds one object type under "Customer", five lookup lists keyed
 * CustomerUserDefinedField1 to CustomerUserDefinedField5, and six list entries: one for each user
 * defined field plus "Customer Name" for customers. For fields 4 and 5, the lookup keys equal the
 * channel names and fetch contexts that those lookup lists use. The helper keeps no state of its
 * own, so everything it sets up lives in the factories.
 */
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Security.Common;

using CSLA.Data;
using BClientBB = OblaVo.Bacchus.BusinessObjects.Customers;

namespace OblaVo.Bacchus.BusinessObjects.Customers.FactoryHelpers
{
    /// <summary>
    /// Sealed holder for the static Register method; it declares no fields.
    /// </summary>
    public sealed class CustomerFactoryHelper
    {

        #region Control

        /// <summary>
        /// Each call repeats every registration below; how a factory treats a key it has already
        /// seen is decided inside that factory.
        /// </summary>
        public static void Register()
        {
            ObjectTypeFactory.Instance.Register("Customer", typeof(BClientBB.Customer));
            // Each lookup entry links a key, the lookup list type, the security command for
            // selecting that list, the LookupList subtype and the editable item type, in that
            // argument order.
            LookupListFactory.Instance.Register("CustomerUserDefinedField1",
                                                typeof(BClientBB.CustomerUserDefinedField1LookupList),
                                                SecurableCommandID.SelectCustomerUserDefinedField1LookupList,
                                                FieldDataSubType.LookupList,
                                                typeof(BClientBB.CustomerUserDefinedField1));
            LookupListFactory.Instance.Register("CustomerUserDefinedField2",
                                                typeof(BClientBB.CustomerUserDefinedField2LookupList),
                                                SecurableCommandID.SelectCustomerUserDefinedField2LookupList,
                                                FieldDataSubType.LookupList,
                                                typeof(BClientBB.CustomerUserDefinedField2));
            LookupListFactory.Instance.Register("CustomerUserDefinedField3",
                                                typeof(BClientBB.CustomerUserDefinedField3LookupList),
                                                SecurableCommandID.SelectCustomerUserDefinedField3LookupList,
                                                FieldDataSubType.LookupList,
                                                typeof(BClientBB.CustomerUserDefinedField3));
            LookupListFactory.Instance.Register("CustomerUserDefinedField4",
                                                typeof(BClientBB.CustomerUserDefinedField4LookupList),
                                                SecurableCommandID.SelectCustomerUserDefinedField4LookupList,
                                                FieldDataSubType.LookupList,
                                                typeof(BClientBB.CustomerUserDefinedField4));
            LookupListFactory.Instance.Register("CustomerUserDefinedField5",
                                                typeof(BClientBB.CustomerUserDefinedField5LookupList),
                                                SecurableCommandID.SelectCustomerUserDefinedField5LookupList,
                                                FieldDataSubType.LookupList,
                                                typeof(BClientBB.CustomerUserDefinedField5));

            // List entries pair a spaced display name with the item type, the list type, the
            // Customers module and a true flag; the unqualified list types resolve to the same
            // namespace that the BClientBB alias names, because this namespace is nested in it.
            ListFactory.Instance.Register("Customer User Defined Field 1", typeof(BClientBB.CustomerUserDefinedField1), typeof(CustomerUserDefinedField1sList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Customer User Defined Field 2", typeof(BClientBB.CustomerUserDefinedField2), typeof(CustomerUserDefinedField2sList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Customer User Defined Field 3", typeof(BClientBB.CustomerUserDefinedField3), typeof(CustomerUserDefinedField3sList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Customer User Defined Field 4", typeof(BClientBB.CustomerUserDefinedField4), typeof(CustomerUserDefinedField4sList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Customer User Defined Field 5", typeof(BClientBB.CustomerUserDefinedField5), typeof(CustomerUserDefinedField5sList), ModuleKey.Customers, true);

            // Customer Name maps to Customer and CustomersList, under the same module and flag as
            // the field lists.
            ListFactory.Instance.Register("Customer Name", typeof(BClientBB.Customer), typeof(BClientBB.CustomersList), ModuleKey.Customers, true);
        }

        #endregion
    }
}
