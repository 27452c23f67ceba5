/*
 * Serves the document REST operations: it lists documents by status as RSS, searches them, and
 * streams a document's attachment into the current HTTP response. Each list or search call opens a
 * service session and gets a fetcher from the two static factory delegates. It fetches
 * DocumentContract arrays and passes them to DocumentFeedFormatter with the session's
 * DocumentServicePath, then returns the RSS string as a stream. Attachment calls first resolve one
 * document by status or by revision. GetDocumentAttachmentFromContract then writes a file, picks
 * the index attachment, writes the requested one, or writes an HTML picker page. The delegates are
 * static, so whatever they hold applies to every request. The class requires ASP.NET compatibility
 * mode, which is what makes HttpContext.Current available to the session factory and the response
 * writers.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Text;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;
using LorbeLiaRestService.CoreServices.ServiceContracts;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.CoreServices.Exceptions;
using LorbeLiaRestService.CoreServices.RssFeed;
using LorbeLiaRestService.CoreServices.Helpers;
using LorbeLiaRestService.Documents.Helpers;

namespace LorbeLiaRestService.Documents
{
    /// <summary>
    ///     Provides access to documents data coming from LorbeLia
    /// </summary>
    [AspNetCompatibilityRequirements( RequirementsMode = AspNetCompatibilityRequirementsMode.Required )]
    public class DocumentService : IDocumentService
    {
        #region Encapsulated Creation functions

        /// <summary>
        ///     Used to set a stand-in DocumentFetcher builder.
        /// </summary>
        internal static Func<IDocumentFetcher> mDocumentFetcher = () => new DocumentFetcher();

        /// <summary>
        ///     Used to set a stand-in ServiceSessionBuilder builder.
        /// </summary>
        internal static Func<IServiceSession> mServiceSession = () =>
                                                                    {
                                                                        // Reads the principal stored under "UserPrincipal"
                                                                        // in the ASP.NET session; a missing entry casts to
                                                                        // null, while an entry of another type throws
                                                                        // InvalidCastException.
                                                                        var _Principal = (CustomPrincipal)HttpContext.Current.Session["UserPrincipal"];
                                                                        // With no principal the factory returns null instead
                                                                        // of throwing; the using blocks that consume it
                                                                        // accept a null resource and skip Dispose.
                                                                        return _Principal != null ? new ServiceSession(_Principal) : null;
                                                                    };

        /// <summary>
        ///     Used to get a new document fetcher.
        /// </summary>
        private static IDocumentFetcher NewDocumentFetcher
        {
            get
            {
                // A delegate set to null fails here with a named ApplicationException rather than
                // a NullReferenceException at the invocation.
                if ( mDocumentFetcher == null ) throw new ApplicationException( "Document fetcher not available" );
                // The delegate is invoked on every read, so each access yields a fresh fetcher.
                return mDocumentFetcher();
            }
        }

        /// <summary>
        ///     Used to get a new service session.
        /// </summary>
        private static IServiceSession NewServiceSession
        {
            get
            {
                // Same guard as the fetcher property; every read invokes the delegate and creates
                // a new session.
                if ( mServiceSession == null ) throw new ApplicationException( "Service session not available" );
                return mServiceSession();
            }
        }

        #endregion

        #region  Operation Implementation - SEARCH

        public Stream SearchActive( string searchTerms )
        {
            // The two text arguments become the RSS channel title and description, and the last is
            // the path appended to DocumentServicePath for the channel link.
            return Search( searchTerms, "active", "Active documents", "Active documents", "documents/active" );
        }

        public Stream SearchDraft( string searchTerms )
        {
            // Same pattern as SearchActive, for the lowercase status "draft".
            return Search( searchTerms, "draft", "Draft documents", "Draft documents", "documents/draft" );
        }

        public Stream SearchDraftApproved( string searchTerms )
        {
            // Same pattern again, with the fetcher status "draftapproved".
            return Search( searchTerms , "draftapproved" , "Draft Approveddocuments" , "Draft Approved documents" , "documents/draftapproved" );
        }

        #endregion
        
        #region Operation Implementation - ATTACHMENTS

        /// <summary>
        ///     Get the attachment for a revision of document
        /// </summary>
        public void GetDocumentRevision( string number , string revision )
        {
            // A null attID means a document with several attachments yields its index attachment
            // or, without one, the HTML selection page.
            GetDocumentRevisionAttachment( number , revision , null );
        }

        /// <summary>
        ///     Get the attachments for a an active document
        /// </summary>
        public void GetActiveDocumentAttachment( string number , string attID )
        {
            // The lowercase status text goes straight to the fetcher; the called method adds the
            // number check and the not-found handling.
            GetDocumentAttachmentByStatus( number , "active" , attID );
        }

        /// <summary>
        ///     Get the attachments for a draft document
        /// </summary>
        public void GetDraftDocumentAttachment( string number , string attID )
        {
            GetDocumentAttachmentByStatus( number , "draft" , attID );
        }

        /// <summary>
        ///     Get the attachments for a draft approved document
        /// </summary>
        public void GetDraftApprovedDocumentAttachment( string number , string attID )
        {
            GetDocumentAttachmentByStatus( number , "draftapproved" , attID );
        }

        /// <summary>
        ///     Get the attachments for a revision of a document
        /// </summary>
        public void GetDocumentRevisionAttachment( string number , string revision, string attID )
        {
            // Only a thin wrapper; all validation and selection happen in
            // GetDocumentAttachmentByRevision and GetDocumentAttachmentFromContract.
            GetDocumentAttachmentByRevision( number , revision , attID );
        }

        #endregion
        
        #region Operation Implementation - ALL

        /// <summary>
        ///     Used to get all the active documents.
        /// </summary>
        public Stream GetAllActiveDocuments()
        {
            // Builds the feed string first, then GetAllDocuments checks that it is well-formed XML
            // before returning it as a stream.
            return GetAllDocuments( GetActiveDocuments() );
        }

        /// <summary>
        ///     Used to get all the Draft documents.
        /// </summary>
        public Stream GetAllDraftDocuments()
        {
            return GetAllDocuments( GetDraftDocuments() );
        }

        /// <summary>
        ///     Used to get all the DraftApproved documents.
        /// </summary>
        public Stream GetAllDraftApprovedDocuments()
        {
            return GetAllDocuments( GetDraftApprovedDocuments() );
        }

        public Stream GetAllDocuments( string feedString )
        {
            var doc = new XmlDocument();
            try
            {
                // The XmlDocument serves only as a well-formedness check; the parsed tree is
                // discarded and the original string is returned.
                doc.LoadXml( feedString );
            }
            catch ( XmlException )
            {
                // Malformed feed text reaches the client as a server error rather than an
                // XmlException.
                throw ServiceException.ServerError();
            }

            // Encoding.Default is the system ANSI code page on .NET Framework, so characters
            // outside it do not survive the conversion; the new stream starts at position 0.
            return new MemoryStream( Encoding.Default.GetBytes( feedString ) );
        }

        #endregion

        #region Operation Implementation - SINGLE

        /// <summary>
        ///     Used to get all the active documents.
        /// </summary>
        public string GetActiveDocuments()
        {
            // The second argument is the feed link path relative to DocumentServicePath.
            return GetDocumentsByStatus( "active" , "documents/active" );
        }

        /// <summary>
        ///     Used to get all the draft documents.
        /// </summary>
        public string GetDraftDocuments()
        {
            return GetDocumentsByStatus( "draft" , "documents/draft" );
        }

        /// <summary>
        ///     Used to get all the draft approved documents.
        /// </summary>
        public string GetDraftApprovedDocuments()
        {
            return GetDocumentsByStatus( "draftapproved" , "documents/draftapproved" );
        }

        /// <summary>
        ///     Helper function to return a document List
        /// </summary>
        public string GetDocumentsByStatus( string documentStatus , string uri )
        {
            // Only null or empty is rejected here; any other value, including an unknown status,
            // goes to the fetcher unchecked.
            if ( string.IsNullOrEmpty( documentStatus ) )
            {
                throw
                  ServiceException.InvalidParameter( "Status" , "Status must be supplied and can be active, draft, draftapproved inactive or obsolete" );
            }

            // The session is disposed once the feed string is built, and also when the fetcher or
            // formatter throws.
            using ( IServiceSession serverSession = NewServiceSession )
            {
                IDocumentFetcher fetcher = NewDocumentFetcher;
                try
                {
                    DocumentContract[] docs = fetcher.GetDocuments( documentStatus );
                    // The empty check above guarantees index 0 exists for the capitalisation that
                    // follows.
                    string displayStatus = documentStatus.ToLowerInvariant();
                    // Only the first letter is raised. For example, "draftapproved" becomes
                    // "Draftapproved", which gives the title "Draftapproved documents" and the
                    // description "All Draftapproved documents".
                    displayStatus = char.ToUpper( displayStatus[ 0 ] ) + displayStatus.Substring( 1 );
                    var formatter = new DocumentFeedFormatter();
                    // The channel link is DocumentServicePath joined to uri with a slash; new Uri
                    // needs an absolute result, otherwise it throws UriFormatException.
                    string src = formatter.GetFormattedFeedForDocuments( serverSession , string.Format( "{0} documents" , displayStatus ) , string.Format( "All {0} documents" , displayStatus ) , new Uri( string.Format( "{0}/{1}" , serverSession.DocumentServicePath , uri ) ) , docs );

                    return src;
                }
                catch ( ArgumentException )
                {
                    // Both handlers rethrow with "throw;", which keeps the original stack trace;
                    // every other exception type propagates untouched as well.
                    throw;
                }
                catch ( ApplicationException )
                {
                    throw;
                } 
            }
        }
        #endregion


        #region Operation Implementation - SEARCH

        /// <summary>
        /// Has the same shape as GetDocumentsByStatus, but the caller supplies the title and
        /// description and the fetcher query is filtered by searchTerms. The status is not
        /// validated, and the output is streamed without the XML parse check.
        /// </summary>
        public Stream Search( string searchTerms , string status , string title , string desc, string searchUri )
        {
            using ( IServiceSession serverSession = NewServiceSession )
            {
                IDocumentFetcher fetcher = NewDocumentFetcher;
                try
                {
                    // QueryDocumentsList receives the lowercase status text and the search terms
                    // exactly as the client sent them.
                    DocumentContract[] docs = fetcher.QueryDocumentsList( status , searchTerms );

                    var formatter = new DocumentFeedFormatter();

                    // string.Format with only desc treats desc as a format string, so it must not
                    // contain braces; the descriptions passed by the three search operations have
                    // none.
                    string output = formatter.GetFormattedFeedForDocuments( serverSession , title , string.Format( desc ) , new Uri( string.Format( "{0}/{1}" , serverSession.DocumentServicePath , searchUri ) ) , docs );

                    // The same Encoding.Default conversion as GetAllDocuments, so the stream
                    // carries the ANSI-encoded feed.
                    return new MemoryStream( Encoding.Default.GetBytes( output ) );
                }
                catch ( ArgumentException )
                {
                    throw;
                }
                catch ( ApplicationException )
                {
                    throw;
                }
            }
        }
        #endregion
        
        #region Private functions

        #region Document functions

        /// <summary>
        ///     Used to write the attachment of the requested document
        /// </summary>
        public void GetDocumentAttachmentByStatus( string number , string status , string attID )
        {
            // Rejects a null or empty number before any session or fetcher is created.
            if ( string.IsNullOrEmpty( number ) )
            {
                throw ServiceException.InvalidParameter( "number" , "number must be supplied" );
            }

            // The session is not referenced directly; the using block keeps it alive while the
            // attachment is fetched and written, and disposes it afterwards.
            using ( NewServiceSession )
            {
                IDocumentFetcher fetcher = NewDocumentFetcher;
                try
                {
                    DocumentContract document = fetcher.GetDocument( number, status );
                    // A null contract becomes a not-found error naming the document number.
                    if (document == null) throw ServiceException.NotFound("document", number);

                    // Passes the status-based picker, so its links point back at the status
                    // attachment route.
                    GetDocumentAttachmentFromContract(document, attID, ShowAllAttachmentsByStatus);

                }
                catch ( ArgumentException )
                {
                    throw;
                }
                catch ( ApplicationException )
                {
                    throw;
                }
            }
        }

        /// <summary>
        ///  Used to write the attachment of the requested document revision
        /// </summary>
        public void GetDocumentAttachmentByRevision( string number , string revision , string attID )
        {
            if ( string.IsNullOrEmpty( number ) )
            {
                // Same guard as the status variant; the revision itself is not checked here.
                throw ServiceException.InvalidParameter( "number" , "number must be supplied" );
            }

            using ( NewServiceSession )
            {
                IDocumentFetcher fetcher = NewDocumentFetcher;
                try
                {
                    DocumentContract document = fetcher.GetDocumentRevision( number, revision );
                    // The not-found message names both the number and the revision, for example
                    // "Document D-10 of revision 2 not found."
                    if (document == null) throw ServiceException.CustomNotFound(string.Format("Document {0} of revision {1} not found.", number, revision));

                    // Passes the revision picker, whose links also carry the revision number.
                    GetDocumentAttachmentFromContract(document, attID, ShowAllAttachmentsByRevision);

                }
                catch ( ArgumentException )
                {
                    throw;
                }
                catch ( ApplicationException )
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The signature of the page written when several attachments exist and none can be chosen;
        /// both ShowAllAttachments methods match it.
        /// </summary>
        public delegate void ShowAllAttachmentsFunc( DocumentContract document );

        /// <summary>
        /// Chooses what to write to the current response from the attachment count. A single
        /// attachment is written whatever attID says; with several, the index flag and then attID
        /// decide; with none, a not-found error is raised.
        /// </summary>
        public void GetDocumentAttachmentFromContract(DocumentContract document, string attID, ShowAllAttachmentsFunc showAllAttachmentsFunc)
        {
            if ( document.Attachments.Length == 1 )
            {
                AttachmentContract attachment = document.Attachments[ 0 ];
                // The business object is loaded by revision ID because embedded content is written
                // from it.
                Document doc = Document.GetDocument( document.RevisionID );
                DocumentAttachmentItem item = doc.DocumentAttachment.AttachmentItems.ItemByID( attachment.AttachmentID ) as DocumentAttachmentItem;
                // Embedded attachments are written from the loaded Document, while the others are
                // written from the file system by attachment ID alone.
                if ( attachment.IsEmbedded )
                {
                    EmbeddedAttachmentHelper.WriteAttachmentToResponse( attachment.AttachmentID , HttpContext.Current , doc );
                }
                else
                {
                    EmbeddedAttachmentHelper.WriteFileSystemFileToResponse( attachment.AttachmentID , HttpContext.Current );
                }
            }
            else if ( document.Attachments.Length > 1 )
            {
                // Without an attID, the attachment flagged as index is preferred.
                if ( attID == null )
                {
                    // look for the index attachment

                    AttachmentContract indexAttachment = GetIndexedAttachment( document.Attachments );
                    // Without an index attachment, the picker delegate lists every attachment
                    // instead of writing file content.
                    if ( indexAttachment != null )
                    {
                        if ( indexAttachment.IsEmbedded )
                        {
                            EmbeddedAttachmentHelper.WriteAttachmentToResponse( indexAttachment.AttachmentID , HttpContext.Current , Document.GetDocument( document.RevisionID ) );
                        }
                        else
                        {
                            EmbeddedAttachmentHelper.WriteFileSystemFileToResponse( indexAttachment.AttachmentID , HttpContext.Current );
                        }
                    }
                    else
                    {
                        // show all attachment page
                        showAllAttachmentsFunc( document );
                    }
                }
                else
                {
                    int attachmentID;
                    AttachmentContract indexAttachment = GetIndexedAttachment( document.Attachments );
                    // An index attachment wins even over an explicit attID: asking for attID 7 on
                    // a document whose index attachment is 3 writes attachment 3.
                    if ( indexAttachment != null )
                    {
                        Document doc = Document.GetDocument( document.RevisionID );
                        if ( indexAttachment.IsEmbedded )
                        {
                            EmbeddedAttachmentHelper.WriteAttachmentToResponse( indexAttachment.AttachmentID , HttpContext.Current , Document.GetDocument( document.RevisionID ) );
                        }
                        else
                        {
                            EmbeddedAttachmentHelper.WriteFileSystemFileToResponse( indexAttachment.AttachmentID , HttpContext.Current );
                        }
                    }
                    else if ( int.TryParse( attID , out attachmentID ) )
                    {
                        // Reached only when there is no index attachment and attID parses as an
                        // int; the ID must match one of this document's attachments.
                        foreach ( AttachmentContract attachment in document.Attachments )
                        {
                            if ( attachment.AttachmentID == attachmentID )
                            {
                                if ( attachment.IsEmbedded )
                                {
                                    EmbeddedAttachmentHelper.WriteAttachmentToResponse( attachment.AttachmentID , HttpContext.Current , Document.GetDocument( document.RevisionID ) );
                                }
                                else
                                {
                                    EmbeddedAttachmentHelper.WriteFileSystemFileToResponse( attachment.AttachmentID , HttpContext.Current );
                                }
                                // Returns after the first match, so the error below is thrown only
                                // when no attachment has that ID.
                                return;
                            }
                        }
                        // A numeric attID absent from the list ends here, for example 12 when the
                        // document's IDs are 4 and 5.
                        throw ServiceException.InvalidParameter( "attID" , "invalid attID for document" );
                    }
                    else
                    {
                        // A non-numeric attID, such as "abc", gets the same invalid-parameter
                        // error.
                        throw ServiceException.InvalidParameter( "attID" , "invalid attID for document" );
                    }
                }
            }
            else
            {
                // Zero attachments, whose message covers a document without attachments and one
                // whose attachments were withheld for lack of access.
                throw ServiceException.CustomNotFound( string.Format( "No attachment found, or you do not have sufficient access to {0} document {1}" , 
                    document.DocumentStatus, document.DocumentNumber ) );
            }

        }

        /// <summary>
        /// Returns the first attachment flagged IsIndex in array order, or null; if several are
        /// flagged, only the first is ever used.
        /// </summary>
        private AttachmentContract GetIndexedAttachment( AttachmentContract[] attachments )
        {
            foreach ( AttachmentContract attachmentContract in attachments )
            {
                if ( attachmentContract.IsIndex )
                    return attachmentContract;
            }
            return null;
        }

        /// <summary>
        /// Writes an HTML page that links each attachment through the status route, using number
        /// and attID query parameters.
        /// </summary>
        private void ShowAllAttachmentsByStatus( DocumentContract contract )
        {
            HttpContext context = HttpContext.Current;

            string baseUrl = HttpContext.Current.Request.ApplicationPath;
            // A root application path of "/" is dropped so links start with "/Documents.svc" and
            // not "//Documents.svc"; null formats as an empty string.
            if ( baseUrl == "/" )
            {
                baseUrl = null;
            }
            // Discards any buffered output so the page forms the whole response body.
            context.Response.Clear();
            context.Response.ContentType = "text/html";
            context.Response.Write( "<html><body><font face=arial>" );
            // The document number is HTML-encoded before it goes into the markup.
            context.Response.Write( string.Format("<p>There is no default attachment item for <emp>{0}</emp> specified.</p>" , HttpUtility.HtmlEncode(contract.DocumentNumber)) );
            context.Response.Write( "<p>Please select one of the following items to view...</p>" );

            foreach ( AttachmentContract attachment in contract.Attachments )
            {
                context.Response.Write( "<a href=\"" );
                string status = contract.DocumentStatus.ToLowerInvariant();
                // The lowercased status picks the route; "DraftApproved" under application path
                // "/app" gives "/app/Documents.svc/documents/draftapproved/attachment".
                string url = string.Format( "{0}/Documents.svc/documents/{1}/attachment" , baseUrl , status );
                // The number is URL-encoded before the query is appended; number "A&B 1" with
                // attachment 5 gives "?number=A%26B+1&attID=5".
                url = string.Format(url + "?number={0}&attID={1}", Encode(contract.DocumentNumber), attachment.AttachmentID);
                context.Response.Write( url );
                context.Response.Write( "\">" );
                // An empty display name falls back to the full path as link text. A null display
                // name is not equal to string.Empty, so it takes the first branch and writes no
                // text.
                if( attachment.DisplayFileName != string.Empty )
                {
                    context.Response.Write(HttpUtility.HtmlEncode(attachment.DisplayFileName));
                }
                else
                {
                    context.Response.Write(HttpUtility.HtmlEncode(attachment.FullPath));
                }
                 
                context.Response.Write( "</a>" );
                context.Response.Write( "<br />" );
            }
            context.Response.Write( "</font><body></html>" );
        }

        /// <summary>
        /// Builds the same page as ShowAllAttachmentsByStatus, but its links target the revision
        /// attachment route.
        /// </summary>
        private void ShowAllAttachmentsByRevision( DocumentContract contract )
        {
            HttpContext context = HttpContext.Current;

            string baseUrl = HttpContext.Current.Request.ApplicationPath;
            if ( baseUrl == "/" )
            {
                baseUrl = null;
            }

            context.Response.Clear();
            context.Response.ContentType = "text/html";
            context.Response.Write( "<html><body><font face=arial>" );
            context.Response.Write(string.Format("<p>There is no default attachment item for <emp>{0}</emp> specified.</p>" , HttpUtility.HtmlEncode(contract.DocumentNumber)) );
            context.Response.Write( "<p>Please select one of the following items to view...</p>" );

            foreach ( AttachmentContract attachment in contract.Attachments )
            {
                context.Response.Write( "<a href=\"" );
                string status = contract.DocumentStatus.ToLowerInvariant();
                string url = string.Format( "{0}/Documents.svc/documents/revision/attachment" , baseUrl, status );
                // The query carries the URL-encoded number and revision plus the attachment ID,
                // for example "?number=D-10&revision=2&attID=5".
                url = string.Format(url + "?number={0}&revision={1}&attID={2}", Encode(contract.DocumentNumber), Encode(contract.RevisionNumber), attachment.AttachmentID);
                context.Response.Write( url );
                context.Response.Write( "\">" );
                // The same link-text rule as the status page: an empty display name falls back to
                // the HTML-encoded full path.
                if (attachment.DisplayFileName != string.Empty )
                {
                    context.Response.Write(HttpUtility.HtmlEncode(attachment.DisplayFileName));
                }
                else
                {
                    context.Response.Write(HttpUtility.HtmlEncode(attachment.FullPath));
                }
                
                context.Response.Write( "</a>" );
                context.Response.Write( "<br />" );
            }
            context.Response.Write( "</font><body></html>" );
        }

        #endregion
        #region Helper functions

        /// <summary>
        ///     Used to encode the passed string so it can be passed as part of a query string
        /// </summary>
        private static string Encode( string theString )
        {
            // HttpUtility.UrlEncode returns null for null input, which string.Format then writes
            // as an empty value.
            string encodedUrl = HttpUtility.UrlEncode( theString );
            return encodedUrl;
        }

        #endregion

        #endregion
    }
}
