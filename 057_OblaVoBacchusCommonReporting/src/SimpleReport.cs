using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraReports.UI;

namespace OblaVo.Bacchus.Common.Reporting
{
    /// <summary>
    /// A report that carries its own description (title, module, author, dates and the search
    /// criteria it was run with) for the LorbeLiaInfo7 controls placed on it to print. The
    /// description is saved with the layout, so a stored report shows it again when loaded.
    /// </summary>
    public class SimpleReport : XtraReport
    {
        private string mTitle = string.Empty;
        private string mModuleName = string.Empty;
        private string mAuthor = string.Empty;
        private string mSearchCriteria = string.Empty;
        /// <summary>
        /// Both dates start as the local time at construction, and a loaded layout without a date
        /// entry keeps that value.
        /// </summary>
        private DateTime mDateCreated = DateTime.Now;
        private DateTime mDateModified = DateTime.Now;

        #region Properties
        [Description("Gets or sets the title of the report.")]
        public string Title
        {
            get { return mTitle; }
            // Null is stored as an empty string, so the text properties never return null.
            set { mTitle = value ?? string.Empty; }
        }

        [Description("Gets or sets the name of the module the report belongs to.")]
        public string ModuleName
        {
            get { return mModuleName; }
            set { mModuleName = value ?? string.Empty; }
        }

        [Description("Gets or sets the author of the report.")]
        public string Author
        {
            get { return mAuthor; }
            set { mAuthor = value ?? string.Empty; }
        }

        [Description("Gets or sets the date the report was created.")]
        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { mDateCreated = value; }
        }

        [Description("Gets or sets the date the report was last modified.")]
        public DateTime DateModified
        {
            get { return mDateModified; }
            set { mDateModified = value; }
        }

        [Description("Gets or sets the text of the criteria the report's data was selected by.")]
        public string SearchCriteria
        {
            get { return mSearchCriteria; }
            set { mSearchCriteria = value ?? string.Empty; }
        }
        #endregion

        protected override void SerializeProperties(XRSerializer serializer)
        {
            base.SerializeProperties(serializer);
            serializer.SerializeString(nameof(Title), mTitle);
            serializer.SerializeString(nameof(ModuleName), mModuleName);
            serializer.SerializeString(nameof(Author), mAuthor);
            // The round-trip "o" format with the invariant culture keeps the full ticks and the
            // DateTimeKind. ReadDate's RoundtripKind parse therefore gives back the same value on
            // a machine with any culture.
            serializer.SerializeString(nameof(DateCreated), mDateCreated.ToString("o", CultureInfo.InvariantCulture));
            serializer.SerializeString(nameof(DateModified), mDateModified.ToString("o", CultureInfo.InvariantCulture));
            serializer.SerializeString(nameof(SearchCriteria), mSearchCriteria);
        }

        protected override void DeserializeProperties(XRSerializer serializer)
        {
            base.DeserializeProperties(serializer);
            // The current value is passed as the default, so an entry missing from an older layout
            // leaves the property as it was. Going through the setter turns a null into an empty
            // string.
            Title = serializer.DeserializeString(nameof(Title), mTitle);
            ModuleName = serializer.DeserializeString(nameof(ModuleName), mModuleName);
            Author = serializer.DeserializeString(nameof(Author), mAuthor);
            // The dates skip the setters and go through ReadDate, because the serializer only
            // hands back strings.
            mDateCreated = ReadDate(serializer, nameof(DateCreated), mDateCreated);
            mDateModified = ReadDate(serializer, nameof(DateModified), mDateModified);
            SearchCriteria = serializer.DeserializeString(nameof(SearchCriteria), mSearchCriteria);
        }

        private static DateTime ReadDate(XRSerializer serializer, string name, DateTime defaultValue)
        {
            // A null default is how an absent entry is detected. DateTime.Parse throws
            // FormatException on text that is not a valid date.
            string value = serializer.DeserializeString(name, null);
            return value != null ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : defaultValue;
        }
    }
}
