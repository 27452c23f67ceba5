/*
 * Read-only summary of an incident holding ID, number, title and report type. An instance is
 * filled from a reader row by ordinal, copied from another summary, or built from an
 * OccurrenceIncidentLookupItem. Its select field list is the lookup item's list, so Fetch depends
 * on that list's column order.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using OblaVo.Bacchus.BusinessObjects.Core;
    using OblaVo.QueryBuilder;

    #endregion

    /// <summary>
    /// Read only basic view of the Occurrence Incident
    /// </summary>
    [Serializable]
    public class ROOccurrenceIncidentInfo : ReferenceItem<ROOccurrenceIncidentInfo>
    {
        #region Factory Methods

        /// <summary>
        /// The fields start as empty strings, so the properties never return null before Fetch or
        /// the lookup constructor sets them.
        /// </summary>
        private string mReportType = string.Empty;
        private string mNumber = string.Empty;
        private string mTitle = string.Empty;

        private ROOccurrenceIncidentInfo() : base(false) { }
        /// <summary>
        /// This constructor passes the source only to the base and does not itself assign the three
        /// string fields.
        /// </summary>
        private ROOccurrenceIncidentInfo(ROOccurrenceIncidentInfo fromItem) : base(fromItem) { }
        /// <summary>
        /// It copies the three strings from the lookup item but passes false to the base instead of
        /// the item, so nothing here sets the ID.
        /// </summary>
        private ROOccurrenceIncidentInfo(OccurrenceIncidentLookupItem fromItem) : base(false){
            this.mReportType = fromItem.ReportTypeName;
            this.mNumber = fromItem.Number;
            this.mTitle = fromItem.Title;
        }


        internal static ROOccurrenceIncidentInfo GetROOccurrenceIncidentInfo(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentInfo roOccurrenceIncidentInfo = new ROOccurrenceIncidentInfo();
            roOccurrenceIncidentInfo.Fetch(reader, textBased);
            return roOccurrenceIncidentInfo;
        }

        internal static ROOccurrenceIncidentInfo NewROOccurrenceIncidentInfo(ROOccurrenceIncidentInfo fromItem)
        {
            return new ROOccurrenceIncidentInfo(fromItem);
        }

        internal static ROOccurrenceIncidentInfo NewROOccurrenceIncidentInfo(OccurrenceIncidentLookupItem fromItem)
        {
            return new ROOccurrenceIncidentInfo(fromItem);
        }

        /// <summary>
        /// Fetch reads ordinals 0 to 3 as ID, number, title and report type, so this list must
        /// produce those columns in that order.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return OccurrenceIncidentLookupItem.GetSelectProperties();
        }

        #endregion // Factory Methods

        /// <summary>
        /// The Report Type of the incident.
        /// </summary>
        public string ReportType
        {
            get { return mReportType; }
            set { mReportType = value; }
        }
        /// <summary>
        /// The number of the incident
        /// </summary>
        public string Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }
        /// <summary>
        /// The title of the incident
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }


        #region DataPortal Hooks

        // this is called ONLY by the factory (above) right now but could be public... 
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Only the ordinal path reads anything; with textBased true the strings stay empty and
            // no ID is set here.
            if (!textBased)
            {
                // Example: a row (7, "N-12", "Spill", "Investigation") gives ID 7, Number "N-12",
                // Title "Spill" and ReportType "Investigation".
                SetID(reader.GetInt32(0));
                this.mNumber = reader.GetString(1);
                this.mTitle = reader.GetString(2);
                this.mReportType = reader.GetString(3);
            }
        }
        #endregion
    }
}
