using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents.FactoryHelpers
{
    /// <summary>
    /// Registers document types with the shared factories; call Register once at startup, before
    /// any factory lookup by these keys. The keys are the item type names.
    /// </summary>
    public sealed class DocumentFactoryHelper
    {
        /// <summary>
        /// The key strings are the lookup identity, so renaming one breaks every lookup by the old
        /// name. Each type is registered with three factories: object, lookup list and list.
        /// </summary>
        public static void Register()
        {
            ObjectTypeFactory.Instance.Register("Document", typeof(Document));

            // The arguments are the key, the lookup list type, the quick-add command, the field
            // subtype and the item type.
            LookupListFactory.Instance.Register("DocumentType", typeof(DocumentTypeLookupList), SecurableCommandID.DocumentType_QuickAdd, FieldDataSubType.LookupTable, typeof(DocumentType));
            LookupListFactory.Instance.Register("ChangeRequestSeverity", typeof(ChangeRequestSeverityLookupList), SecurableCommandID.DocumentChangeRequestSeverity_QuickAdd, FieldDataSubType.LookupTable, typeof(ChangeRequestSeverity));
            // Review outcomes are a lookup table, but no quick-add command is tied to them.
            LookupListFactory.Instance.Register("DocumentReviewOutcome", typeof(DocumentReviewOutcomeLookupList), SecurableCommandID.None, FieldDataSubType.LookupTable, typeof(DocumentReviewOutcome));
            LookupListFactory.Instance.Register("DocumentUserDefinedField1", typeof(DocumentUserDefinedField1LookupList), SecurableCommandID.DocumentUserDefined1_QuickAdd, FieldDataSubType.LookupTable, typeof(DocumentUserDefinedField1));
            LookupListFactory.Instance.Register("DocumentUserDefinedField2", typeof(DocumentUserDefinedField2LookupList), SecurableCommandID.DocumentUserDefined2_QuickAdd, FieldDataSubType.LookupTable, typeof(DocumentUserDefinedField2));
            LookupListFactory.Instance.Register("DocumentUserDefinedField3", typeof(DocumentUserDefinedField3LookupList), SecurableCommandID.DocumentUserDefined3_QuickAdd, FieldDataSubType.LookupTable, typeof(DocumentUserDefinedField3));
            LookupListFactory.Instance.Register("DocumentUserDefinedField4", typeof(DocumentUserDefinedField4LookupList), SecurableCommandID.DocumentUserDefined4_QuickAdd, FieldDataSubType.LookupTable, typeof(DocumentUserDefinedField4));
            // System data: no command ID and no item type.
            LookupListFactory.Instance.Register("DocumentStatus", typeof(DocumentStatusLookupList), SecurableCommandID.None, FieldDataSubType.SysData);
            LookupListFactory.Instance.Register("ChangeRequestStatus", typeof(ChangeRequestStatusLookupList), SecurableCommandID.None, FieldDataSubType.SysData);
            LookupListFactory.Instance.Register("ApprovalCycleStatus", typeof(ApprovalCycleStatusLookupList), SecurableCommandID.None, FieldDataSubType.SysData);
            LookupListFactory.Instance.Register("ApprovalResponse", typeof(ApprovalResponseLookupList), SecurableCommandID.None, FieldDataSubType.SysData);
            LookupListFactory.Instance.Register("CopyholderCopyType", typeof(CopyholderCopyTypeLookupList), SecurableCommandID.None, FieldDataSubType.SysData);

            // List keys are spaced display names, not the type names used above, so callers must
            // pass these exact strings. The system-data types above get no list registration.
            ListFactory.Instance.Register("Document Type", typeof(DocumentType), typeof(DocumentTypeList), ModuleKey.Documents, true);
            ListFactory.Instance.Register("Change Request Severity", typeof(ChangeRequestSeverity), typeof(ChangeRequestSeverityList), ModuleKey.Documents, true);
            ListFactory.Instance.Register("Document Review Outcome", typeof(DocumentReviewOutcome), typeof(DocumentReviewOutcomeList), ModuleKey.Documents, true);
            ListFactory.Instance.Register("Document User Defined Field 1", typeof(DocumentUserDefinedField1), typeof(DocumentUserDefinedField1List), ModuleKey.Documents, true);
            ListFactory.Instance.Register("Document User Defined Field 2", typeof(DocumentUserDefinedField2), typeof(DocumentUserDefinedField2List), ModuleKey.Documents, true);
            ListFactory.Instance.Register("Document User Defined Field 3", typeof(DocumentUserDefinedField3), typeof(DocumentUserDefinedField3List), ModuleKey.Documents, true);
            ListFactory.Instance.Register("Document User Defined Field 4", typeof(DocumentUserDefinedField4), typeof(DocumentUserDefinedField4List), ModuleKey.Documents, true);
        }
    }
}
