using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.FactoryHelpers
{
    /// <summary>
    /// Registers incident (CA/PA) types with the shared factories; call Register once at startup,
    /// before any factory lookup by these keys. The keys are the item type names.
    /// </summary>
    public sealed class IncidentFactoryHelper
    {
        /// <summary>
        /// The key strings are the lookup identity, so renaming one breaks every lookup by the old
        /// name. Incident types are registered with the object, lookup list and list factories.
        /// </summary>
        public static void Register()
        {
            ObjectTypeFactory.Instance.Register("Incident", typeof(Incident));

            // Severity is the only ranked lookup table. Severity and source type use lookup-list
            // command IDs rather than quick-add commands.
            LookupListFactory.Instance.Register("Severity", typeof(SeverityLookupList), SecurableCommandID.IncidentInt2SeverityLookupList, FieldDataSubType.RankedLookupTable, typeof(Severity));
            LookupListFactory.Instance.Register("IncidentSourceType", typeof(IncidentSourceTypeLookupList), SecurableCommandID.IncidentInt2SourceTypeLookupList, FieldDataSubType.LookupTable, typeof(IncidentSourceType));
            LookupListFactory.Instance.Register("IncidentStatus", typeof(IncidentStatusLookupList), SecurableCommandID.IncidentStatus_QuickAdd, FieldDataSubType.LookupTable, typeof(IncidentStatus));
            LookupListFactory.Instance.Register("IncidentStageType", typeof(IncidentStageTypeLookupList), SecurableCommandID.IncidentStageTypes_QuickAdd, FieldDataSubType.LookupTable, typeof(IncidentStageType));
            LookupListFactory.Instance.Register("FaultCategory", typeof(FaultCategoryLookupList), SecurableCommandID.IncidentFaultCategory_QuickAdd, FieldDataSubType.LookupTable, typeof(FaultCategory));
            LookupListFactory.Instance.Register("RootCause", typeof(RootCauseLookupList), SecurableCommandID.IncidentRootCause_QuickAdd, FieldDataSubType.LookupTable, typeof(RootCause));
            LookupListFactory.Instance.Register("Resolution", typeof(ResolutionLookupList), SecurableCommandID.IncidentResolution_QuickAdd, FieldDataSubType.LookupTable, typeof(Resolution));
            LookupListFactory.Instance.Register("IncidentUserDefinedField1", typeof(IncidentUserDefinedField1LookupList), SecurableCommandID.IncidentUserDefined1_QuickAdd, FieldDataSubType.LookupTable, typeof(IncidentUserDefinedField1));
            LookupListFactory.Instance.Register("IncidentUserDefinedField2", typeof(IncidentUserDefinedField2LookupList), SecurableCommandID.IncidentUserDefined2_QuickAdd, FieldDataSubType.LookupTable, typeof(IncidentUserDefinedField2));
            // Customer references, work order numbers and templates have no command ID.
            LookupListFactory.Instance.Register("CustomerReference", typeof(CustomerReferenceLookupList), SecurableCommandID.None, FieldDataSubType.LookupTable, typeof(CustomerReference));
            LookupListFactory.Instance.Register("WorkOrderNumber", typeof(WorkOrderNumberLookupList), SecurableCommandID.None, FieldDataSubType.LookupTable, typeof(WorkOrderNumber));
            LookupListFactory.Instance.Register("IncidentTemplate", typeof(IncidentTemplateLookupList), SecurableCommandID.None, FieldDataSubType.LookupTable, typeof(IncidentTemplate));

            // List keys carry a "CA/PA" prefix and spaces, so they differ from the lookup keys
            // above. Callers must pass these exact strings.
            ListFactory.Instance.Register("CA/PA Severity", typeof(Severity), typeof(SeveritiesList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Source", typeof(IncidentSourceType), typeof(IncidentSourceTypesList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Status", typeof(IncidentStatus), typeof(IncidentStatusList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Stage Type", typeof(IncidentStageType), typeof(IncidentStageTypeList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Fault Category", typeof(FaultCategory), typeof(FaultCategoriesList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Root Cause", typeof(RootCause), typeof(RootCausesList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Resolution", typeof(Resolution), typeof(ResolutionsList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA User Defined Field 1", typeof(IncidentUserDefinedField1), typeof(IncidentUserDefinedField1sList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA User Defined Field 2", typeof(IncidentUserDefinedField2), typeof(IncidentUserDefinedField2sList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Customer Reference", typeof(CustomerReference), typeof(CustomerReferenceList), ModuleKey.Incidents, true);
            ListFactory.Instance.Register("CA/PA Work Order Number", typeof(WorkOrderNumber), typeof(WorkOrderNumberList), ModuleKey.Incidents, true);
            // Templates is the only list registered with false as the last argument.
            ListFactory.Instance.Register("CA/PA Templates", typeof(IncidentTemplate), typeof(IncidentTemplateList), ModuleKey.Incidents, false);
        }
    }
}
