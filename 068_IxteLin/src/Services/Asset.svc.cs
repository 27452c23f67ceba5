/*
 * Serves asset searches: GetAssets validates the token and query, counts how many optional
 * criteria are set for a performance counter, opens a service session, and has GetAssetList turn
 * the query into criteria and load the matching equipment items. Each item is then mapped to an
 * asset contract by the same AssetTranslator whose resolver was used to build the criteria.
 * Data-portal failures during the load are reported with the invalid-operation fault code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;

using CSLA;

using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using EquipmentItem = OblaVo.Bacchus.BusinessObjects.Equipment.EquipmentItem;
using OblaVo.Bacchus.Security.Common;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Service;
using IxteLin.Core;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ErrorHandlerBehavior]
    [ServiceBehavior(Namespace = "http://webservices.example/IxteLin/v1.2/")]
    public class Asset : ServiceBase, IAsset
    {
        public Contracts.Data.Asset[] GetAssets(string token, AssetQuery query)
        {
            // Validate that mandatory parameters are not null
            ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

            // The counter weight starts at 7 and adds one for each optional criterion that is set.
            // A query with only AssetType and Keywords gives 9, and one with all eleven set gives
            // 18. Validation runs first because these lines read members of query.
            int counterCriteriaUsed = 7;
            if (null != query.ActivityType) counterCriteriaUsed++;
            if (null != query.ActivityTypeOwner) counterCriteriaUsed++;
            if (null != query.AssetType) counterCriteriaUsed++;
            if (query.DueDateOnOrAfter.HasValue) counterCriteriaUsed++;
            if (query.DueDateOnOrBefore.HasValue) counterCriteriaUsed++;
            if (query.IsArchived.HasValue) counterCriteriaUsed++;
            if (query.IsAvailable.HasValue) counterCriteriaUsed++;
            if (null != query.Keywords) counterCriteriaUsed++;
            if (null != query.Location) counterCriteriaUsed++;
            if (null != query.Number) counterCriteriaUsed++;
            if (null != query.UnavailableReason) counterCriteriaUsed++;

            // Capture nubmer of criteria used for usage counter.
            using (new PerformanceCounterHelper("Asset.GetAssets", counterCriteriaUsed))
            {
                // Manage Service Session.
                using (new ServiceSession(token))
                {
                    // Instanciate a new translator for final use.
                    EquipmentItemsList equipmentList;
                    // One translator serves both steps: its Resolver is handed to the query
                    // translation, and the same instance converts the results.
                    AssetTranslator translator = new AssetTranslator();

                    equipmentList = GetAssetList(query, translator.Resolver);
                    List<Contracts.Data.Asset> returnList = new List<Contracts.Data.Asset> { };
                    foreach (EquipmentItem obj in equipmentList)
                        returnList.Add(translator.ObjectToContract(obj));

                    // When nothing matches, this returns an empty array, not null.
                    return returnList.ToArray();
                }
            }
        }

        private static EquipmentItemsList GetAssetList(AssetQuery query, ReferenceListItemResolver resolver)
        {
            // Timed under its own counter with a fixed weight of 5, nested inside the caller's
            // counter.
            using (new PerformanceCounterHelper("Asset.GetAssetList", 5))
            {
                Conjunction criteria = AssetQueryTranslator.ContractToObject(query, resolver);
                try
                {
                    return EquipmentItemsList.GetEquipmentItemsList(criteria);
                }
                catch (Csla.DataPortalException)
                {
                    // Only data-portal exceptions are mapped to this fault code; other exceptions
                    // from the load propagate unchanged. The null return is reached only if
                    // Global.Throw returns.
                    Global.Throw("An invalid operation was performed", Contracts.Fault.ServiceFaultCode.InvalidOperationException);
                    return null;
                }
            }
        }
    }
}
