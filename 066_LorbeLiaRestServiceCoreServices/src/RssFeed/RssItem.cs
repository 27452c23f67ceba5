namespace LorbeLiaRestService.CoreServices.RssFeed
{
    /// <summary>
    /// One item of an RSS feed. PermaLink is written as the item's guid; Link may be left empty.
    /// </summary>
    public class RssItem
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Link { get; set; }

        public string PermaLink { get; set; }
    }
}
