/*
 * Turns DocumentContract arrays into RSS. GetFormattedFeedForDocuments builds an RssFeed with one
 * item per non-null document and serialises it with RssFormatter. GetFeedForDocumentAttachments
 * makes one item per document from its only or index attachment. GetFeedForAttachments builds a
 * System.ServiceModel.Syndication RSS 2.0 formatter with one item per attachment of a single
 * document. Each link is a relative route whose placeholders are filled with URL-encoded contract
 * values, prefixed by the session's DocumentServicePath.
 */
using System;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Collections.Generic;
using System.ServiceModel.Web;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.CoreServices.RssFeed;
using LorbeLiaRestService.CoreServices.Helpers;
using System.Web;

namespace LorbeLiaRestService.Documents.Helpers
{
    /// <summary>
    ///     Class to convert a document contract to a rss feed object
    /// </summary>
    public class DocumentFeedFormatter
    {

        #region  Main Functions

        public string GetFormattedFeedForDocuments( 
            IServiceSession serviceSession , string title, string description, Uri feedUri, DocumentContract[] documents )
        {
            // Builds the feed object first and then serialises it; the returned string is the text
            // DocumentService sends or validates.
            RssFeed feed = GetFeedForDocuments( serviceSession , title , description, feedUri, documents );
            var formatter = new RssFormatter();
             
            return formatter.FormatRss( feed );
        }

        public RssFeed GetFeedForDocuments( 
            IServiceSession serviceSession, string title, string description, Uri feedUri, DocumentContract[] documents )
        {
            // OriginalString keeps the link exactly as it was passed to the Uri, without the
            // normalisation that ToString applies.
            var feed = new RssFeed { Channel = { Title = title , Description = description , Link = feedUri.OriginalString } };

            foreach ( DocumentContract document in documents )
            {
                // Null entries in the array are skipped instead of failing the whole feed.
                if ( document != null )
                {
                    RssItem item = GetItemFeedForDocument( serviceSession , document );
                    if ( item != null )
                    {
                        feed.Channel.Items.Add( item );
                    }
                }
            }

            return feed;
        }

        public RssItem GetItemFeedForDocument( IServiceSession serverSession , DocumentContract document )
        {
            string uri = string.Empty;

            // The status must match "Active", "Draft" or "DraftApproved" exactly. Any other value
            // leaves uri empty, so the link becomes DocumentServicePath followed by "/".
            if ( document.DocumentStatus == "Active" ) uri = @"documents/active/attachment?number={number}";
            if ( document.DocumentStatus == "Draft" ) uri = @"documents/draft/attachment?number={number}";
            if ( document.DocumentStatus == "DraftApproved" ) uri = @"documents/draftapproved/attachment?number={number}";

            // A null title gives just the number, such as "D-10"; otherwise the item reads "D-10 -
            // Manual", and an empty title gives "D-10 - ".
            var feed = new RssItem
            {
                Title = document.Title == null ? string.Format( "{0}" , document.DocumentNumber ) : string.Format( "{0} - {1}" , document.DocumentNumber , document.Title ) ,
                Description = string.Format( "Number: {0}  Status: {1}  Revision: {2}" , document.DocumentNumber , document.DocumentStatus , document.RevisionNumber ) ,
                PermaLink = GetDocumentLink( serverSession , uri , document ) ,
                Link = GetDocumentLink( serverSession , uri , document ) ,
            };
            return feed;
        }

        /// <summary>
        /// Fills the {number}, {documentID}, {documentStatus} and {revision} placeholders with
        /// URL-encoded values, leaving the others untouched, then prefixes DocumentServicePath and
        /// a slash. For example, path P with number "A B" gives
        /// "P/documents/active/attachment?number=A+B".
        /// </summary>
        private static string GetDocumentLink( IServiceSession serverSession , string uri , DocumentContract contract )
        {
            string encodedUrl = uri;

            encodedUrl = encodedUrl.Replace( "{number}" , Encode( contract.DocumentNumber ) );
            encodedUrl = encodedUrl.Replace( "{documentID}" , Encode( contract.DocumentID.ToString() ) );
            encodedUrl = encodedUrl.Replace( "{documentStatus}" , Encode( contract.DocumentStatus ) );
            encodedUrl = encodedUrl.Replace( "{revision}" , Encode( contract.RevisionNumber ) );

            encodedUrl = encodedUrl.Insert( 0 , string.Format( "{0}/" , serverSession.DocumentServicePath ) );
            return encodedUrl;
        }

        private static string Encode( string theString )
        {
            string encodedUrl = HttpUtility.UrlEncode( theString );
            return encodedUrl;
        }

        #endregion

        #region Document Attachment 

        internal RssFeed GetFeedForDocumentAttachments( IServiceSession serviceSession, string title, string description, Uri feedUri, DocumentContract[] documents )
       {
            // Unlike GetFeedForDocuments, this uses ToString for the link and does not skip null
            // entries; documents without a usable attachment simply add no item.
            var feed = new RssFeed { Channel = { Title = title , Description = description , Link = feedUri.ToString() } };

            foreach ( DocumentContract document in documents )
            {
                RssItem item = GetItemFeedForDocumentAttachment( serviceSession , document );
                if ( item != null ) feed.Channel.Items.Add( item );
            }

            return feed;
        }

        public RssItem GetItemFeedForDocumentAttachment( IServiceSession serverSession , DocumentContract document )
        {
            // Create the RSS object to return
            var rssItem = new RssItem();
            AttachmentContract attachment = GetOnlyOrIndexedAttachment( document.Attachments );

            // Documents with several attachments and no index attachment get no item here.
            if ( attachment == null ) return null;

            // The document title is used when the attachment has a display file name; otherwise
            // the item is labelled as a URL attachment.
            string title = !string.IsNullOrEmpty( attachment.DisplayFileName ) ?
                                    string.Format( "{0} - {1}" , document.DocumentNumber , document.Title ) :
                                    string.Format( "{0} - Url Attachment" , document.DocumentNumber );

            rssItem.Title = title;
            rssItem.Description = string.Format( "Number: {0} \tStatus: {1} \t Revision: {2}" , document.DocumentNumber , document.DocumentStatus , document.RevisionNumber );
            // The route is always the active attachment endpoint, whatever the document's status,
            // with the attachment ID appended as a number.
            string attachmentUri = @"documents/active/attachment?number={number}&attID=" + attachment.AttachmentID;
            rssItem.PermaLink = GetDocumentLink( serverSession , attachmentUri , document );
            
            if ( attachment.IsEmbedded )
            {
                rssItem.Link = GetDocumentLink( serverSession, attachmentUri, document );
            }
            else
            {
                // A non-embedded attachment gets a Link only when it has both a display name and
                // an extension; otherwise only PermaLink is set.
                if ( !string.IsNullOrEmpty( attachment.DisplayFileName ) && !string.IsNullOrEmpty( attachment.Extension ) )
                    rssItem.Link = GetDocumentLink( serverSession , attachmentUri , document );
            }

            return rssItem;
        }

        /// <summary>
        /// A lone attachment is returned even when it is not flagged as index; with several, the
        /// first IsIndex one is returned, or null.
        /// </summary>
        private static AttachmentContract GetOnlyOrIndexedAttachment( AttachmentContract[] attachments )
        {
            if ( attachments == null || attachments.Length == 0 )
                return null;
            if ( attachments.Length == 1 )
                return attachments[ 0 ];

            foreach ( AttachmentContract attachment in attachments )
                if ( attachment.IsIndex ) return attachment;
            return null;
        }

        #endregion

        #region Kindle

        /// <summary>
        ///     Used to convert a revision attachment in to a syndication item feed.
        /// </summary>
        public SyndicationFeedFormatter GetFeedForAttachments( IServiceSession session, string title, string description, 
                                                           Uri uri , DocumentContract document)
        {
            var feed = new SyndicationFeed( title , description , uri );
            var syndItems = new List<SyndicationItem>();

            // Every attachment becomes a syndication item, in the order given, with no index
            // selection; a null array gives an empty feed.
            foreach (AttachmentContract item in document.Attachments ?? new AttachmentContract[0])
            {
                // Each item is built from the document number alone, so every item's title is the
                // same number.
                syndItems.Add(GetItemFeedForDocumentAttachment(session, document.DocumentNumber, item));
            }

            feed.Items = syndItems.ToArray();

            // Produces an RSS 2.0 formatter rather than a string, so the caller decides how the
            // feed is serialised.
            return feed.GetRss20Formatter();
        }

        public SyndicationItem GetItemFeedForDocumentAttachment( IServiceSession serverSession, string documentNumber, AttachmentContract attachment)
        {
            var syndItem = new SyndicationItem
            {
                Title = new TextSyndicationContent( documentNumber ) ,
                Summary = new TextSyndicationContent( string.Format("{0}" , string.IsNullOrEmpty(attachment.DisplayFileName) ? attachment.FullPath : attachment.DisplayFileName))
            };

            // The permalink and the link share the same absolute URI.
            syndItem.AddPermalink( GetAttachmentLink( serverSession , @"documents/active/attachment?number={number}&attID={attID}" , documentNumber, attachment ) );
            syndItem.Links.Add( new SyndicationLink( GetAttachmentLink( serverSession, @"documents/active/attachment?number={number}&attID={attID}", documentNumber, attachment ) ) );

            return syndItem;
        }

        private static Uri GetAttachmentLink( IServiceSession serverSession, string uri, string documentNumber, AttachmentContract contract )
        {
            string encodedUrl = uri;

            encodedUrl = encodedUrl.Replace("{number}", Encode(documentNumber));
            encodedUrl = encodedUrl.Replace("{attID}", contract.AttachmentID.ToString());
            encodedUrl = encodedUrl.Insert(0, string.Format("{0}/", serverSession.DocumentServicePath));

            // new Uri requires DocumentServicePath to make the result absolute; the integer
            // {attID} needs no encoding.
            return new Uri(encodedUrl);
        }

        #endregion
    }
}
