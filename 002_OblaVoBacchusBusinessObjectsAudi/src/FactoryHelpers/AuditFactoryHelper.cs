/*
 * Registers the audit module's business object, lookup-list and list types with shared factory
 * singletons under string keys. Lookup lists are registered with a securable command and a field
 * data subtype, and lists with a module key and a flag. It then loads the incidents assembly by
 * file path from the calling assembly's folder, looks up severity and source types by name, and
 * registers each group only when all three of its types are found.
 */
using System;
using System.IO;
using System.Reflection;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Audits;

namespace OblaVo.Bacchus.BusinessObjects.Audits.FactoryHelpers
{
    public sealed class AuditFactoryHelper
    {
        public static void Register()
        {
            ObjectTypeFactory.Instance.Register("Audit", typeof(Audit));

            LookupListFactory.Instance.Register("OtherSubject", typeof(OtherSubjectLookupList), SecurableCommandID.AudttInt2PickList, FieldDataSubType.LookupTable, typeof(OtherSubject));
            // AuditStatus is the one lookup list here with a default securable command, the
            // SysData subtype and no item type.
            LookupListFactory.Instance.Register("AuditStatus", typeof(AuditStatusLookupList), default(SecurableCommandID), FieldDataSubType.SysData);
            LookupListFactory.Instance.Register("AuditCategory", typeof(AuditCategoryLookupList), SecurableCommandID.AuditInt2Category, FieldDataSubType.LookupTable, typeof(AuditCategory));
            LookupListFactory.Instance.Register("AuditUserDefinedField1", typeof(AuditUserDefinedField1LookupList),
                SecurableCommandID.AuditInt2UserDefinedField1, FieldDataSubType.LookupTable, typeof(AuditUserDefinedField1));
            LookupListFactory.Instance.Register("AuditUserDefinedField2", typeof(AuditUserDefinedField2LookupList),
              SecurableCommandID.AuditInt2UserDefinedField2, FieldDataSubType.LookupTable, typeof(AuditUserDefinedField2));

            // Register lists as well
            ListFactory.Instance.Register("Audit Other Subject", typeof(OtherSubject), typeof(OtherSubjectsList), ModuleKey.Audits, true);
            ListFactory.Instance.Register("Audit User Defined Field 1", typeof(AuditUserDefinedField1), typeof(AuditUserDefinedField1List), ModuleKey.Audits,true);
            ListFactory.Instance.Register("Audit User Defined Field 2", typeof(AuditUserDefinedField2), typeof(AuditUserDefinedField2List), ModuleKey.Audits,true);
            ListFactory.Instance.Register("Audit Calendar", typeof(AuditCategory), typeof(AuditCategoryList), ModuleKey.Audits, true);

            ListFactory.Instance.Register("Secondary Assessment Response", typeof(AuditQuestionSecondaryAssessment),
                    typeof(AuditQuestionSecondaryAssessmentList), ModuleKey.Audits, true);

            // Unlike the reference lists above, which pass true, the main Audits list passes
            // false.
            ListFactory.Instance.Register("Audits", typeof(Audit), typeof(AuditsList), ModuleKey.Audits, false);

            // register incident types
            // get dynamically to avoid referencing incidents module
            string physicalPath = new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath;
            // CodeBase is a URI, so it goes through Uri.LocalPath to get a file system path;
            // GetCallingAssembly gives the assembly of the method that called Register.
            string directory = Path.GetDirectoryName(physicalPath);
            string assemblyPath = Path.Combine(directory, "OblaVo.Bacchus.BusinessObjects.Incidents.dll");
            // If the incidents DLL is not in that folder, LoadFile throws and the exception leaves
            // Register; every audit registration above has already been made.
            Assembly assembly = Assembly.LoadFile(assemblyPath);

            // Assembly.GetType returns null for a name it cannot find, which is why each group
            // below is guarded by a null check on all three types.
            Type incidentsSeverityType = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.Severity");
            Type incidentsSeveritiesListType = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.SeveritiesList");
            Type incidentsSeverityLookupList = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.SeverityLookupList");

            if (incidentsSeverityType != null && incidentsSeveritiesListType != null && incidentsSeverityLookupList != null)
            {
                ListFactory.Instance.Register("CA/PA Severity", incidentsSeverityType, incidentsSeveritiesListType,
                    ModuleKey.QRisk, true);
                // Severity registers as a ranked lookup table, while the source type below uses a
                // plain lookup table; both lists sit under the QRisk module key rather than
                // Audits.
                LookupListFactory.Instance.Register("Severity",
                               incidentsSeverityLookupList, SecurableCommandID.IncidentInt2SeverityLookupList,
                               FieldDataSubType.RankedLookupTable, incidentsSeverityType);
            }


            Type sourceType = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.IncidentSourceType");
            Type sourceListType = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.IncidentSourceTypesList");
            Type sourceTypeLookupList = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.IncidentSourceTypeLookupList");

            if (sourceType != null && sourceListType != null && sourceTypeLookupList != null)
            {
                ListFactory.Instance.Register("CA/PA Source", sourceType, sourceListType,
                    ModuleKey.QRisk, true);
                LookupListFactory.Instance.Register("IncidentSourceType",
                               sourceTypeLookupList, SecurableCommandID.IncidentInt2SourceTypeLookupList,
                               FieldDataSubType.LookupTable, sourceType);
            }
        }
        /// <summary>
        /// Holds no state; Register is static and needs no instance.
        /// </summary>
        public AuditFactoryHelper() { }
    }
}
