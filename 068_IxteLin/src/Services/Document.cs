/*
 * Exposes document operations as a WCF service: creating, reading, searching, listing by folder or
 * workload, adding notes, acknowledging, tagging, revising, distributing, deactivating, and
 * checking documents in and out. Public methods validate their parameters and open a
 * ServiceSession from the caller's token, and most also run inside a named performance-counter
 * scope. Each method then works either through the business-object layer (DocumentBo,
 * DocumentsList and condition objects) or through an XPO session with DevExpress criteria and
 * collection helpers. Single-document reads go through GetDocumentByID or GetDocumentByRevisionID,
 * which report DataNotFound for zero matches and return null for several; callers check
 * permissions against the document's ExtendedSecurityInfo before translating it to a contract.
 * Write operations catch exceptions from Save and return them as Error broken rules on the
 * contract, which is empty when nothing was saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.Xpo.Common.Security;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Fault;
using IxteLin.Contracts.Service;

using BrokenRule = IxteLin.Contracts.Data.BrokenRule;
using BrokenRuleSeverity = IxteLin.Contracts.Data.BrokenRuleSeverity;
using DocumentBo = OblaVo.Bacchus.BusinessObjects.Documents.Document;
using Revision = OblaVo.Bacchus.BusinessObjects.XPO.Documents.Revision;
using XpoDocuments = OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using XpoBo = OblaVo.Bacchus.BusinessObjects.XPOTranslators;
using IDocument = IxteLin.Contracts.Service.IDocument;

namespace IxteLin.Services
{
	/// <summary>
	/// WCF service class. IncludeExceptionDetailInFaults makes WCF put exception details into the
	/// faults it returns to clients, and ASP.NET compatibility mode is allowed but not required.
	/// The class declares no fields, so every call builds its own sessions, helpers and
	/// authorisation managers, and nothing is shared between requests at this level.
	/// </summary>
	[ServiceBehavior(Namespace = "http://webservices.example/IxteLin/v1.2/", IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	[IxteLin.Core.ExceptionHandling.ErrorHandlerBehavior]
	public class Document : ServiceBase, IDocument
	{
        #region New methods

        #region Create Document

		/// <summary>
		/// Allows the creation of a new LorbeLia document.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia</param>
		/// <returns>The newly created document or the same that was passed in the parameters if error</returns>
		public Contracts.Data.Document CreateNewDocument(string token, Contracts.Data.Document newDocument)
		{
            // The using scope covers validation, session setup and save, so the whole call is
            // timed under the counter name given here with weight 10.
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.RaiseNewDocument", 10))
            {
                // The two lists are positional: each value is paired with the name at the same
                // index, so adding a parameter means adding it to both lists in the same order.
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, newDocument }, new List<string> { "token", "newDocument" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // The CreateDocument permission is checked against the security info of the
                    // freshly created blank object, before any contract data is copied onto it.
                    var bo = DocumentBo.NewDocument();
                    session.VerifyPermission(SecurableCommandID.CreateDocument, bo.ExtendedSecurityInfo);
                    // Copies the caller's contract fields onto bo. Because bo is passed by ref,
                    // the translator may replace the instance that is saved below.
                    IxteLin.Core.EntityTranslators.DocumentTranslator.UpdateObjectFromContract(ref bo, newDocument);

                    DocumentBo newDoc = null;
                    var brokenRules = new List<BrokenRule>();

        			// Only Save is guarded. A failing save becomes an Error broken rule carrying
        			// the exception message, while validation and permission failures above still
        			// leave the method as faults.
        			try
        			{
        				newDoc = bo.Save() as DocumentBo;
        			}
        			catch (Exception bex)
        			{
                        brokenRules.Add(new BrokenRule
                        {
                            Description = bex.Message,
                            Severity = BrokenRuleSeverity.Error
                        });
        			}

        			// If Save threw or returned something that is not a DocumentBo (the as cast
        			// gives null), the caller receives an empty Document contract rather than
        			// null, carrying only the broken rules.
        			var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();

                    if (brokenRules.Count > 0)
                    {
                        result.BrokenRulesCollection = brokenRules.ToArray();
                    }

                    return result;
                }
            }
		}

		#endregion


		#region Retrieve Document

		/// <summary>
		/// Retrieves a document by ID.
		/// </summary>
		private DocumentBo GetDocumentByID(int documentID, Contracts.Data.DocumentStatusType status)
		{
			// Both conditions are ANDed. The document ID must match and the revision status must
			// equal the requested status by integer value, so an ID whose revision is in another
			// status counts as not found.
			var condition = new Conjunction();
			condition.Add(new SimpleCondition("Document.ID", Operator.Equals, documentID));
			condition.Add(new SimpleCondition("Document.Revision.StatusID", Operator.Equals, (int)status));

			var docList = DocumentsList.GetDocumentsList(condition);

            // There are three outcomes. Zero rows reports DataNotFound through Global.Throw, one
            // row is returned, and more than one row falls through to return null, which the
            // public callers pass on as their own null or empty result.
            if (docList.Count == 0)
            {
                Global.Throw(string.Format("Document '{0}' could not be found", documentID), ServiceFaultCode.DataNotFound);
            }
            else if (docList.Count == 1)
            {
                return docList[0];
            }

		    return null;
		}

		/// <summary>
		/// Retrieves a document by ID.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document GetDocument(string token, int documentID)
		{
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocument", 8))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID }, new List<string> { "token", "documentID" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // Only the Active revision is looked up, so a document whose current revision
                    // is in another status is not returned here.
                    var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);
                    // A null here means several documents matched, and the method returns null
                    // without running any permission check.
                    if (doc == null) return null;

                    // Read permission is checked against this document's own security info, which
                    // is only available once the document has been loaded.
                    session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);

                    return IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(doc);
                }
            }
		}

		/// <summary>
		/// Retrieves a document by ID.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.FolderDocument GetDocumentAndFolders(string token, int documentID)
		{
			// Uses the same counter name and weight as GetDocument, so calls to both methods are
			// recorded under Document.GetDocument.
			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocument", 8))
			{
				IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID }, new List<string> { "token", "documentID" });
				using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
				{
					var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);
					if (doc == null) return null;

					session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);

					// The lookup and permission checks are the same as in GetDocument; only the
					// translator differs, producing a FolderDocument contract instead of a
					// Document.
					return IxteLin.Core.EntityTranslators.FolderDocumentTranslator.ObjectToContract(doc);
				}
			}
		}

		/// <summary>
		/// Retrieve a document by Document Number.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document GetDocumentByNumber(string token, string documentNumber)
		{
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentByNumber", 8))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentNumber }, new List<string> { "token", "documentNumber" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    var condition = new Conjunction();
                    // The number is lower-cased with the invariant culture before it is compared,
                    // so 'ABC-01' and 'abc-01' produce the same condition.
                    condition.Add(new SimpleCondition("Document.Number", Operator.Equals, documentNumber.ToLowerInvariant()));
                    condition.Add(new SimpleCondition("Document.Revision.StatusID", Operator.Equals, (int)Contracts.Data.DocumentStatusType.Active));

                    var docList = DocumentsList.GetDocumentsList(condition);

                    // Follows the same three-way outcome as GetDocumentByID, but inlined so that
                    // the permission check runs only in the single-match case.
                    if (docList.Count == 0)
                    {
                        Global.Throw(string.Format("Document '{0}' could not be found", documentNumber), ServiceFaultCode.DataNotFound);
                    }
                    else if (docList.Count == 1)
                    {
                        session.VerifyPermission(SecurableCommandID.ReadDocument, docList[0].ExtendedSecurityInfo);

                        return IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(docList[0]);
                    }

                    // Reached when more than one active document has this number.
                    return null;
                }
            }
		}


		/// <summary>
		/// Retrieves a document by revision.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document GetDocumentByRevisionReference(string token, string documentNumber, string documentRevisionReference)
		{
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentByRevisionReference", 8))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentNumber, documentRevisionReference }, new List<string> { "token", "documentNumber", "documentRevisionReference" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    var condition = new Conjunction();
                    // Only the number is lower-cased; the revision reference is compared as
                    // passed. No status filter is added, so a revision in any status can match.
                    condition.Add(new SimpleCondition("Document.Number", Operator.Equals, documentNumber.ToLowerInvariant()));
                    condition.Add(new SimpleCondition("Document.Revision.RevisionReference", Operator.Equals, documentRevisionReference));

                    var docList = DocumentsList.GetDocumentsList(condition);

                    if (docList.Count == 0)
                    {
                        Global.Throw(string.Format("Revision {0} of Document '{1}' could not be found", documentRevisionReference, documentNumber), ServiceFaultCode.DataNotFound);
                    }
                    else if (docList.Count == 1)
                    {
                        session.VerifyPermission(SecurableCommandID.ReadDocument, docList[0].ExtendedSecurityInfo);

                        return IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(docList[0]);
                    }
  
                    return null;
                }
            }
		}

		/// <summary>
		/// Retrieves a document by ID revision.
		/// </summary>
		private DocumentBo GetDocumentByRevisionID(int documentRevisionID)
		{
			var condition = new Conjunction();
			// Filters on the revision ID alone, with no status condition, so non-active revisions
			// are found too. Zero, one and several matches map to the same outcomes as in
			// GetDocumentByID.
			condition.Add(new SimpleCondition("Document.Revision.ID", Operator.Equals, documentRevisionID));

			var docList = DocumentsList.GetDocumentsList(condition);

            if (docList.Count == 0)
            {
                Global.Throw(string.Format("Document with Revision ID '{0}' could not be found", documentRevisionID), ServiceFaultCode.DataNotFound);
            }
            else if (docList.Count == 1)
            {
                return docList[0];
            }

		    return null;
		}

		/// <summary>
		/// Retrieves a document by ID revision.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document GetDocumentByRevisionID(string token, int documentRevisionID)
		{
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentByRevisionID", 8))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentRevisionID }, new List<string> { "token", "documentRevisionID" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // Like GetDocument, a null result (several matches) is returned before any
                    // permission check.
                    var doc = GetDocumentByRevisionID(documentRevisionID);
                    if (doc == null) return null;

                    session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);

                    return IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(doc);
                }
            }
		}

		/// <summary>
		/// Return the document url for a document.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		/// <param name="documentId">Id of the document</param>
		/// <returns>The url for the specified document</returns>
		public string GetDocumentUrlById(string token, int documentId)
		{
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentGotoLink", 8))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentId }, new List<string> { "token", "documentId" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // Calls the public GetDocument, which opens its own nested session and counter
                    // scope and performs the read-permission check. The outer session only wraps
                    // that call.
                    var doc = GetDocument(token, documentId);

                    // An ID of -1 in the returned contract is treated as not found.
                    if (doc.ID == -1)
                    {
                        Global.Throw(string.Format("Document {0} could not be found", documentId), ServiceFaultCode.DataNotFound);
                    }

                    // The link is built from the revision ID of the active revision, not from the
                    // requested document ID.
                    return IxteLin.Core.Utils.GotoLinkGenerator.GenerateGotoDocumentLink(doc.RevisionID);
                }
            }
		}
		#endregion


		#region Search Documents

		/// <summary>
		/// Retrieves a list of documents based on a query.
		/// </summary>
		public Contracts.Data.Document[] GetDocuments(string token, Contracts.Data.DocumentQuery query)
		{
		    // Validation runs before the weight is computed because the weight reads properties of
		    // query.
		    IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

            // Determine weights for performance counter
            int weight = 7;
            // The counter weight starts at 7 and grows by one for each filter the query sets. For
            // example, a query with ApproverID and Keywords set records weight 9, and one with all
            // six filters records 13.
            if (query.ApproverID.HasValue) weight += 1;
            if (query.CopyHolderID.HasValue) weight += 1;
            if (query.DocumentOwnerID.HasValue) weight += 1;
            if (query.DocumentStatus.HasValue) weight += 1;
            if (query.DocumentTypeID.HasValue) weight += 1;
            if (query.Keywords != null) weight += 1;
            
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocuments", weight))
            {
                // The ServiceSession is not kept in a variable: only its lifetime matters here,
                // since no permission check is made through it. The XPO helper below is built with
                // a null authorisation manager.
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
					var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, null);
					// Asks the search to return results in ascending Number order.
					var sortCol = new SortingCollection
					{
						new SortProperty("Number", SortingDirection.Ascending)
					};
					// The translator's result is cast to Condition. If the translator returns any
					// other type, this cast throws an InvalidCastException.
					var condition = (Condition)IxteLin.Core.EntityTranslators.DocumentQueryTranslator.ContractToObject(query);

					var docList = docHelper.Search(condition, sortCol);
					// Each XPO revision is mapped with the XPO translator, not the business-object
					// translator used by the single-document methods.
					var docs = docList.Select(doc => XpoBo.DocumentTranslator.ObjectToContract(doc)).ToList();
					return docs.ToArray();
				}
			}
		}

		/// <summary>
		/// Retrieves a list of documents based on a query.
		/// </summary>
		public int[] GetDocumentIDs(string token, Contracts.Data.DocumentQuery query)
		{
		    IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

		    // Determine weights for performance counter
            int weight = 6;
            // Uses the same weighting as GetDocuments but from a base of 6, so an unfiltered ID
            // query records 6 and a fully filtered one records 12.
            if (query.ApproverID.HasValue) weight += 1;
            if (query.CopyHolderID.HasValue) weight += 1;
            if (query.DocumentOwnerID.HasValue) weight += 1;
            if (query.DocumentStatus.HasValue) weight += 1;
            if (query.DocumentTypeID.HasValue) weight += 1;
            if (query.Keywords != null) weight += 1;
            
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentIDs", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
					var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, null);
					var sortCol = new SortingCollection
					{
						new SortProperty("Number", SortingDirection.Ascending)
					};
					var condition = (Condition)IxteLin.Core.EntityTranslators.DocumentQueryTranslator.ContractToObject(query);

					var docList = docHelper.Search(condition, sortCol);
					// Only each result's ID property is projected, in the Number order requested
					// from the search.
					return (docList.Select(doc => doc.ID)).ToArray();
				}
			}
		}

		#endregion


		#region Retrieve Documents By IDs

		/// <summary>
		/// Retrieves a list of documents with the given IDs and status.
		/// </summary>
		private IEnumerable<Revision> GetDocumentsListByIDs(
						XpoClientSession xpoSession,
						int[] documentIDs,
						DocumentStatus status)
		{
			// A null authorisation manager is passed here, unlike the summary variant below, which
			// receives the caller's manager.
			var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, null);
			var sortCol = new SortingCollection
			{
				new SortProperty("Number", SortingDirection.Ascending)
			};

			// Builds (Document.ID = id1 OR Document.ID = id2 ...) and ANDs it with the status. For
			// IDs {5, 9} and Active, this reads (Document.ID = 5 OR Document.ID = 9) AND StatusID
			// = Active's integer value. Duplicate IDs only add redundant OR operands.
			var idCriteria = new GroupOperator(GroupOperatorType.Or);
			foreach (var documentID in documentIDs)
			{
				idCriteria.Operands.Add(new BinaryOperator("Document.ID", documentID));
			}

			var criteria = new GroupOperator(GroupOperatorType.And);
			criteria.Operands.Add(idCriteria);
			// The status is matched by the enum's integer value against the searched object's
			// StatusID.
			criteria.Operands.Add(new BinaryOperator("StatusID", (int)status));

			return docHelper.Search(criteria, sortCol);
		}

		/// <summary>
		/// Retrieves a list of document summaries with the given IDs and status.
		/// </summary>
		/// <param name="authMgr">When not null, it will try to find user permissions in Cache</param>
		private IEnumerable<Revision> GetDocumentSummariesListByIDs(
						XpoClientSession xpoSession,
						int[] documentIDs,
						DocumentStatus status,
                        XpoAuthorisationManager authMgr)
		{
			// Uses the same criteria as GetDocumentsListByIDs but searches through the summary
			// helper with the caller's authorisation manager. The caller can then reuse that
			// manager for its per-document checks.
			var sumHelper = new IxteLin.Core.XpoUtils.DocumentSummaryXpoCollectionHelper(xpoSession, authMgr);
			var sortCol = new SortingCollection
			{
				new SortProperty("Number", SortingDirection.Ascending)
			};

			var idCriteria = new GroupOperator(GroupOperatorType.Or);
			foreach (var documentID in documentIDs)
			{
				idCriteria.Operands.Add(new BinaryOperator("Document.ID", documentID));
			}

			var criteria = new GroupOperator(GroupOperatorType.And);
			criteria.Operands.Add(idCriteria);
			criteria.Operands.Add(new BinaryOperator("StatusID", (int)status));

			return sumHelper.Search(criteria, sortCol);
		}


		/// <summary>
		/// Returns only documents with Active status. Requested IDs with no active match are simply
		/// absent from the array rather than reported.
		/// </summary>
		public Contracts.Data.Document[] GetDocumentsByIDs(string token, int[] documentIDs)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentIDs }, new List<string> { "token", "documentIDs" });
			// The counter weight equals the number of requested IDs, so a request for 40 IDs
			// records weight 40. Validation runs first because this reads documentIDs.Length.
			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentsByIDs", documentIDs.Length))
			{
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
					var docList = GetDocumentsListByIDs(xpoSession, documentIDs, DocumentStatus.Active);
					var documents = new List<Contracts.Data.Document>();
					foreach (var doc in docList)
					{
						documents.Add(XpoBo.DocumentTranslator.ObjectToContract(doc));
					}
					// Re-sorts the translated contracts by Number using CompareTo, which fixes the
					// final order regardless of the order the search yielded.
					documents.Sort(delegate(Contracts.Data.Document x, Contracts.Data.Document y) { return x.Number.CompareTo(y.Number); });

					return documents.ToArray();
				}
			}
		}


		/// <summary>
		/// Retrieves a documents summary based on a query.
		/// </summary>
		public Contracts.Data.DocumentSummary[] GetDocumentSummaries(string token, Contracts.Data.DocumentQuery query)
		{
		    IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

            // Determine weights for performance counter
            int weight = 7;
            if (query.ApproverID.HasValue) weight += 1;
            if (query.CopyHolderID.HasValue) weight += 1;
            if (query.DocumentOwnerID.HasValue) weight += 1;
            if (query.DocumentStatus.HasValue) weight += 1;
            if (query.DocumentTypeID.HasValue) weight += 1;
            if (query.Keywords != null) weight += 1;
            
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentSummaries", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
				    // One manager, backed by a SecurityCache, is shared by the search helper and
				    // the IsAllowed calls below, so both work from the same cache instance.
				    var xpoAuthorisationManager = new XpoAuthorisationManager(new OblaVo.Bacchus.BusinessObjects.XPO.Common.SecurityCache());
				    var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, xpoAuthorisationManager);
				    var sortCol = new SortingCollection
				    {
				        new SortProperty("Number", SortingDirection.Ascending)
				    };
				    var condition = (Condition)IxteLin.Core.EntityTranslators.DocumentQueryTranslator.ContractToObject(query);

                    var docList = docHelper.Search(condition, sortCol);
					var documents = new List<Contracts.Data.DocumentSummary>();

                    foreach (var doc in docList)
					{
						// canUpdate is computed for each result from the UpdateDocuments
						// permission on the result's ID. It only sets a flag on the summary and
						// does not filter the list.
						var canUpdate = xpoAuthorisationManager.IsAllowed(
										SecurableCommandID.UpdateDocuments,
										doc.ID);

						documents.Add(
							XpoBo.DocumentSummaryTranslator.ObjectToContract(doc, canUpdate));
					}

					return documents.ToArray();
				}
			}
		}


		/// <summary>
		/// Combines the ID filtering of GetDocumentsByIDs with the summary flow of
		/// GetDocumentSummaries. Only active documents are returned, the counter weight equals the
		/// ID count, and each summary gets an update flag from the shared cached manager.
		/// </summary>
		public Contracts.Data.DocumentSummary[] GetDocumentSummariesByIDs(string token, int[] documentIDs)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentIDs }, new List<string> { "token", "documentIDs" });
			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentSummariesByIDs", documentIDs.Length))
			{
				using (new IxteLin.Core.Sessions.ServiceSession(token))
				using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
                    var xpoAuthorisationManager = new XpoAuthorisationManager(new OblaVo.Bacchus.BusinessObjects.XPO.Common.SecurityCache());
					var docSumList = GetDocumentSummariesListByIDs(xpoSession, documentIDs, DocumentStatus.Active, xpoAuthorisationManager);

					var documents = new List<Contracts.Data.DocumentSummary>();
					foreach(var doc in docSumList)
					{
                        var canUpdate = xpoAuthorisationManager.IsAllowed(
                                                SecurableCommandID.UpdateDocuments,
                                                doc.ID);

                        documents.Add(XpoBo.DocumentSummaryTranslator.ObjectToContract(doc, canUpdate));
					}

                    // Unlike GetDocumentsByIDs, there is no re-sort, so the order is whatever the
                    // helper's Number sort produced.
                    return documents.ToArray();
				}
			}
		}

		#endregion

		#region Get Document Attachments

		/// <summary>
		/// Gets an attachment from a document.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.DocumentAttachment GetDocumentAttachment(string token, int documentID)
		{
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentAttachment", 8))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID }, new List<string> { "token", "documentID" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    var condition = new Conjunction();
                    condition.Add(new SimpleCondition("Document.ID", Operator.Equals, documentID));
                    condition.Add(new SimpleCondition("Document.Revision.StatusID", Operator.Equals, (int)Contracts.Data.DocumentStatusType.Active));

                    // Uses the same active-status lookup as GetDocumentByID, inlined so that the
                    // attachment-name test can be part of the not-found condition.
                    var docList = DocumentsList.GetDocumentsList(condition);

                    // The || short-circuits, so docList[0] is read only when the list is
                    // non-empty. A found document without an attachment name is also reported as
                    // DataNotFound.
                    if (docList.Count == 0 || string.IsNullOrEmpty(docList[0].AttachmentName))
                    {
                        Global.Throw(string.Format("Attachment for Document '{0}' could not be found", documentID), ServiceFaultCode.DataNotFound);
                    }
                    else if (docList.Count == 1)
                    {
                        session.VerifyPermission(SecurableCommandID.ReadDocument, docList[0].ExtendedSecurityInfo);

                        // Translates the document's attachment, not the document itself.
                        return IxteLin.Core.EntityTranslators.DocumentAttachmentTranslator.ObjectToContract(docList[0].DocumentAttachment);
                    }

                    return null;
                }
            }
		}
        #endregion
        #endregion // New methods

        #region ICS Methods

        /// <summary>
        /// Gets all the folders of a given type (search or virtual).
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="type">Search or Virtual.</param>
        /// <returns>List of Document Folders.</returns>
        /// <remarks>This method returns folders in alphabetical order, by name.</remarks>
        public Contracts.Data.DocumentFolder[] GetDocumentFolders(string token, Contracts.Data.FolderType type)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, type }, new List<string> { "token", "type" });

            // Determine weights for performance counter
            int weight = 1;

            // Each folder method uses a fixed counter weight of 1.
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentFolders", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // The contract FolderType is cast to the business-object FolderType by numeric
                    // value, so the two enums must keep the same underlying values.
                    var list = DocumentFoldersList.GetDocumentFoldersList((OblaVo.Bacchus.BusinessObjects.Common.FolderType)type);

                    var folders = new List<Contracts.Data.DocumentFolder>();
                    foreach (DocumentFolder docFolder in list)
                    {
                        folders.Add(IxteLin.Core.EntityTranslators.DocumentFolderTranslator.ObjectToContract(docFolder));
                    }
                    // Sorts by Name with string CompareTo, giving the alphabetical order the
                    // remarks describe.
                    folders.Sort(delegate(Contracts.Data.DocumentFolder x, Contracts.Data.DocumentFolder y) { return x.Name.CompareTo(y.Name); });

                    return folders.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets a folder by ID.
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="folderID">ID of the document folder.</param>
        /// <returns>An instance of a Document Folder.</returns>
        /// <remarks>
        /// When a folder with ID is not found, an exception is thrown.
        /// To find out if a document folder is a search or a virtual folder, use the
        /// FolderType property.
        /// </remarks>
        public Contracts.Data.DocumentFolder GetDocumentFolderByID(string token, int folderID)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, folderID }, new List<string> { "token", "folderID" });

            // Determine weights for performance counter
            int weight = 1;

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentFolderByID", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // This method signals not found through an ID below zero on the returned
                    // folder, not through null.
                    var docFolder = DocumentFolder.GetDocumentFolder(folderID);

                    if (docFolder.ID < 0)
                    {
                        Global.Throw(string.Format("Document folder '{0}' could not be found", folderID), ServiceFaultCode.DataNotFound);
                    }

                    return IxteLin.Core.EntityTranslators.DocumentFolderTranslator.ObjectToContract(docFolder);
                }
            }
        }

        /// <summary>
        /// Gets all the folders of a given type (search or virtual), given a specific
        /// folder category.
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="type">Search or Virtual.</param>
        /// <param name="categoryID">ID of the document's category.</param>
        /// <returns>List of Document Folders.</returns>
        /// <remarks>This method returns folders in alphabetical order, by name.</remarks>
        public Contracts.Data.DocumentFolder[] GetDocumentFoldersByCategory(string token, Contracts.Data.FolderType type, int categoryID)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, type, categoryID }, new List<string> { "token", "type", "categoryID" });

            // Determine weights for performance counter
            int weight = 1;

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentFoldersByCategory", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                {

                    // Lists only folders whose category has the given ID and is visible. A hidden
                    // or unknown category yields an empty array rather than a fault.
                    var condition = new Conjunction(
                                            new SimpleCondition("FolderCategory.ID", Operator.Equals, categoryID),
                                            new SimpleCondition("FolderCategory.IsVisible", Operator.Equals, true)
                                        );
                    // The type is cast by numeric value here too, and the folders are filtered by
                    // both the category condition and the type.
                    var list = DocumentFoldersList.GetDocumentFoldersList(condition, (OblaVo.Bacchus.BusinessObjects.Common.FolderType)type);

                    var folders = new List<Contracts.Data.DocumentFolder>();
                    foreach (DocumentFolder docFolder in list)
                    {
                        folders.Add(IxteLin.Core.EntityTranslators.DocumentFolderTranslator.ObjectToContract(docFolder));
                    }
                    folders.Sort(delegate(Contracts.Data.DocumentFolder x, Contracts.Data.DocumentFolder y) { return x.Name.CompareTo(y.Name); });

                    return folders.ToArray();
                }
            }
        }

        /// <summary>
        /// Retrieves possible documents in a folder by ID.
        /// </summary>
		private static IEnumerable<Revision> GetDocumentsListByFolder(XpoClientSession xpoSession, int folderID)
        {
            // This lookup goes through the XPO session, where a missing key gives null, which is
            // reported as DataNotFound.
            var folder = GetDocumentFolder(xpoSession, folderID);
            if (folder == null) Global.Throw(string.Format("Document Folder with ID '{0}' could not be found", folderID), ServiceFaultCode.DataNotFound);

            // Passes a new XpoAuthorisationManager without a SecurityCache to the helper.
            var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, new XpoAuthorisationManager());
            var sortCol = new SortingCollection
                              {
                                  new SortProperty("Number", SortingDirection.Ascending)
                              };

            // The criteria start with the folder's register view type mapped to an operator. For
            // virtual folders (FolderType 1), a second operand requires the document's
            // DocumentFolders to contain this folder's ID; any other type relies on the saved
            // search alone.
            var criteria = new GroupOperator(GroupOperatorType.And);
            criteria.Operands.Add(IxteLin.Core.XpoUtils.DocumentViewTypeMapper.GetViewTypeOperator(folder.RegisterViewType));

            if (folder.FolderType == 1) // Virtual
            {
                // Limit to the documents held in the folder.
                criteria.Operands.Add(new ContainsOperator("Document.DocumentFolders", new BinaryOperator("DocumentFolder.ID", folder.ID)));
			}

            // The folder's stored SearchCriteria is deserialized and passed to Search as a
            // separate condition. A folder query therefore combines view type, optional membership
            // and the saved search.
            var docList = docHelper.Search(criteria, ConditionUtils.DeserializeCondition(folder.SearchCriteria), sortCol);
		    
			return docList;
		}

        /// <summary>
        /// Retrieves possible documents in a search folder.
        /// </summary>
        private static IEnumerable<Revision> GetDocumentsListBySearchFolder(
						XpoClientSession xpoSession,
						XpoDocuments.DocumentFolder docFolder, XpoAuthorisationManager xpoAuthMgr)
        {
            // Search-folder variant: the view-type operator plus the saved criteria, with no
            // membership test. It uses the full document helper with the caller's manager.
            var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, xpoAuthMgr);
			var sortCol = new SortingCollection
                              {
                                  new SortProperty("Number", SortingDirection.Ascending)
                              };

            var criteria = new GroupOperator(GroupOperatorType.And);
            criteria.Operands.Add(IxteLin.Core.XpoUtils.DocumentViewTypeMapper.GetViewTypeOperator(docFolder.RegisterViewType));
		    
			var docList = docHelper.Search(criteria, ConditionUtils.DeserializeCondition(docFolder.SearchCriteria), sortCol);

			return docList;
        }

		/// <summary>
		/// Retrieves possible document summaries in a virtual folder.
		/// </summary>
        private static IEnumerable<Revision> GetDocumentSummariesListByVirtualFolder(
                        XpoClientSession xpoSession,
                        XpoDocuments.DocumentFolder docFolder, XpoAuthorisationManager xpoAuthMgr)
		{
			// Virtual-folder variant for summaries. It uses the same view-type and membership
			// operands as the virtual branch of GetDocumentsListByFolder, searched through the
			// summary helper.
			var docHelper = new IxteLin.Core.XpoUtils.DocumentSummaryXpoCollectionHelper(xpoSession, xpoAuthMgr);
			var sortCol = new SortingCollection
                              {
                                  new SortProperty("Number", SortingDirection.Ascending)
                              };

            var criteria = new GroupOperator(GroupOperatorType.And);
            criteria.Operands.Add(IxteLin.Core.XpoUtils.DocumentViewTypeMapper.GetViewTypeOperator(docFolder.RegisterViewType));
            criteria.Operands.Add(new ContainsOperator("Document.DocumentFolders", new BinaryOperator("DocumentFolder.ID", docFolder.ID)));
		    
			var docList = docHelper.Search(criteria, ConditionUtils.DeserializeCondition(docFolder.SearchCriteria), sortCol);
			
			return docList;
        }

        /// <summary>
        /// Retrieves possible documents in a folder.
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="folderID">ID of the document folder.</param>
        /// <returns>List of DocumentIDs</returns>
        /// <remarks>
        /// This method should be used to retrieve the first level info,
        /// which includes document ids, and after that, only the necessary documents
        /// (summaries or objects) are retrieved.
        /// </remarks>
        public int[] GetDocumentIDsByFolder(string token, int folderID)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, folderID }, new List<string> { "token", "folderID" });

            // Determine weights for performance counter
            int weight = 1;

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentsByFolder", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
                {
                    // Shares the counter name Document.GetDocumentsByFolder with
                    // GetDocumentsByFolder.
                    var docList = GetDocumentsListByFolder(xpoSession, folderID);

                    // Only IDs are returned, in Number order, so clients can then fetch objects or
                    // summaries for just the IDs they need.
                    return (docList.Select(doc => doc.ID)).ToArray();
                }
            }
        }


		/// <summary>
		/// Gets a document folder
		/// </summary>
		private static XpoDocuments.DocumentFolder GetDocumentFolder(XpoClientSession xpoSession, int id)
		{
            // GetObjectByKey returns null when no folder has this key; the callers turn that into
            // DataNotFound.
            var docFolder = xpoSession.GetObjectByKey<XpoDocuments.DocumentFolder>(id);
		    
			return docFolder;
		}

        /// <summary>
        /// Retrieves possible documents in a folder.
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="folderID">ID of the document folder.</param>
        /// <returns>List of Documents</returns>
        /// <remarks>
        /// This method should be used to retrieve the first level info,
        /// which includes document ids, and after that, only the necessary documents
        /// (summaries or objects) are retrieved.
        /// </remarks>
        public Contracts.Data.Document[] GetDocumentsByFolder(string token, int folderID)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, folderID }, new List<string> { "token", "folderID" });

            // Determine weights for performance counter
            int weight = 1;

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentsByFolder", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
                {
                    var docList = GetDocumentsListByFolder(xpoSession, folderID);

                    var documents = new List<Contracts.Data.Document>();
                    foreach (var doc in docList)
                    {
                        // Each revision becomes a full Document contract; no per-document update
                        // flag is computed here.
                        documents.Add(XpoBo.DocumentTranslator.ObjectToContract(doc));
                    }

                    return documents.ToArray();
                }
            }
        }

        /// <summary>
        /// Retrieves possible documents (summaries) in a folder.
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="folderID">ID of the document folder.</param>
        /// <returns>List of Documents</returns>
        /// <remarks>
        /// Use this method only when Document Summaries are required by the client.
        /// </remarks>
        public Contracts.Data.DocumentSummary[] GetDocumentSummariesByFolder(string token, int folderID)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, folderID }, new List<string> { "token", "folderID" });

            // Determine weights for performance counter
            int weight = 1;

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentSummariesByFolder", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
                {
                    // The folder is loaded once here and passed to the query that matches its
                    // type, rather than re-read by ID as GetDocumentsListByFolder does.
                    var docFolder = GetDocumentFolder(xpoSession, folderID);
                    
                    if (docFolder == null)
                    {
                        Global.Throw(string.Format("Document Folder with ID '{0}' could not be found", folderID), ServiceFaultCode.DataNotFound);
                    }

                    var xpoAuthorisationManager = new XpoAuthorisationManager(new OblaVo.Bacchus.BusinessObjects.XPO.Common.SecurityCache());
					// FolderType 1 selects the virtual-folder summary search. Every other value
					// uses the search-folder query, which runs through the full document helper
					// but still yields Revision objects.
					var docList = (docFolder.FolderType == 1)
									// Virtual folder: limited to the documents held in the folder.
									? GetDocumentSummariesListByVirtualFolder(xpoSession, docFolder, xpoAuthorisationManager)
									// Search folder: search criteria only.
									: GetDocumentsListBySearchFolder(xpoSession, docFolder, xpoAuthorisationManager);

					var docs = new List<Contracts.Data.DocumentSummary>();
                    foreach (var doc in docList)
                    {
						// The update flag comes from the same cached manager that the chosen
						// search used.
						var canUpdate = xpoAuthorisationManager.IsAllowed(
												SecurableCommandID.UpdateDocuments,
												doc.ID);

						docs.Add(
							XpoBo.DocumentSummaryTranslator.ObjectToContract(doc, canUpdate));
                    }

                    return docs.ToArray();
                }
            }
        }

        #endregion // ICS Methods

        #region IIxteLinStandardMethods

        #region Add Note

        /// <summary>
        /// Adds a note to the collection of notes of a document.
        /// </summary>
        /// <param name="token">The token for a valid session with LorbeLia.</param>
        /// <param name="documentID">The ID of the document.</param>
        /// <param name="note">The note.</param>
        /// <returns>New document.</returns>
        public Contracts.Data.Document AddNote(string token, int documentID, string note)
        {
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.AddNote", 10))
            {
                IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID, note }, new List<string> { "token", "documentID", "note" });
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // Adding a note needs both read and AddDocumentNote permission. Both checks
                    // run before any edit, so a refused caller changes nothing.
                    var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);
                    if (doc == null) return null;

                    session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);
                    session.VerifyPermission(SecurableCommandID.AddDocumentNote, doc.ExtendedSecurityInfo);

                    DocumentBo newDoc = null;
                    var brokenRules = new List<BrokenRule>();
                    try
                    {
                        // BeginEdit and ApplyEdit bracket the note addition so the change is
                        // applied to the object before Save. An exception anywhere in this block,
                        // including during the edit, becomes a broken rule.
                        doc.BeginEdit();
                        doc.DocumentNotesCollection.AddNewDocumentNote(note);
                        doc.ApplyEdit();

                        newDoc = doc.Save() as DocumentBo;
                    }
                    catch (Exception e)
                    {
                        brokenRules.Add(new BrokenRule
                        {
                            Description = e.Message,
                            Severity = BrokenRuleSeverity.Error
                        });
                    }

                    // As in CreateNewDocument, a failed save yields an empty contract carrying the
                    // broken rules.
                    var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();
                    if (brokenRules.Count > 0)
                    {
                        result.BrokenRulesCollection = brokenRules.ToArray();
                    }

                    return result;
                }
            }
        }

        #endregion // Add Note

        #region Filter By WorkLoad

        /// <summary>
        /// Which workload should be processed.
        /// </summary>
        /// <param name="workload">Workload Type</param>
        /// <returns>A criteria operator selecting the documents of the workload.</returns>
	    private CriteriaOperator GetDocumentWorkloadOperator(Contracts.Data.DocumentWorkloadType workload)
	    {

            // The result is an AND group. Only CopyHolderToAcknowledge adds operands; any other
            // workload value is reported as InvalidRequest.
            var operatorCreation = new GroupOperator(GroupOperatorType.And);
			if (workload == Contracts.Data.DocumentWorkloadType.CopyHolderToAcknowledge)
			{
                // Restricts the search to objects whose StatusID is Active.
                operatorCreation.Operands.Add(new BinaryOperator("StatusID", (int)DocumentStatus.Active));
                // Copy-holder condition: the holder is the current user, has been notified, and
                // has not acknowledged. It is applied through a ContainsOperator on CopyHolders
                // below, so a revision matches when at least one of its copy holders meets every
                // part.
                var orOperator = new GroupOperator(GroupOperatorType.And,
                    new BinaryOperator("Person.ID", IdentityUtils.GetCurrentUserID()),
			        new BinaryOperator("IsNotified", true),
			        new BinaryOperator("HasAcknowledged", false));
                // When the current user has document settings, the copy-holder row must also have
                // been notified before now plus MetricLookAhead days. With MetricLookAhead 3, a
                // notification two days ahead still qualifies while one five days ahead does not.
                // Without settings, no date limit is added.
                var ds = DocumentSettings.GetDocumentSettings(IdentityUtils.GetCurrentUserID());
                if (ds != null)
                {
				    // DateTime.Now is the server's local time, so the cut-off follows the server's
				    // clock and time zone.
				    var futureDate = DateTime.Now;
				    futureDate = futureDate.AddDays(ds.MetricLookAhead);
			        orOperator.Operands.Add(new BinaryOperator("NotifiedDateTime", (object)futureDate, BinaryOperatorType.Less));
                }

                operatorCreation.Operands.Add(new ContainsOperator("CopyHolders", orOperator));
			}
			else
			{
                Global.Throw(string.Format("Invalid parameter value received {0} ", workload), ServiceFaultCode.InvalidRequest);
			}
            return operatorCreation;
	    }

		/// <summary>
		/// Takes the helper from the caller, so each public method decides which collection helper
		/// runs the same workload criteria.
		/// </summary>
		private IEnumerable<Revision> GetDocumentsListByWorkload(
						IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper xpoHelper,
						Contracts.Data.DocumentWorkloadType workload)
		{
			var sortCol = new SortingCollection
                              {
                                  new SortProperty("Number", SortingDirection.Ascending)
                              };

            return xpoHelper.Search(GetDocumentWorkloadOperator(workload), sortCol);
		}

		private IEnumerable<Revision> GetDocumentSummariesListByWorkload(
								XpoClientSession xpoSession,
								Contracts.Data.DocumentWorkloadType workload, XpoAuthorisationManager xpoAuthMgr)
		{
			// Summary variant: the same workload criteria, searched through the summary helper
			// with the caller's manager.
			var sumHelper = new IxteLin.Core.XpoUtils.DocumentSummaryXpoCollectionHelper(xpoSession, xpoAuthMgr);
			var sortCol = new SortingCollection
                              {
                                  new SortProperty("Number", SortingDirection.Ascending)
                              };

		    
		    return sumHelper.Search(GetDocumentWorkloadOperator(workload), sortCol);
		}


		/// <summary>
		/// Obtain all document ids present in a workload.
		/// </summary>
		public int[] GetDocumentIDsByWorkload(string token, Contracts.Data.DocumentWorkloadType workload)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
					new List<object> { token, workload },
					new List<string> { "token", "workload" });

			// Shares the counter name Document.GetDocumentsByWorkload with GetDocumentsByWorkload
			// and GetWorkloads.
			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentsByWorkload", 1))
			{
				using (new IxteLin.Core.Sessions.ServiceSession(token))
				using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
					// The ID list uses the workload helper, while GetDocumentsByWorkload below
					// uses the plain document helper for the same criteria.
					var docHelper = new IxteLin.Core.XpoUtils.DocumentWorkloadXpoCollectionHelper(xpoSession, null);

					var docList = GetDocumentsListByWorkload(docHelper, workload);

				    var docIDs = new List<int>();
					foreach (var doc in docList)
					{
						docIDs.Add(doc.ID);
					}

					return docIDs.ToArray();
				}
			}
		}


		/// <summary>
		/// Obtain all documents (objects) present in a workload.
		/// </summary>
		public Contracts.Data.Document[] GetDocumentsByWorkload(string token, Contracts.Data.DocumentWorkloadType workload)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
					new List<object> { token, workload },
					new List<string> { "token", "workload" });

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentsByWorkload", 1))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
                {
                    // Uses the plain document helper with a null authorisation manager, and each
                    // result becomes a full Document contract.
                    var docHelper = new IxteLin.Core.XpoUtils.DocumentXpoCollectionHelper(xpoSession, null);

                    var docList = GetDocumentsListByWorkload(docHelper, workload);

                    var documents = new List<Contracts.Data.Document>();
                    foreach (var doc in docList)
                    {
                        documents.Add(XpoBo.DocumentTranslator.ObjectToContract(doc));
                    }

                    return documents.ToArray();
                }
			}
		}


		/// <summary>
		/// Obtain all document summaries present in a workload.
		/// </summary>
		public Contracts.Data.DocumentSummary[] GetDocumentSummariesByWorkload(string token, Contracts.Data.DocumentWorkloadType workload)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
					new List<object> { token, workload },
					new List<string> { "token", "workload" });

			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentSummariesByWorkload", 1))
			{
				using (new IxteLin.Core.Sessions.ServiceSession(token))
				using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
                {
                    // One cached manager is shared by the summary search and the per-document
                    // UpdateDocuments checks, as in GetDocumentSummaries.
                    var xpoAuthorisationManager = new XpoAuthorisationManager(new OblaVo.Bacchus.BusinessObjects.XPO.Common.SecurityCache());
					var docList = GetDocumentSummariesListByWorkload(xpoSession, workload, xpoAuthorisationManager);

					var documents = new List<Contracts.Data.DocumentSummary>();
					foreach (var doc in docList)
					{
                        var canUpdate = xpoAuthorisationManager.IsAllowed(
                                                SecurableCommandID.UpdateDocuments,
                                                doc.ID);

                        documents.Add(XpoBo.DocumentSummaryTranslator.ObjectToContract(doc, canUpdate));
					}

					return documents.ToArray();
				}
			}
		}
        #endregion // Filter By WorkLoad

		#region Acknowledge Documents

		/// <summary>
		/// Acknowledges a document as part of the copy holder workflow.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		/// <param name="documentID">The ID of the document to acknowledge.</param>
		/// <returns>The same document object.</returns>
		public Contracts.Data.Document AcknowledgeDocument(string token, int documentID, string userName, string password, string accessToken)
		{
			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.AcknowledgeDocument", 8))
			{
				IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID }, new List<string> { "token", "documentID" });
				using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
				{
					var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);
					if (doc == null) return null;

                    // The caller needs either AcknowledgeDocument or UnacknowledgeDocument
                    // permission, plus read permission.
                    var permissions = new[] { SecurableCommandID.AcknowledgeDocument, SecurableCommandID.UnacknowledgeDocument };
                    session.VerifyAnyPermission(permissions, doc.ExtendedSecurityInfo);
                    session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);

                    IxteLin.Core.Utils.AuthenticationToken authToken = null;

                    // The signature point named 'Document Acknowledge' decides whether extra
                    // credentials are required; SignaturePointIsActive defines when it counts as
                    // active.
                    bool isSignatureWorkloadActive = SignaturePointIsActive("Document Acknowledge");

                    if (isSignatureWorkloadActive)
                    {
                        // The session token is parsed to tell SSO sessions apart. An ExternalSSO
                        // token requires accessToken; any other token type, or a token that does
                        // not parse, requires userName and password.
                        authToken = IxteLin.Core.Utils.AuthenticationToken.FromTextToken(token);
                        if (authToken != null && authToken.TokenType == IxteLin.Core.Utils.AuthenticationTokenType.ExternalSSO)
                        {
                            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { accessToken }, new List<string> { "accessToken" });
                        }
                        else
                        {
                            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { userName, password }, new List<string> { "userName", "password" });
                        }
                    }

					DocumentBo newDoc = null;
					var brokenRules = new List<BrokenRule>();

					try
					{
						// Acknowledges for the current user and saves. When a signature is
						// required, the credentials are then added to doc.SignatureData and doc is
						// saved again, with the second result replacing newDoc. If the second step
						// fails, newDoc keeps what the first save returned and the error becomes a
						// broken rule.
						doc.AcknowledgeCurrentUser();

                        newDoc = doc.Save() as DocumentBo;

                        if (isSignatureWorkloadActive)
                        {
                            if (authToken != null && authToken.TokenType == IxteLin.Core.Utils.AuthenticationTokenType.ExternalSSO)
                            {
                                // For SSO, the signature is recorded against the UPN looked up
                                // from the token's user name and database, together with the
                                // access token.
                                doc.SignatureData.AddSSOAuthentication(session.GetLoggedInUpn(authToken.UserName, authToken.Database), accessToken);
                            }
                            else
                            {
                                doc.SignatureData.AddAuthentication(userName, password);
                            }
                        }

                        newDoc = doc.Save() as DocumentBo;
                    }
					catch (Exception e)
					{
						brokenRules.Add(new BrokenRule
						{
							Description = e.Message,
							Severity = BrokenRuleSeverity.Error
						});
					}

					var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();

                    if (brokenRules.Count > 0)
                    {
                        result.BrokenRulesCollection = brokenRules.ToArray();
                    }

                    return result;
                }
            }
        }

		#endregion

		#region Get list of workloads

		/// <summary>
		/// Gets the list of workloads.
		/// </summary>
		/// <param name="token">The token of the current session with LorbeLia.</param>
		/// <returns>The list of workload names.</returns>
        public Contracts.Data.DocumentWorkload[] GetWorkloads(string token)
        {
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> {token}, new List<string> {"token"});

            // Determine weights for performance counter
            int weight = 1;

            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.GetDocumentsByWorkload", weight))
            {
                using (new IxteLin.Core.Sessions.ServiceSession(token))
                using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
                {
                    var ackHelper = new IxteLin.Core.XpoUtils.DocumentWorkloadXpoCollectionHelper(xpoSession, null);

                    // Counts the current user's acknowledge workload through the workload helper.
                    // Count() enumerates the whole search result.
                    var ackDocsList = GetDocumentsListByWorkload(ackHelper, Contracts.Data.DocumentWorkloadType.CopyHolderToAcknowledge);

                    // Builds a single workload entry. Its SignatureRequired flag uses the same
                    // signature-point check as AcknowledgeDocument.
                    var workloads = new List<Contracts.Data.DocumentWorkload>
                                        {
                                            new Contracts.Data.DocumentWorkload
                                                {
                                                    WorkloadType = Contracts.Data.DocumentWorkloadType.CopyHolderToAcknowledge,
                                                    FriendlyName = "To Acknowledge",
                                                    Description = "Documents to be acknowledged",
                                                    Count = ackDocsList.Count(),
                                                    SignatureRequired = SignaturePointIsActive("Document Acknowledge")
                                            }
                                        };

                    // Sorts entries by FriendlyName; with the single entry built above, the order
                    // is unchanged.
                    workloads.Sort(delegate(Contracts.Data.DocumentWorkload x, Contracts.Data.DocumentWorkload y) { return x.FriendlyName.CompareTo(y.FriendlyName); });

                    return workloads.ToArray();
                }
            }
        }

		#endregion

		#region Document Tags

		/// <summary>
		/// Adds a document tag
		/// </summary>
		/// <param name="token">The token of the current session with LorbeLia.</param>
		/// <param name="revisionID">The id of the revision.</param>
		/// <param name="tagSource">The source of the tag.</param>
		/// <param name="tagReference">The reference of the tag.</param>
		/// <param name="tagText">The text of the tag.</param>
		public void AddDocumentRevisionTag(string token, int revisionID, string tagSource, string tagReference, string tagText)
		{
			// ValidateParams covers the three required values, and the explicit IsNullOrEmpty
			// check also rejects an empty tagSource with MissingParameter. tagReference and
			// tagText are not checked, so they may be null or empty.
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, revisionID, tagSource }, new List<string> { "token", "revisionID", "tagSource" });
			if (string.IsNullOrEmpty(tagSource))
			{
				Global.Throw("Tag source is required", ServiceFaultCode.MissingParameter);
			}

			// The tag methods run without a performance-counter scope.
			using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
			{
				// Loads the business object by revision ID through DocumentBo.GetDocument, not
				// through GetDocumentByRevisionID, so no single-match check or not-found fault
				// from that helper applies.
				var document = DocumentBo.GetDocument(revisionID);
				session.VerifyPermission(SecurableCommandID.ReadDocument, document.ExtendedSecurityInfo);
				// Both read and update permission are required before the tag collection is
				// touched.
				session.VerifyPermission(SecurableCommandID.UpdateDocument, document.ExtendedSecurityInfo);
				var tag = document.DocumentTagsCollection.AddNewDocumentTag();

				tag.TagSource = tagSource;
				tag.TagReference = tagReference;
				tag.TagText = tagText;
                
                // The new tag is persisted only by this Save, and its returned object is not
                // inspected.
                document.Save();
				return;
			}
		}

		/// <summary>
		/// Remove a document tag by id
		/// </summary>
		/// <param name="token">The token of the current session with LorbeLia.</param>
		/// <param name="revisionID">The id of the revision.</param>
		/// <param name="tagID">The id of the document tag to remove.</param>
		public void RemoveDocumentRevisionTag(string token, int revisionID, int tagID)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
				new List<object> {token, revisionID, tagID},
				new List<string> {"token", "revisionID", "tagID"});

			using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
			{
				var document = DocumentBo.GetDocument(revisionID);
				session.VerifyPermission(SecurableCommandID.ReadDocument, document.ExtendedSecurityInfo);
				session.VerifyPermission(SecurableCommandID.UpdateDocument, document.ExtendedSecurityInfo);
				// Removes the tag by ID from the collection; the change is persisted by the Save
				// that follows.
				document.DocumentTagsCollection.Remove(tagID);

			    document.Save();
				return;
			}
		}

		/// <summary>
		/// Update a document tag source by id
		/// </summary>
		/// <param name="token">The token of the current session with LorbeLia.</param>
		/// <param name="revisionID">The id of the revision.</param>
		/// <param name="tagID">The id of the document tag to update.</param>
		/// <param name="tagSource">The new source for the tag.</param>
		public void UpdateDocumentRevisionTagSource(string token, int revisionID, int tagID, string tagSource)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
				new List<object> {token, revisionID, tagID, tagSource},
				new List<string> {"token", "revisionID", "tagID", "tagSource"});

			if (string.IsNullOrEmpty(tagSource))
			{
				Global.Throw("Tag source is required", ServiceFaultCode.MissingParameter);
			}
			using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
			{
				var document = DocumentBo.GetDocument(revisionID);
				session.VerifyPermission(SecurableCommandID.ReadDocument, document.ExtendedSecurityInfo);
				session.VerifyPermission(SecurableCommandID.UpdateDocument, document.ExtendedSecurityInfo);
				// ItemByID's result is cast to DocumentTag, and only its source is changed before
				// the document is saved.
				var item = (DocumentTag)document.DocumentTagsCollection.ItemByID(tagID);
				item.TagSource = tagSource;

			    document.Save();
			    return;
			}
		}

		/// <summary>
		/// Update a document tag reference by id
		/// </summary>
		/// <param name="token">The token of the current session with LorbeLia.</param>
		/// <param name="revisionID">The id of the revision.</param>
		/// <param name="tagID">The id of the document tag to update.</param>
		/// <param name="tagReference">The new reference for the tag.</param>
		public void UpdateDocumentRevisionTagReference(string token, int revisionID, int tagID, string tagReference)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, revisionID, tagID, tagReference }, new List<string> { "token", "revisionID", "tagID", "tagReference" });

			if (string.IsNullOrEmpty(tagReference))
			{
				Global.Throw("Tag reference is required", ServiceFaultCode.MissingParameter);
			}

			using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
			{
				var document = DocumentBo.GetDocument(revisionID);
				session.VerifyPermission(SecurableCommandID.ReadDocument, document.ExtendedSecurityInfo);
				session.VerifyPermission(SecurableCommandID.UpdateDocument, document.ExtendedSecurityInfo);
				// Same lookup and permission pattern as the source update; only the reference is
				// changed.
				var item = (DocumentTag)document.DocumentTagsCollection.ItemByID(tagID);
				item.TagReference = tagReference;

                document.Save();
			    return;
			}
		}

		/// <summary>
		/// Update a document tag text by id
		/// </summary>
		/// <param name="token">The token of the current session with LorbeLia.</param>
		/// <param name="revisionID">The id of the revision.</param>
		/// <param name="tagID">The id of the document tag to update.</param>
		/// <param name="tagText">The new text for the tag.</param>
		public void UpdateDocumentRevisionTagText(string token, int revisionID, int tagID, string tagText)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
				new List<object> {token, revisionID, tagID, tagText},
				new List<string> {"token", "revisionID", "tagID", "tagText"});

			if (string.IsNullOrEmpty(tagText))
			{
				Global.Throw("Tag text is required", ServiceFaultCode.MissingParameter);
			}

			using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
			{
				var document = DocumentBo.GetDocument(revisionID);
				session.VerifyPermission(SecurableCommandID.ReadDocument, document.ExtendedSecurityInfo);
				session.VerifyPermission(SecurableCommandID.UpdateDocument, document.ExtendedSecurityInfo);
				// Same lookup and permission pattern; only the text is changed. Unlike
				// AddDocumentRevisionTag, an empty text is rejected above.
				var item = (DocumentTag)document.DocumentTagsCollection.ItemByID(tagID);
				item.TagText = tagText;

			    document.Save();
			    return;
			}
		}

		#endregion

        #region SignaturePoint

        private bool SignaturePointIsActive(string name)
        {
            // Looks up signature points by exact name. The point counts as active only when
            // exactly one has that name and it is active, so zero or duplicate names give false.
            var signaturePoints = SignaturePointsList.GetSignaturePointsList(new SimpleCondition("SignaturePoint.Name", Operator.Equals, name));

            return (signaturePoints.Count == 1 && signaturePoints[0].IsActive);
        }
        
        #endregion // SignaturePoint

        #region (Re) Revise Document to Active
        #region ReviseDocumentToActive

		/// <summary>
		/// Revises a document by adding a new revision.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document ReviseDocumentToActive(
                                    string token,
                                    int documentID,
                                    string newRevisionReference,
                                    DateTime activeDate,
                                    string changeDetails,
                                    Contracts.Data.DocumentStatusType deactivatedRevisionStatus,
                                    bool keepCopyHoldersFromCurrentRevision)
		{
            // Validate
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID, newRevisionReference, activeDate, changeDetails, deactivatedRevisionStatus, keepCopyHoldersFromCurrentRevision },
                                                new List<string> { "token", "documentID", "newRevisionReference", "activeDate", "changeDetails", "deactivatedRevisionStatus", "keepCopyHoldersFromCurrentRevision" });

            // Determine weights for performance counter
            int weight = 1;
            
            using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.ReviseDocumentToActive", weight))
            {
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    DocumentBo newDoc = null;
                    var brokenRules = new List<BrokenRule>();

                    // Unlike GetDocument, a null lookup here (more than one active match) skips
                    // all work and returns an empty Document contract with no broken rules.
                    var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);

                    if (doc != null)
                    {
                        session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);
                        session.VerifyPermission(SecurableCommandID.AddDocumentRevision,
                                                 doc.ExtendedSecurityInfo);

                        // Creates the new revision from the current active document. The edits
                        // that follow happen between BeginEdit and ApplyEdit on that revision.
                        var newRevision = DocumentBo.NewRevision(doc, true, true, true, true);
                        newRevision.BeginEdit();

                        // Attachment settings come from the new revision's document type. Linked
                        // copies the type's active default path and unique-folder flag onto the
                        // new attachment, and SystemManagedLinked is refused with InvalidRequest.
                        // Any other storage type, or a missing type, leaves the attachment as it
                        // is.
                        var dt = DocumentType.GetDocumentType(newRevision.DocumentTypeID);

                        if (dt != null)
                        {
                            switch (dt.AttachmentStorageType)
                            {
                                case FileStorageType.Linked:
                                    newRevision.DocumentAttachment.TargetLocation = dt.ActiveDefaultPath;
                                    newRevision.DocumentAttachment.UseUniqueFolder = dt.ActiveUseUniqueFolder;
                                    break;

                                case FileStorageType.SystemManagedLinked:
                                    {
                                        Global.Throw(
                                            string.Format(IxteLin.Core.Resources.ErrorStrings.ManagedLinkedAttachmentsUnsupported,
                                                          newRevision.ID),
                                            ServiceFaultCode.InvalidRequest);
                                        break;
                                    }

                                default:
                                    break;
                            }
                        }

                        // A second guard checks the document being superseded: if its attachment
                        // uses system-managed linked storage and has files, the revision is
                        // refused.
                        if (newRevision.AffectedDocument.DocumentAttachment.StorageType == FileStorageType.SystemManagedLinked
                            && newRevision.AffectedDocument.HasAttachedFiles)
                        {
                            Global.Throw(
                                string.Format(IxteLin.Core.Resources.ErrorStrings.ManagedLinkedAttachmentsUnsupported,
                                              newRevision.AffectedDocument.ID),
                                ServiceFaultCode.InvalidRequest);
                        }

                        newRevision.ActiveDateTime = activeDate;
                        newRevision.ChangeDetails = changeDetails;

                        // An empty string keeps the reference the new revision already has; any
                        // other value, including one made only of spaces, replaces it.
                        if (newRevisionReference != string.Empty)
                        {
                            newRevision.RevisionReference = newRevisionReference;
                        }

                        // Change requests of the superseded document are filtered by the new
                        // revision's ID, and each remaining one is added to the new revision.
                        var changeRequests = new ChangeRequestFilteredList(
                            newRevision.AffectedDocument.ChangeRequestsCollection, newRevision.ID);
                        changeRequests.ApplyFilter();

                        if (changeRequests.Count > 0)
                        {
                            foreach (ChangeRequest cr in changeRequests)
                            {
                                newRevision.ChangeRequestsCollection.Add(cr);
                            }
                        }

                        // The new revision's copy holders are cleared unless the caller asked to
                        // keep them.
                        if (!keepCopyHoldersFromCurrentRevision)
                        {
                            newRevision.CopyHoldersCollection.Clear();
                        }

                        // The superseded document receives the caller's status, cast by numeric
                        // value onto the business-object enum.
                        newRevision.AffectedDocument.StatusID =
                            (OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus)deactivatedRevisionStatus;

                        newRevision.ApplyEdit();

                        // Only the final Save is inside try. Faults raised by the storage checks
                        // above, and exceptions from the earlier edits, leave the method instead
                        // of becoming broken rules.
                        try
                        {
                            newDoc = newRevision.Save() as DocumentBo;
                        }
                        catch (Exception e)
                        {
                            brokenRules.Add(new BrokenRule
                            {
                                Description = e.Message,
                                Severity = BrokenRuleSeverity.Error
                            });
                        }
                    }

                    var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();

                    if (brokenRules.Count > 0)
                    {
                        result.BrokenRulesCollection = brokenRules.ToArray();
                    }

                    return result;
                }
            }
        }
        #endregion // ReviseDocumentToActive

        #region AddUrlAttachmentItem

		public Contracts.Data.Document AddUrlAttachmentItem(string token, int revisionID, string newURL)
		{
		    // Validate
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, revisionID, newURL }, new List<string> { "token", "revisionID", "newURL" });

            // Determine weights for performance counter
            int weight = 1;

			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.AddUrlAttachmentItem", weight))
		    {
		        using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    string absolutePath;
			        if (OblaVo.Utilities.FileUtilities.IsURLValid(newURL))
			        {
			            absolutePath = newURL;
			        }
			        else
			        {
			            absolutePath = string.Format("http://{0}", newURL);
			            if (!OblaVo.Utilities.FileUtilities.IsURLValid(absolutePath))
			            {
			                Global.Throw(string.Format(IxteLin.Core.Resources.ErrorStrings.InvalidURL, newURL),
			                    ServiceFaultCode.InvalidRequest);
			            }
			        }

                    DocumentBo newDoc = null;
					var brokenRules = new List<BrokenRule>();

					// Looked up by revision ID with no status filter, so attachment items can be
					// added to revisions in any status.
					var doc = GetDocumentByRevisionID(revisionID);

					if (doc != null)
					{
                        // Three permissions are required in turn: read, add attachment and update.
                        session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);
                        session.VerifyPermission(SecurableCommandID.AddDocumentAttachment, doc.ExtendedSecurityInfo);
                        session.VerifyPermission(SecurableCommandID.UpdateDocument, doc.ExtendedSecurityInfo);

						try
						{
							// Setup a name for the attachment
							if (string.IsNullOrEmpty(doc.DocumentAttachment.Name))
							{
								// When the attachment has no name, it is named after the document
								// number and the document is saved first. The title gets a
								// trailing space for that save, and the original title is put back
								// on the saved object, so the final save below stores the title
								// unchanged.
								doc.DocumentAttachment.Name = doc.Number;
								var title = doc.Title;
								doc.Title = title + " ";
								// doc is replaced by what Save returned, so the following steps
								// work on the saved object.
								doc = doc.Save() as DocumentBo;
								doc.Title = title;
							}

							// Adds one attachment item pointing at the normalised absolute path,
							// then saves. An exception from either save becomes a broken rule.
							doc.DocumentAttachment.AttachmentItems.AddNewAttachmentItem().AbsolutePath = absolutePath;
							newDoc = doc.Save() as DocumentBo;
						}
						catch (Exception e)
						{
							brokenRules.Add(new BrokenRule
							{
								Description = e.Message,
								Severity = BrokenRuleSeverity.Error
							});
						}
					}

					var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();

					if (brokenRules.Count > 0)
					{
						result.BrokenRulesCollection = brokenRules.ToArray();
					}

					return result;
				}
			}
		}

        #endregion // AddUrlAttachmentItem
        #endregion // Revise Document

       #region Distribute and Deactivate Document

        #region DistributeActiveDocument

        private Contracts.Data.DocumentSummary[] DocumentSummariesFromDocumentBos(
			DocumentsList list, IxteLin.Core.Sessions.ServiceSession session)
        {
            // Keeps only documents the session can read, translates each one with an update flag
            // from the UpdateDocuments permission, and orders by Number. Ordering is applied both
            // before and after translation, the second time on the contract's Number.
            return list.Cast<DocumentBo>()
                .Where(doc => !session.HasInsufficientPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo))
                .OrderBy(doc => doc.Number).Select(
					doc => IxteLin.Core.EntityTranslators.DocumentSummaryTranslator.ObjectToContract(
							doc, !session.HasInsufficientPermission(SecurableCommandID.UpdateDocuments, doc.ExtendedSecurityInfo))
							).OrderBy(d => d.Number).ToArray();
        }

		/// <summary>
		/// Distributes an active document.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document DistributeActiveDocument(string token, int documentID)
		{
		    // Validate
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID }, new List<string> { "token", "documentID" });

            // Determine weights for performance counter
            int weight = 1;

			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.DistributeActiveDocument", weight))
            {
                using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
                {
                    // When the lookup returns null (more than one active match), this method
                    // returns null, whereas DeactivateDocument and ReviseDocumentToActive return
                    // an empty contract in that case.
                    var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);

                    if (doc != null)
					{
                        // Distribute permission is checked before read permission, and both must
                        // pass before Distribute runs.
                        session.VerifyPermission(SecurableCommandID.DistributeDocument, doc.ExtendedSecurityInfo);
                        session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);

						DocumentBo newDoc = null;
						var brokenRules = new List<BrokenRule>();

						try
						{
							// Distribute changes the loaded object and only Save persists it. An
							// exception from either becomes a broken rule.
							doc.Distribute();

                            newDoc = doc.Save() as DocumentBo;
						}
						catch (Exception e)
						{
							brokenRules.Add(new BrokenRule
							{
								Description = e.Message,
								Severity = BrokenRuleSeverity.Error
							});
						}

						var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();

                        if (brokenRules.Count > 0)
                        {
                            result.BrokenRulesCollection = brokenRules.ToArray();
                        }

                        return result;
                    }

					return null;
				}
			}
		}

        #endregion // Distribute active document

        #region DeactivateDocument

		/// <summary>
		/// Deactivates an active document.
		/// </summary>
		/// <param name="token">The token for a valid session with LorbeLia.</param>
		public Contracts.Data.Document DeactivateDocument(string token, int documentID, Contracts.Data.DocumentStatusType deactivatedRevisionStatus)
		{
		    // Validate
            IxteLin.Core.Utils.ParameterValidation.ValidateParams(new List<object> { token, documentID, deactivatedRevisionStatus }, new List<string> { "token", "documentID", "deactivatedRevisionStatus" });

            // Determine weights for performance counter
            int weight = 1;

			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.DeactivateDocument", weight))
			{
				using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
				{
					DocumentBo newDoc = null;
					var brokenRules = new List<BrokenRule>();

					var doc = GetDocumentByID(documentID, Contracts.Data.DocumentStatusType.Active);

					if (doc != null)
					{
                        session.VerifyPermission(SecurableCommandID.ReadDocument, doc.ExtendedSecurityInfo);
                        session.VerifyPermission(SecurableCommandID.DeactivateDocument, doc.ExtendedSecurityInfo);

						// Only Obsolete or Inactive are accepted. This check runs after the
						// permission checks, so a caller without permission is refused on
						// permission first.
						if (deactivatedRevisionStatus != Contracts.Data.DocumentStatusType.Obsolete
								&& deactivatedRevisionStatus != Contracts.Data.DocumentStatusType.Inactive)
						{
							Global.Throw(string.Format("Invalid status value received for deactivation. Must be Obsolete or Inactive"),
								ServiceFaultCode.InvalidRequest);
						}

						// Documents whose attachment uses system-managed linked storage and has
						// files are refused with InvalidRequest before any change is made.
						if (doc.DocumentAttachment.StorageType == FileStorageType.SystemManagedLinked
								&& doc.HasAttachedFiles)
						{
							Global.Throw(string.Format(IxteLin.Core.Resources.ErrorStrings.ManagedLinkedAttachmentsUnsupported, doc.ID),
								ServiceFaultCode.InvalidRequest);
						}

						try
						{
							// The contract status is cast by numeric value onto the
							// business-object status and then saved.
							doc.StatusID = (OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus)deactivatedRevisionStatus;

							newDoc = doc.Save() as DocumentBo;
						}
						catch (Exception e)
						{
							brokenRules.Add(new BrokenRule
							{
								Description = e.Message,
								Severity = BrokenRuleSeverity.Error
							});
						}
					}

					var result = newDoc != null ? IxteLin.Core.EntityTranslators.DocumentTranslator.ObjectToContract(newDoc) : new Contracts.Data.Document();

					if (brokenRules.Count > 0)
					{
						result.BrokenRulesCollection = brokenRules.ToArray();
					}

					return result;
				}
			}
		}
        #endregion // Deactivate document
        #endregion  // Distribute and Deactivate Document

		#region Check methods
		
		public bool DocumentCheckOut(string token, int revisionId, string externalId)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
				new List<object> { token, revisionId, externalId },
				new List<string> { "token", "revisionId","externalId"});

			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.CheckOut", 1))
			{
				using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
				{
					// The document is found by revision ID in any status.
					var doc = GetDocumentByRevisionID(revisionId);

                    // The null-conditional ?. sends a null document and a document with no
                    // check-out record down the same DataNotFound branch.
                    if (doc?.DocumentRevisionCheckOut == null)
                    {
                        Global.Throw("Requested object is not valid", ServiceFaultCode.DataNotFound);
                        return false;
					}

                    session.VerifyPermission(SecurableCommandID.CheckOutDocument, doc.ExtendedSecurityInfo);
                    
					// An existing ExternalID blocks a new check-out unless it contains
					// 'PleaseReview;;'. A null or empty ID, or one containing that marker, lets
					// the caller overwrite it: for example, 'PleaseReview;;42' allows check-out
					// but 'X-17' does not.
					if (!string.IsNullOrEmpty(doc.DocumentRevisionCheckOut.ExternalID) &&
						!doc.DocumentRevisionCheckOut.ExternalID.Contains("PleaseReview;;"))
					{
						// Seems that someone is trying to Check Out a document more than once
						Global.Throw("Document has been check-out previously, check-out action denied",
							ServiceFaultCode.InvalidRequest);
						return false;
					}

					doc.BeginEdit();

					// The check-out is recorded by storing the caller's externalId on the
					// revision's check-out record, between BeginEdit and ApplyEdit.
					doc.DocumentRevisionCheckOut.ExternalID = externalId;

					doc.ApplyEdit();
					var savedDoc = doc.Save();

					// Save's result is checked for broken rules, and any are reported as an
					// InvalidRequest fault whose message is the collection's ToString text.
					// Otherwise the method returns true.
					if (savedDoc.BrokenRulesCollection.Count > 0)
					{
						Global.Throw(savedDoc.BrokenRulesCollection.ToString(), ServiceFaultCode.InvalidRequest);
					}
				}
			}

			return true;
		}
		
		public bool DocumentCheckIn(string token, int revisionId, string externalId)
		{
			IxteLin.Core.Utils.ParameterValidation.ValidateParams(
				new List<object> { token, revisionId, externalId },
				new List<string> { "token", "revisionId", "externalId" });

			using (new IxteLin.Core.Utils.PerformanceCounterHelper("Document.CheckIn", 1))
			{
				// An XPO session is opened alongside the service session for the two person
				// lookups below.
				using (var session = new IxteLin.Core.Sessions.ServiceSession(token))
				using (var xpoSession = IxteLin.Core.XpoUtils.XpoApiSessionHelper.CreateSession())
				{
                    var doc = GetDocumentByRevisionID(revisionId);

                    // Check-in needs a check-out record whose ExternalID equals externalId exactly
                    // (an ordinal, case-sensitive string comparison). A mismatch is reported as
                    // DataNotFound, the same as a missing document.
                    if (doc?.DocumentRevisionCheckOut == null || doc.DocumentRevisionCheckOut.ExternalID != externalId)
                    {
						Global.Throw("Requested object is not valid", ServiceFaultCode.DataNotFound);
						return false;
					}

                    session.VerifyPermission(SecurableCommandID.CheckOutDocument, doc.ExtendedSecurityInfo);

                    // The caller's user name comes from the parsed session token, not from a
                    // parameter.
                    var authToken = IxteLin.Core.Utils.AuthenticationToken.FromTextToken(token);

					// The caller's Person is matched by user name and the check-out Person by
					// CheckOutPersonID. The two IDs must be equal below, so only the person who
					// checked the revision out can check it in.
					var checkInPerson = xpoSession.FindObject<XpoDocuments.Person>(new BinaryOperator("UserName", authToken.UserName));
				    if (checkInPerson == null)
				    {
				        Global.Throw("Requested object is not valid", ServiceFaultCode.DataNotFound);
				        return false;
				    }

				    var checkedOutPerson = xpoSession.FindObject<XpoDocuments.Person>(new BinaryOperator("ID", doc.DocumentRevisionCheckOut.CheckOutPersonID));
                    if (checkedOutPerson == null)
                    {
						Global.Throw("Requested object is not valid", ServiceFaultCode.DataNotFound);
						return false;
					}

                    if (checkInPerson.ID != checkedOutPerson.ID)
                    {
                        // The document is checked out by another user
                        Global.Throw("Document has been check-out previously by different user, check-in action denied",
                            ServiceFaultCode.InvalidRequest);
						return false;
					}

					doc.BeginEdit();

					// The note and the DoCheckIn flag are set inside one edit, so both are
					// persisted by the single Save that follows.
					doc.DocumentNotesCollection.AddNewDocumentNote("PleaseReview Document Checked In", "-");
					doc.DoCheckIn = true;

					doc.ApplyEdit();
					var savedDoc = doc.Save();

					// Any broken rules on the saved object are reported as an InvalidRequest
					// fault; otherwise the method returns true.
					if (savedDoc.BrokenRulesCollection.Count > 0)
					{
						Global.Throw(savedDoc.BrokenRulesCollection.ToString(), ServiceFaultCode.InvalidRequest);
					}
				}
			}

			return true;
		}

		#endregion
        #endregion // IIxteLinStandardMethods
    }
}
