/*
 * Configures the generic XPO collection helper for searching Revision objects: it appends document
 * lookup helpers to the base list, supplies DocumentSearchTranslator for criteria, names the
 * Documents criteria context and securable type, and lists the collections to prefetch.
 * DocumentWorkloadXpoCollectionHelper derives from it and overrides only the prefetch list,
 * returning an empty array.
 */
using System.Collections.Generic;

using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.Xpo.Common.Security;

using OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers;

namespace IxteLin.Core.XpoUtils
{
    public class DocumentXpoCollectionHelper : XpoCollectionHelper<Revision>
	{
		public DocumentXpoCollectionHelper(XpoClientSession session, IXpoAuthorisationManager authorisationManager = null) : base(session, authorisationManager)
		{
		}

		protected override IList<ILookupValueHelper> RegisterLookupHelpers(ILookupValues lookupValues)
		{
			// Starts from the base helpers and appends eight document-specific ones after them, so
			// the list the base returns must allow Add.
			IList<ILookupValueHelper> lookupValueHelpers = base.RegisterLookupHelpers(lookupValues);

			lookupValueHelpers.Add(new DocumentTypeLookupHelper(lookupValues));
			lookupValueHelpers.Add(new DepartmentLookupHelper(lookupValues));
			lookupValueHelpers.Add(new CustomerLookupHelper(lookupValues));
			lookupValueHelpers.Add(new SupplierLookupHelper(lookupValues));

			lookupValueHelpers.Add(new UserDefinedField1LookupHelper(lookupValues));
			lookupValueHelpers.Add(new UserDefinedField2LookupHelper(lookupValues));
			lookupValueHelpers.Add(new UserDefinedField3LookupHelper(lookupValues));
			lookupValueHelpers.Add(new UserDefinedField4LookupHelper(lookupValues));

			return lookupValueHelpers;
		}

	    protected override CriteriaPathTranslatorBase GetCriteiraTranslator()
	    {
	        // Creates a new translator on each call; it holds no state, so nothing is shared
	        // between calls.
	        return new DocumentSearchTranslator(); 
	    }

	    protected override string CriteriaContext()
	    {
	        return "Documents";
	    }

	    protected override string[] GetPrefetchPaths()
	    {
	        // Two entries go through LastApprovalCycle, so notes and items are prefetched for that
	        // cycle alone, while ApprovalCycles is loaded as a whole collection.
	        return new []
	            {
	                "CopyHolders", 
                    "DocumentActions",
	                "ChangeRequests", 
	                "ApprovalCycles",
	                "LastApprovalCycle.ApprovalCycleNotes",
	                "LastApprovalCycle.ApprovalItems", 
	                "CheckOuts", 
	                "AttachmentItems",
	                "Document.Notes",
	                "Document.Reviews",
	                "Document.Revisions"
	            };
	    }

		protected override SecurableObjectType GetSecurableObjectType()
		{
			return SecurableObjectType.Documents;
		}
	}
}
