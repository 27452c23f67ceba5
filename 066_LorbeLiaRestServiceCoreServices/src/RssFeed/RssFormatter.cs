using System;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Text;
using System.Xml;

namespace LorbeLiaRestService.CoreServices.RssFeed
{
    /// <summary>
    /// Writes an RssFeed as RSS 2.0 XML, stamped with the time it was built (lastBuildDate).
    /// </summary>
    public class RssFormatter
    {
        /// <summary>
        /// The output changes on every call, because lastBuildDate is set from the current local
        /// time when the feed is built.
        /// </summary>
        public string FormatRss( RssFeed feed )
        {
            var syndicationFeed = new SyndicationFeed( feed.Channel.Title, feed.Channel.Description, ToUri( feed.Channel.Link ),
                feed.Channel.Items.Select( ToSyndicationItem ) )
            {
                LastUpdatedTime = DateTimeOffset.Now
            };

            // No XML declaration: the string is sent in the encoding the caller picks.
            var output = new StringBuilder();
            // The writer must be disposed before ToString so that buffered XML is flushed into the
            // builder; reading earlier can give truncated text.
            using( XmlWriter writer = XmlWriter.Create( output, new XmlWriterSettings { OmitXmlDeclaration = true } ) )
            {
                // Passing false keeps extensions from being written as Atom elements.
                new Rss20FeedFormatter( syndicationFeed, false ).WriteTo( writer );
            }
            return output.ToString();
        }

        private static SyndicationItem ToSyndicationItem( RssItem item )
        {
            // The item carries no content body. The description becomes the summary, which is what
            // RSS 2.0 writes as the item description.
            var syndicationItem = new SyndicationItem( item.Title, null, ToUri( item.Link ) )
            {
                Summary = new TextSyndicationContent( item.Description )
            };
            // Empty permalinks are skipped, since ToUri would return null for them.
            if( !String.IsNullOrEmpty( item.PermaLink ) )
            {
                syndicationItem.AddPermalink( ToUri( item.PermaLink ) );
            }
            return syndicationItem;
        }

        private static Uri ToUri( string link )
        {
            // A null or empty link gives a null Uri, so no link element is written. Relative links
            // are accepted, but a malformed string throws UriFormatException.
            return String.IsNullOrEmpty( link ) ? null : new Uri( link, UriKind.RelativeOrAbsolute );
        }
    }
}
