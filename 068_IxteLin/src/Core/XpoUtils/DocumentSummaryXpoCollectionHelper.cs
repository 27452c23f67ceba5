/*
 * Sets up the generic XPO collection helper for document Revision objects. Its overrides add
 * document-specific lookup helpers to the base set and supply the criteria translator, the
 * "Documents" criteria context, the paths to prefetch and the securable object type.
 */
using System.Collections.Generic;

using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.Xpo.Common.Security;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers;

namespace IxteLin.Core.XpoUtils {
    public class DocumentSummaryXpoCollectionHelper : XpoCollectionHelper<Revision> {
        public DocumentSummaryXpoCollectionHelper(XpoClientSession session, IXpoAuthorisationManager authorisationManager = null)
            : base(session, authorisationManager) { }

        protected override IList<ILookupValueHelper> RegisterLookupHelpers(ILookupValues lookupValues) {
            // The base helpers stay first in the list, and the eight document lookups are added
            // after them.
            IList<ILookupValueHelper> lookupHelpers = base.RegisterLookupHelpers(lookupValues);

            lookupHelpers.Add(new DocumentTypeLookupHelper(lookupValues));
            lookupHelpers.Add(new DepartmentLookupHelper(lookupValues));
            lookupHelpers.Add(new CustomerLookupHelper(lookupValues));
            lookupHelpers.Add(new SupplierLookupHelper(lookupValues));
            lookupHelpers.Add(new UserDefinedField1LookupHelper(lookupValues));
            lookupHelpers.Add(new UserDefinedField2LookupHelper(lookupValues));
            lookupHelpers.Add(new UserDefinedField3LookupHelper(lookupValues));
            lookupHelpers.Add(new UserDefinedField4LookupHelper(lookupValues));

            return lookupHelpers;
        }

        protected override CriteriaPathTranslatorBase GetCriteiraTranslator() {
            return new DocumentSearchTranslator();
        }

        protected override string CriteriaContext() {
            return "Documents";
        }

        protected override string[] GetPrefetchPaths() {
            // These related paths are loaded eagerly with each Revision, and the dotted entries
            // reach through the parent Document.
            return new[] { "ApprovalCycles", "AttachmentItems", "Document.Notes", "Document.Revisions" };
        }

        protected override SecurableObjectType GetSecurableObjectType() {
            return SecurableObjectType.Document;
        }
    }
}
