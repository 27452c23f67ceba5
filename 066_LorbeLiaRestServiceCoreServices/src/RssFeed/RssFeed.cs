using System.Collections.Generic;

namespace LorbeLiaRestService.CoreServices.RssFeed
{
    /// <summary>
    /// An RSS 2.0 feed: one channel holding the items. RssFormatter turns it into the feed XML.
    /// </summary>
    public class RssFeed
    {
        private readonly RssChannel mChannel = new RssChannel();

        public RssChannel Channel
        {
            get { return mChannel; }
        }
    }

    /// <summary>
    /// The channel of an RSS feed: its title, description, link and items.
    /// </summary>
    public class RssChannel
    {
        private readonly List<RssItem> mItems = new List<RssItem>();

        public string Title { get; set; }

        public string Description { get; set; }

        public string Link { get; set; }

        public List<RssItem> Items
        {
            get { return mItems; }
        }
    }
}
