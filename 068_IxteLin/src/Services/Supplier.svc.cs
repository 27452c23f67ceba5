/*
 * Exposes suppliers over the service: listing every supplier entity and inserting or updating one.
 * GetSuppliers reads the XPO Supplier entities through a fresh XPO session opened inside the
 * service session and maps each one to a contract. UpsertSupplier chooses load or create from the
 * contract's ID, checks the matching permission, applies the contract to the CSLA business object,
 * and saves it. Rule violations and save exceptions are collected as broken rules, which reach the
 * caller only when at least one has Error severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;

using CSLA;
using CSLA.Core;

using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Service;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.Utils;
using IxteLin.Core.XpoUtils;

namespace IxteLin.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(Namespace = "http://webservices.example/IxteLin/v1.2/", IncludeExceptionDetailInFaults = true)]
    [ErrorHandlerBehavior()]
    public class Supplier : ServiceBase, ISupplier
    {
        public Contracts.Data.Supplier[] GetSuppliers(string token)
        {
            using (new PerformanceCounterHelper("Supplier.GetSuppliers", 9))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                // Manage Service Session.
                using (new ServiceSession (token))
                {
                    // ToArray runs the whole query before the collection and session are disposed
                    // at the end of these using blocks. Returning the lazy Select instead would
                    // enumerate after disposal.
                    using (XpoClientSession session = XpoApiSessionHelper.CreateSession()) 
                    using (XPCollection<OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Supplier> collection = new XPCollection<OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Supplier>(session)) 
                    {
                        return collection.Select(SupplierTranslator.ObjectToContract).ToArray();
                    }
                }
            }
        }

        #region UpsertSupplier

        public Contracts.Data.Supplier UpsertSupplier(string token, Contracts.Data.Supplier supplier)
        {
            using (new PerformanceCounterHelper("Supplier.UpsertSupplier", 2))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token, supplier }, new List<string> { "token", "supplier" });

                // Manage Service Session.
                using (ServiceSession session = new ServiceSession(token))
                {
                    OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier item = null;
                    Contracts.Data.Supplier returnContract = new Contracts.Data.Supplier();
                    List<Contracts.Data.BrokenRule> brokenRules = new List<Contracts.Data.BrokenRule>();

                    // Any ID above 0 loads the existing supplier and needs update permission. An
                    // ID of 0 or below creates a new one and needs create permission. Permission
                    // failures occur outside the try and are not converted to broken rules.
                    if (supplier.ID > 0)
                    {
                        item = OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier.GetSupplier(supplier.ID);
                        session.VerifyPermission(SecurableCommandID.Supplier_Update, item.ExtendedSecurityInfo);
                    }
                    else
                    {
                        item = OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier.NewSupplier();
                        session.VerifyPermission(SecurableCommandID.Supplier_Create, item.ExtendedSecurityInfo);
                    }

                    try
                    {
                        // Update the item with Contract Data.
                        SupplierTranslator.UpdateObjectFromContract(ref item, supplier);
                        // Will perform an Update depending upon state.
                        OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier saved = item.Save() as OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier;
                        // If broken rules are present, would populate this prop, and therefore null itme would be encountered.
                        if (saved != null && saved.BrokenRulesCollection.Count > 0)
                            brokenRules.AddRange(
                                saved.BrokenRulesCollection.OfType<CSLA.BrokenRules.Rule>().Select(BrokenRulesTranslator.ObjectToContract));
                        // If Save returned something other than a Supplier, the empty contract
                        // created above is kept.
                        returnContract = saved != null ? SupplierTranslator.ObjectToContract(saved) : returnContract;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from translation or save becomes one Error rule, and
                        // returnContract stays the empty contract.
                        brokenRules.Add(new Contracts.Data.BrokenRule { Description = ex.Message, Severity = Contracts.Data.BrokenRuleSeverity.Error });
                    }

                    // Validate counts/severity
                    if (!brokenRules.Any() || brokenRules.All(x => x.Severity != Contracts.Data.BrokenRuleSeverity.Error))
                        return returnContract;

                    // Reached only when an Error rule exists. Here the caller's own supplier
                    // contract is returned with every collected rule attached, not the contract
                    // built from the saved object.
                    supplier.BrokenRules = brokenRules.ToArray();
                    return supplier;
                }
            }
        }

        #endregion
    }
}
