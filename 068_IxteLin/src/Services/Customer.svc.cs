/*
 * Exposes customers over the service: listing every customer entity and inserting or updating one.
 * GetCustomers reads the XPO Customer entities through a fresh XPO session opened inside the
 * service session and maps each one to a contract. UpsertCustomer chooses load or create from the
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

using OblaVo.Bacchus.BusinessObjects.Customers;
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
    public class Customer : ServiceBase, ICustomer
    {
        public Contracts.Data.Customer[] GetCustomers(string token)
        {
            using (new PerformanceCounterHelper("Customer.GetCustomers", 9))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                // Manage Service Session.
                using (new ServiceSession(token))
                {
                    // ToArray runs the whole query before the collection and session are disposed
                    // at the end of these using blocks. Returning the lazy Select instead would
                    // enumerate after disposal.
                    using (XpoClientSession session = XpoApiSessionHelper.CreateSession()) 
                    using (XPCollection<OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Customer> collection = new XPCollection<OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Customer>(session)) 
                    {
                        return collection.Select(CustomerTranslator.ObjectToContract).ToArray();
                    }
                }
            }
        }

        #region UpsertCustomer

        public Contracts.Data.Customer UpsertCustomer(string token, Contracts.Data.Customer customer)
        {
            using (new PerformanceCounterHelper("Customer.UpsertCustomer", 2))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token, customer }, new List<string> { "token", "customer" });

                // Manage Service Session.
                using (ServiceSession session = new ServiceSession(token))
                {
                    OblaVo.Bacchus.BusinessObjects.Customers.Customer item = null;
                    Contracts.Data.Customer returnContract = new Contracts.Data.Customer();
                    List<Contracts.Data.BrokenRule> brokenRules = new List<Contracts.Data.BrokenRule>();

                    // Any ID above 0 loads the existing customer and needs update permission. An
                    // ID of 0 or below creates a new one and needs add permission. Permission
                    // failures occur outside the try and are not converted to broken rules.
                    if (customer.ID > 0)
                    {
                        item = OblaVo.Bacchus.BusinessObjects.Customers.Customer.GetCustomer(customer.ID);
                        session.VerifyPermission(SecurableCommandID.CustomerUpdate, item.ExtendedSecurityInfo);
                    }
                    else
                    {
                        item = OblaVo.Bacchus.BusinessObjects.Customers.Customer.NewCustomer();
                        session.VerifyPermission(SecurableCommandID.CustomerAdd, item.ExtendedSecurityInfo);
                    }

                    try
                    {
                        // Update the item with Contract Data.
                        CustomerTranslator.UpdateObjectFromContract(ref item, customer);
                        // Will perform an Update depending upon state.
                        OblaVo.Bacchus.BusinessObjects.Customers.Customer saved = item.Save() as OblaVo.Bacchus.BusinessObjects.Customers.Customer;
                        // If broken rules are present, would populate this prop, and therefore null itme would be encountered.
                        if (saved != null && saved.BrokenRulesCollection.Count > 0)
                            brokenRules.AddRange(
                                saved.BrokenRulesCollection.OfType<CSLA.BrokenRules.Rule>().Select(BrokenRulesTranslator.ObjectToContract));
                        // If Save returned something other than a Customer, the empty contract
                        // created above is kept.
                        returnContract = saved != null ? CustomerTranslator.ObjectToContract(saved) : returnContract;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from translation or save becomes one Error rule. In that
                        // case returnContract is left as the empty contract.
                        brokenRules.Add(new Contracts.Data.BrokenRule { Description = ex.Message, Severity = Contracts.Data.BrokenRuleSeverity.Error });
                    }

                    // Validate counts/severity
                    if (!brokenRules.Any() || brokenRules.All(x => x.Severity != Contracts.Data.BrokenRuleSeverity.Error))
                        return returnContract;

                    // Reached only when an Error rule exists, and then every collected rule is
                    // attached, warnings included. When all rules are below Error, the earlier
                    // return sends the contract without them.
                    returnContract.BrokenRules = brokenRules.ToArray();
                    return returnContract;
                }
            }
        }

        #endregion
    }
}
