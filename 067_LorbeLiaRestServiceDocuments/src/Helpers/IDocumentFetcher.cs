/*
 * Defines the services that look up documents and return them as DocumentContract objects, by
 * status, number, revision, keyword query or folder, and that build attachment links; only the
 * link and folder methods take the caller's session.
 */
using System;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.CoreServices.Helpers;

namespace LorbeLiaRestService.Documents.Helpers
{
	/// <summary>
	/// Provides methods to access documents via BBDC
	/// </summary>
	public interface IDocumentFetcher
	{
		DocumentContract[] GetDocuments(string status);

		DocumentContract GetDocument(string documentNumber, string status);

		DocumentContract GetDocumentRevision(string documentNumber, string revisionNumber);

		DocumentContract[] QueryDocumentsList(string status, string keywords);

		Uri GetDocumentAttachmentLink(IServiceSession session, string docNumber, string status);

		Uri GetDocumentAttachmentLinkByRevision(IServiceSession session, string docNumber, string revisionNumber);

		DocumentContract[] GetDocumentFolderContents(IServiceSession currentSession, string folderName);
	}
}
