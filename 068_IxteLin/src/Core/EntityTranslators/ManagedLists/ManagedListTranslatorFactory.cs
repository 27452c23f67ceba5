/*
 * Picks the IManagedListTranslator class for a ManagedListType and builds it with the list type,
 * last-updated time and hierarchy flag passed in unchanged. Several list types share one
 * translator class. A type with no case reports a QueryMalformed fault through Global.Throw.
 */
using System;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class ManagedListTranslatorFactory
    {
        public static IManagedListTranslator GetManagedListTranslator(ManagedListType listType, DateTime lastUpdated, bool isHierarchical) 
        {
            // Adding a ManagedListType member without a case here sends it to the default branch,
            // so new list types must be listed below.
            switch (listType)
            {
                case ManagedListType.ContactPerson:
                case ManagedListType.Organisation:
                case ManagedListType.IncidentPriority:
                case ManagedListType.IncidentStatus:
                case ManagedListType.OccurrenceReportType:
                case ManagedListType.ReferenceList:
                case ManagedListType.Location:
                    // These seven list types share CoreManagedListTranslator.
                    return new CoreManagedListTranslator(listType, lastUpdated, isHierarchical);
                
                case ManagedListType.CustomReferenceList:
                    return new CustomReferenceListTranslator(listType, lastUpdated, isHierarchical);

                case ManagedListType.Asset:
                    return new AssetManagedListTranslator(listType, lastUpdated, isHierarchical);

                case ManagedListType.Person:
                    return new PersonManagedListTranslator(listType, lastUpdated, isHierarchical);

                case ManagedListType.AuditStatus:
                    return new AuditStatusListTranslator(listType, lastUpdated, isHierarchical);

                case ManagedListType.Supplier:
                case ManagedListType.Personnel:
                case ManagedListType.Department:
                case ManagedListType.DocumentCategory:
                case ManagedListType.DocumentSiteStatus:
                case ManagedListType.DocumentStatus:
                case ManagedListType.DocumentSubCategory:
                case ManagedListType.DocumentStatusChangeAction:
                case ManagedListType.SignatureMeaning:
                case ManagedListType.IncidentInjurySeverity:
                case ManagedListType.IncidentPropertyDamageSeverity:
                case ManagedListType.ChangeStatus:
                case ManagedListType.ChangeType:
                case ManagedListType.ChangeImpact:
                case ManagedListType.WorkflowState:
                case ManagedListType.WorkflowStateExit:
                case ManagedListType.WorkflowTransition:
                    // Document-related types such as DocumentStatus and DocumentCategory use
                    // CommonManagedListTranslator. The Document type itself is routed separately
                    // below.
                    return new CommonManagedListTranslator(listType, lastUpdated, isHierarchical);
                case ManagedListType.Document:
                    // Only the Document type uses XpoCommonManagedListTranslator.
                    return new XpoCommonManagedListTranslator(listType, lastUpdated, isHierarchical);
                default:
                    Global.Throw("Managed list type requested is not supported", ServiceFaultCode.QueryMalformed);
                    // This line is reached only if Global.Throw returns, and then the caller
                    // receives null.
                    return null;
            }
        }
    }
}
