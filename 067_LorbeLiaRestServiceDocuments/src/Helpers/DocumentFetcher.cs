using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.CoreServices.Exceptions;
using LorbeLiaRestService.CoreServices.Helpers;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;

using LorbeLiaRestService.Documents.DataContractHelpers.Documents;

namespace LorbeLiaRestService.Documents.Helpers
{
    /// <summary>
    /// Implementation of IDocumentFetcher.
    /// Provides methods for getting document contracts and attachment links.
    /// </summary>
    public class DocumentFetcher : IDocumentFetcher
    {

        #region IDocumentFetcher Members

        /// <summary>
        /// Executes the document query in specified status and return matching records
        /// </summary>
        /// <param name="status">active, draft or draftapproved</param>
        /// <returns></returns>
        public DocumentContract[] GetDocuments(string status)
        {
            return QueryDocumentsList(status, null);
        }

        /// <summary>
        ///  Executes the document query for the specified number and status
        /// </summary>
        /// <param name="status">active, draft or draftapproved</param>
        /// <param name="documentNumber">document number</param>
        /// <returns></returns>
        public DocumentContract GetDocument(string documentNumber, string status)
        {
            // Empty arguments are rejected here, before the status text reaches
            // ResolveStatusString.
            if (String.IsNullOrEmpty(documentNumber))
            {
                throw ServiceException.InvalidParameter("documentNumber", "documentNumber must be supplied");
            }
            if (String.IsNullOrEmpty(status))
            {
                throw ServiceException.InvalidParameter("Status", "Status must be supplied and can be active, draft or draftapproved");
            }
            Document doc = GetIndividualDocument(documentNumber, status);
            // A document the caller may not view under DocumentRegister becomes null. It is then
            // reported with the same NotFound as a missing document.
            if (!Object.ReferenceEquals(doc, null) && !SecurityHelper.IsAllowed(doc, SecurableCommandID.DocumentRegister))
                doc = null;
            if (Object.ReferenceEquals(doc, null))
                throw ServiceException.NotFound("document", string.Format("{0}-{1}", documentNumber, status));
            DocumentContract contract = DocumentContractHelper.GetDocumentContractFromObject(doc);
            return contract;
        }

        /// <summary>
        /// Executes the revision query for the specifed id
        /// </summary>
        /// <param name="documentNumber">document number</param>
        /// <param name="revisionNumber">revision Number</param>
        /// <returns>Matched revision</returns>
        public DocumentContract GetDocumentRevision(string documentNumber, string revisionNumber)
        {
            DocumentContract contract = this.QueryDocumentRevision(documentNumber, revisionNumber);
            // Null here covers both a missing revision and one the caller may not view. Callers
            // that want null instead of an exception use QueryDocumentRevision.
            if (contract == null)
                throw ServiceException.NotFound("document", string.Format("{0}-{1}", documentNumber, revisionNumber));
            return contract;
        }

        /// <summary>
        /// Repeatable version of retrieving document revision
        /// </summary>
        /// <param name="documentNumber"></param>
        /// <param name="revisionNumber"></param>
        /// <returns>null if not found</returns>
        public DocumentContract QueryDocumentRevision(string documentNumber, string revisionNumber)
        {
            if (String.IsNullOrEmpty(documentNumber))
            {
                throw ServiceException.InvalidParameter("documentNumber", "documentNumber must be supplied");
            }
            if (String.IsNullOrEmpty(revisionNumber))
            {
                throw ServiceException.InvalidParameter("Revision", "Revision must be supplied and be a positive integer");
            }


            Document document = GetDocumentByNumberAndRevision(documentNumber, revisionNumber);

            // A forbidden revision becomes null, so the caller sees the same result as when no
            // revision matches.
            if (!Object.ReferenceEquals(document, null) && !SecurityHelper.IsAllowed(document, SecurableCommandID.DocumentRegister))
                document = null;


            if (!Object.ReferenceEquals(document, null))
                return DocumentContractHelper.GetDocumentContractFromObject(document);
            else
                return null;
        }



        /// <summary>
        /// Executes repeatable document list query.
        /// </summary>
        /// <param name="status">active, draft or draftapproved</param>
        /// <param name="keywords">Keywords for DMS search, null for no keywords</param>
        /// <returns></returns>
        public DocumentContract[] QueryDocumentsList(string status, string keywords)
        {
            // The status text is converted to a DocumentStatus before querying. This path has no
            // check limiting it to the three statuses that GetIndividualDocument accepts.
            DocumentStatus documentStatus = DocumentConditionBuilder.ResolveStatusString(status);
            return this.QueryDocumentsList(documentStatus, keywords);
        }

        /// <summary>
        /// Gets location for embedded attachment service download.
        /// </summary>
        /// <param name="session">Basic service instance reference</param>
        /// <param name="docNumber"></param>
        /// <param name="status">active, draft or draftapproved</param>
        /// <returns></returns>
        public Uri GetDocumentAttachmentLink(IServiceSession session, string docNumber, string status)
        {
            Document document = GetIndividualDocument(docNumber, status);
            if (Object.ReferenceEquals(document, null))
            {
                throw ServiceException.NotFound("document", string.Format("{0}-{1}", docNumber, status));
            }

            if (document.DocumentAttachment == null || document.DocumentAttachment.AttachmentItems.Count == 0)
            {  //check if attachment is empty.
                throw ServiceException.UnexpectedResult(string.Format("Document {0} has no attachment.", document.Number));
            }
            // Selection rule: a single attachment is linked as it is, whatever its IsIndex flag.
            // With two or more, the collection must report HasIndex, and the first item flagged
            // IsIndex is linked.
            if (document.DocumentAttachment.AttachmentItems.Count > 1) //check if document has multiple attachment
            {
                if (!document.DocumentAttachment.AttachmentItems.HasIndex)
                {  //check the document attachment procedure. If document only have 1 attachment- through document folder, no index is needed             
                    throw ServiceException.UnexpectedResult(string.Format("Document {0} has multiple attachments with no index.", document.Number));
                }
                AttachmentItem attachment = GetIndexedAttachment(document.DocumentAttachment.AttachmentItems);
                if (attachment == null)
                {
                    throw ServiceException.UnexpectedResult(string.Format("Document {0} has no default.", document.Number));
                }
                // The link is built from the attachment id and the document number, not from the
                // attachment's path.
                return GetAttachmentUri(session, attachment, document.Number);
            }
            else //only 1 attachment, difference for multiple attachment is: no need to check index usage
            {
                // With exactly one attachment, index 0 is linked even when it is not flagged
                // IsIndex.
                AttachmentItem attachment = document.DocumentAttachment.AttachmentItems[0];
                return GetAttachmentUri(session, attachment, document.Number);
            }
        }

        /// <summary>
        /// Gets location for embedded attachment service download.
        /// </summary>
        /// <param name="revisionNumber">revision number</param>
        /// <returns></returns>
        public Uri GetDocumentAttachmentLinkByRevision(IServiceSession session, string docNumber, string revisionNumber)
        {
            Document document = GetDocumentByNumberAndRevision(docNumber, revisionNumber);
            if (document == null)
            {
                // This NotFound key joins the number and revision with a comma, for example
                // "D100,3".
                throw ServiceException.NotFound("document", string.Format("{0},{1}", docNumber, revisionNumber));
            }
            if (document.DocumentAttachment == null || document.DocumentAttachment.AttachmentItems.Count == 0)
            {  //check if attachment is empty.
                // Here a document without attachments raises NotFound with the same key as a
                // missing document. The other link methods raise UnexpectedResult for this case.
                throw ServiceException.NotFound("document", string.Format("{0},{1}", docNumber, revisionNumber));
            }
            if (document.DocumentAttachment.AttachmentItems.Count > 1)
            {
                if (!document.DocumentAttachment.AttachmentItems.HasIndex)
                {  //check the document attachment procedure. If document only have 1 attachment- through document folder, no index is needed
                    // This case throws System.Net.WebException, not a ServiceException.
                    throw new System.Net.WebException("Attachment has mutiple items but no index");
                }
                AttachmentItem attachment = GetIndexedAttachment(document.DocumentAttachment.AttachmentItems);
                if (attachment == null)
                {
                    throw ServiceException.UnexpectedResult("Could not identify single attachment");
                }
                return GetAttachmentUri(session, attachment, document.Number);
            }
            else
            {
                AttachmentItem attachment = document.DocumentAttachment.AttachmentItems[0];
                return GetAttachmentUri(session, attachment, document.Number);
            }
        }

        /// <summary>
        /// Gets a list of documents from the DMS folder
        /// </summary>
        /// <param name="currentSession">session</param>
        /// <param name="folderName">the folder to list</param>
        /// <returns>array of document summaries</returns>
        public DocumentContract[] GetDocumentFolderContents(IServiceSession currentSession, string folderName)
        {
            OblaVo.Bacchus.BusinessObjects.Documents.DocumentFolder folder = GetDocumentFolder(folderName);
            OblaVo.Bacchus.BusinessObjects.Documents.DocumentsList documents = GetDocumentsFromFolder(folder);
            List<DocumentContract> contracts = new List<DocumentContract>();
            foreach (OblaVo.Bacchus.BusinessObjects.Documents.Document document in documents)
            {
                contracts.Add(DocumentContractHelper.GetDocumentContractFromObject(document));
            }
            return contracts.ToArray();
        }

        #endregion

        #region Private/protected methods


        /// <summary>
        /// Finds the specified document using searcheable status and ID values
        /// </summary>
        /// <param name="documentNumber">document number</param>
        /// <param name="status">active, draft or draftapproved</param>
        /// <returns></returns>
        private static Document GetIndividualDocument(string documentNumber, string status)
        {
            DocumentStatus documentStatus = DocumentConditionBuilder.ResolveStatusString(status);
            return GetIndividualDocument(documentStatus, documentNumber);
        }


        /// <summary>
        /// Finds the specified document using searcheable status and ID values
        /// </summary>
        /// <param name="status"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private static Document GetIndividualDocument(DocumentStatus status, string number)
        {
            // Only Active, Draft and DraftApproved are accepted. InRevision and InReview are
            // rejected here, although folder listings can filter on them.
            if (status != DocumentStatus.Active && status != DocumentStatus.Draft && status != DocumentStatus.DraftApproved)
            {
                throw ServiceException.InvalidParameter("status", "must be active, draft or draft approved");
            }
            DocumentsList collection = GetDocumentsList(DocumentConditionBuilder.GetDocumentCondition(status, number));
            if (Object.ReferenceEquals(collection, null) || collection.Count == 0)
                return null;
            // When several documents match, the first in list order is returned.
            return collection[0];
        }


        /// <summary>
        /// pulls documents by number and revision number. identifes document number and revision Reference
        /// </summary>
        /// <param name="documentNumber"></param>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        private static Document GetDocumentByNumberAndRevision(string documentNumber, string revisionNumber)
        {

            Conjunction condi = new Conjunction();
            // Matching uses the document number and revision reference only. Status is not
            // filtered, so a revision in any status can be returned.
            condi.Add(new SimpleCondition("Document.Number", Operator.Equal, documentNumber));
            condi.Add(new SimpleCondition("Document.Revision.RevisionReference", Operator.Equal, revisionNumber));
            DocumentsList list = DocumentsList.GetDocumentsList(condi);
            // Zero matches give null. More than one match is reported as NotFound rather than
            // picking one, so an ambiguous number and revision pair never resolves to a document.
            if (list.Count == 0)
                return null;
            else if (list.Count > 1)
            {
                throw ServiceException.NotFound("document", string.Format("{0},{1}", documentNumber, revisionNumber));
            }
            return list[0];
        }


        /// <summary>
        ///  repeatable query for document lists
        /// </summary>
        /// <param name="status">Status in equal operation</param>
        /// <param name="keywords">key words for filtering results, null to show all</param>
        /// <returns></returns>
        private DocumentContract[] QueryDocumentsList(DocumentStatus status, string keywords)
        {
            // A null number means every document in the status is eligible. Null keywords means no
            // keyword filter is applied.
            DocumentsList list = GetDocumentsList(status, null, keywords);
            List<DocumentContract> doccons = new List<DocumentContract>();
            foreach (Document doc in list)
            {
                doccons.Add(DocumentContractHelper.GetDocumentContractFromObject(doc));
            }
            return doccons.ToArray();
        }


        private static DocumentsList GetDocumentsList(DocumentStatus status)
        {
            return GetDocumentsList(status, null, null);
        }


        /// <summary>
        /// Creates a condition matching the submitted document status to the submitted number and keywords, executes the document search
        /// </summary>
        /// <param name="status">The status</param>
        /// <param name="number">the number</param>
        /// <param name="keywords">the keywords</param>
        /// <returns>matching document list</returns>
        private static DocumentsList GetDocumentsList(DocumentStatus status, string number, string keywords)
        {
            return GetDocumentsList(DocumentConditionBuilder.GetDocumentCondition(status, number, keywords));
        }


        /// <summary>
        /// Executes the provided filters, returning the results as a list
        /// </summary>
        /// <param name="condition">the filter to execute</param>
        /// <returns></returns>
        private static DocumentsList GetDocumentsList(Condition condition)
        {
            try
            {
                return DocumentsList.GetDocumentsList(condition);
            }
            catch (CSLA.DataPortalException dpe)
            {
                // A data portal failure is replaced by a generic server error, and the original
                // exception is not passed on to the caller.
                throw ServiceException.ServerError();
            }
        }


        /// <summary>
        /// Gets location for embedded attachment service download.
        /// </summary>
        /// <param name="revisionNumber">revision number</param>
        /// <returns></returns>
        public Uri GetDocumentRevisionAttachmentLink(IServiceSession session, string docNumber, string revisionNumber)
        {
            // This method raises UnexpectedResult when there is no attachment and uses a hyphen in
            // the NotFound key. GetDocumentAttachmentLinkByRevision raises NotFound and uses a
            // comma for the same conditions.
            Document document = GetDocumentByNumberAndRevision(docNumber, revisionNumber);
            if (document == null)
            {
                throw ServiceException.NotFound("document", string.Format("{0}-{1}", docNumber, revisionNumber));
            }
            if (document.DocumentAttachment == null || document.DocumentAttachment.AttachmentItems.Count == 0)
            {  //check if attachment is empty.
                throw ServiceException.UnexpectedResult(string.Format("Document {0} has no attachment.", document.Number));
            }

            if (document.DocumentAttachment.AttachmentItems.Count > 1)
            {
                if (!document.DocumentAttachment.AttachmentItems.HasIndex)
                {  //check the document attachment procedure. If document only have 1 attachment- through document folder, no index is needed           
                    throw ServiceException.UnexpectedResult(string.Format("Document {0} has multiple attachments with no index.", document.Number));
                }
                AttachmentItem attachment = GetIndexedAttachment(document.DocumentAttachment.AttachmentItems);
                if (attachment == null)
                {
                    throw ServiceException.UnexpectedResult(string.Format("Document {0} has no default.", document.Number));
                }
                return GetAttachmentUri(session, attachment, document.Number);
            }
            else //only 1 attachment difference is for multiple att, no need to check index usage
            {
                AttachmentItem attachment = document.DocumentAttachment.AttachmentItems[0];
                return GetAttachmentUri(session, attachment, document.Number);
            }
        }


        /// <summary>
        /// Maps Bacchus attachment to .NET attachment dummy.
        /// Creates link to refrence that document.
        /// </summary>
        /// <param name="session">Basic service instance reference</param>
        /// <param name="attachment">Bacchus attachment</param>
        /// <returns>.NET attachment dummy</returns>
        private static Uri GetAttachmentUri(IServiceSession session, IBacchusBusinessBase attachment, string number)
        {
            return GetEmbeddedAttachmentUri(session, attachment.ID, number);
        }


        /// <summary>
        /// Creates link to refrence that document.
        /// </summary>
        /// <param name="session">Basic service instance reference</param>
        /// <param name="id">Bacchus attachment id</param>
        /// <returns>Absolute uri to embedded attachment rest service</returns>
        private static Uri GetEmbeddedAttachmentUri(IServiceSession session, int id, string number)
        {
            // One slash is always inserted after DocumentServicePath, so that value is expected
            // without a trailing slash.
            string absoluteUri = session.DocumentServicePath;
            // Only the number needs URL encoding, because the id is an int. UrlEncode also escapes
            // braces, so the encoded number cannot contain the {attID} placeholder that the second
            // Replace looks for. For example, number "A 1" with id 7 gives DocumentServicePath +
            // "/documents/active/attachment?number=A+1&attID=7". The path is always
            // documents/active/attachment, even when the document was found by revision or in
            // draft status.
            absoluteUri = string.Format("{0}/{1}", absoluteUri, "documents/active/attachment?number={number}&attID={attID}".Replace("{number}", System.Web.HttpUtility.UrlEncode(number)).Replace("{attID}", id.ToString()));

            // The Uri constructor throws UriFormatException unless the combined string is an
            // absolute URI.
            Uri uri = new Uri(absoluteUri);
            return uri;
        }

        /// <summary>
        /// Returns the first item flagged IsIndex in collection order, or null when none is
        /// flagged. Any later flagged items are ignored.
        /// </summary>
        public static AttachmentItem GetIndexedAttachment(AttachmentItemsCollection collection)
        {
            foreach (AttachmentItem item in collection)
                if (item.IsIndex)
                    return item;
            return null;
        }

        /// <summary>
        /// Gets the Bacchus document folder and converts it to a document list
        /// </summary>
        /// <param name="folder">the folder to retireve</param>
        /// <returns></returns>
        private static DocumentsList GetDocumentsFromFolder(Folder folder)
        {
            Condition condition = GetFolderCondition(folder);

            return GetDocumentsList(condition);
        }

        private static Condition GetFolderCondition(Folder folder)
        {
            // RegisterViewType is compared with the integer values of DocumentStatus. For example,
            // a folder whose RegisterViewType equals (int)DocumentStatus.Draft lists only its
            // search hits whose revision StatusID is Draft.
            switch (folder.RegisterViewType)
            {
                case (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.Active: //1
                    return new Conjunction(folder.SearchCondition, new SimpleCondition("Document.Revision.StatusID", Operator.Equal, (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.Active));
                case (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.Draft:  //2
                    return new Conjunction(folder.SearchCondition, new SimpleCondition("Document.Revision.StatusID", Operator.Equal, (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.Draft));
                case (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.DraftApproved: //3
                    return new Conjunction(folder.SearchCondition, new SimpleCondition("Document.Revision.StatusID", Operator.Equal, (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.DraftApproved));
                case (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.InRevision: //4
                    return new Conjunction(folder.SearchCondition, new SimpleCondition("Document.Revision.StatusID", Operator.Equal, (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.InRevision));
                case (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.InReview:  //5
                    return new Conjunction(folder.SearchCondition, new SimpleCondition("Document.Revision.StatusID", Operator.Equal, (int)OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus.InReview));
                // Any other view type uses the folder's own search condition unchanged, with no
                // status filter.
                default:
                    return folder.SearchCondition;
            }
        }

        /// <summary>
        /// Finds the matching Bacchus document folder using the submitted name
        /// </summary>
        /// <param name="name">name of the folder to find</param>
        /// <returns></returns>
        private static DocumentFolder GetDocumentFolder(string name)
        {
            SimpleCondition condition = new SimpleCondition("DocumentFolder.Name", Operator.Equal, name);
            // Only Search-type folders are looked up. When several folders share the name, the
            // first one returned is used.
            DocumentFoldersList folders = DocumentFoldersList.GetDocumentFoldersList(condition, FolderType.Search);
            if (folders.Count == 0)
            {
                // An unknown folder name throws NotFound rather than yielding an empty listing.
                throw ServiceException.NotFound("Search folder", string.Format("{0}", name));
            }
            return folders[0];
        }

        #endregion

    }
}
