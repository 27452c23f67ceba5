/*
 * Each area registrar fills in descriptors for its area, and Register runs them one after another
 * in a fixed order, with common fields first and training last.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    public static class FieldDescriptorsRegistrar
    {
        public static void Register()
        {
            CommonFieldsRegistrar.Register();
            IncidentFieldsRegistrar.Register();
            CustomerFieldsRegistrar.Register();
            PeopleFieldsRegistrar.Register();
            SupplierFieldsRegistrar.Register();
            DocumentFieldsRegistrar.Register();
            AuditFieldsRegistrar.Register();
            AdminFieldsRegistrar.Register();
            AnalysisFieldsRegistrar.Register();
            // Runs after CommonFieldsRegistrar and eight other area registrars.
            EquipmentFieldsRegistrar.Register();
            TrainingFieldsRegistrar.Register();
        }
    }
}
