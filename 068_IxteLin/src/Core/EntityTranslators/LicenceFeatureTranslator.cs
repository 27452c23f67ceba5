/*
 * Converts business-layer licensed features into contract `LicenceFeature` objects.
 * `ObjectsToContract` walks the input list and hands each item to `ObjectToContract`. That method
 * sets the contract's `Feature` by passing the item's boolean key type through the switch in
 * `LicenceFeatureTypeTranslator`. The switch maps matching key values to same-named contract
 * values and maps anything else to `None`.
 */
using System.Collections.Generic;
using System.Linq;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class LicenceFeatureTypeTranslator
    {
        /// <summary>
        /// Seven key values have same-named contract counterparts. Any other key falls to the
        /// default branch and reads as `None`, so a key that needs to reach callers must have its
        /// own case here.
        /// </summary>
        internal static LicenceFeatureType ObjectToContract(OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType booleanKeyType)
        {
            switch (booleanKeyType)
            {
                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.Audit:
                    return LicenceFeatureType.Audit;

                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.EditCompetenciesInTraineeForm:
                    return LicenceFeatureType.EditCompetenciesInTraineeForm;

                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.EditConfidentialInformation:
                    return LicenceFeatureType.EditConfidentialInformation;

                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.EditTrainingPlanCourseDetails:
                    return LicenceFeatureType.EditTrainingPlanCourseDetails;

                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.EditTrainingPlanTrainerColumn:
                    return LicenceFeatureType.EditTrainingPlanTrainerColumn;

                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.EditTrainingPlanTrainingDate:
                    return LicenceFeatureType.EditTrainingPlanTrainingDate;

                case OblaVo.Bacchus.BusinessObjects.Security.BooleanKeyType.PMs:
                    return LicenceFeatureType.PMs;

                default:
                    return LicenceFeatureType.None;
            }
        }
    }

    public class LicenceFeatureTranslator
    {
        /// <summary>
        /// The output array keeps the input's order and length, one contract per business object. A
        /// null list throws at the `foreach`, and an empty list gives an empty array.
        /// </summary>
        internal static LicenceFeature[] ObjectsToContract(List<OblaVo.Bacchus.BusinessObjects.Security.Licencing.LicencedFeature> licenceFeaturesBO)
        {
            List<LicenceFeature> licenceFeatures = new List<LicenceFeature>();

            foreach (var licenceFeatureBO in licenceFeaturesBO)
                licenceFeatures.Add(ObjectToContract(licenceFeatureBO));

             return licenceFeatures.ToArray();
        }

        /// <summary>
        /// Only `Feature` is copied to the contract, and it is converted through the switch above
        /// rather than assigned directly.
        /// </summary>
        internal static LicenceFeature ObjectToContract(OblaVo.Bacchus.BusinessObjects.Security.Licencing.LicencedFeature licenceFeatureBO)
        {
            var item = new LicenceFeature()
            {
                Feature = LicenceFeatureTypeTranslator.ObjectToContract(licenceFeatureBO.Feature)
            };

            return item;
        }
    }
}
