/*
 * Holds a read-only snapshot of a report type with its report form, number sequences, incident
 * template and managed flag. GetROReportType builds an item from a data row through Fetch. The
 * NewROReportType overloads and ApplyValues build or refresh one from another read-only or edited
 * report type. GetSelectProperties lists the query fields, and the by-position branch of Fetch
 * depends on its last eight entries staying in the same order as the reads. The internal Update
 * methods change one group of values in place and then publish an EndUpdate notification carrying
 * the item.
 */
using System;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla.Data;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    public class ROReportType : ReferenceItem<ROReportType>
    {
        /// <summary>
        /// The ID fields start at -1 and keep that value until Fetch, ApplyValues or an Update
        /// method sets them.
        /// </summary>
        private int mReportFormID = -1;
        private string mReportFormDescription = string.Empty;
        private bool mReportFormIsArchived;
        private bool mReportFormIsActive;
        private int mOccurrenceNumberSequenceID = -1;
        private int mIncidentNumberSequenceID = -1;
        private int mIncidentTemplateID = -1;
        private bool mManagedType;

        #region Constructors & Factory Methods

        private ROReportType():base(false)
        {
        }

        private ROReportType(ROReportType fromItem) : base(fromItem) { }

        private ROReportType(ReportType fromItem) : base(fromItem) { }

        /// <summary>
        /// Builds an item straight from the current reader row; textBased chooses between reading
        /// columns by name and reading them by position, as Fetch shows.
        /// </summary>
        internal static ROReportType GetROReportType(SafeDataReader reader, bool textBased)
        {
            ROReportType returnVal = new ROReportType();
            returnVal.Fetch(reader, textBased);
            return returnVal;
        }

        internal static ROReportType NewROReportType(ROReportType fromItem)
        {
            return new ROReportType(fromItem);
        }

        internal static ROReportType NewROReportType(ReportType fromItem)
        {
            return new ROReportType(fromItem);
        }
        #endregion

        #region properties
        public int ReportFormID
        {
            get { return mReportFormID; }
        }

        public string ReportFormDescription
        {
            get { return mReportFormDescription; }
        }

        public bool ReportFormIsArchived
        {
            get { return mReportFormIsArchived; }
        }

        public bool ReportFormIsActive
        {
            get { return mReportFormIsActive; }
        }

        public int OccurrenceNumberSequenceID
        {
            get { return mOccurrenceNumberSequenceID; }
        }

        public int IncidentNumberSequenceID
        {
            get { return mIncidentNumberSequenceID; }
        }

        public int IncidentTemplateID
        {
            get { return mIncidentTemplateID; }
        }

        public bool ManagedType
        {
            get { return mManagedType; }
        }

        /// <summary>
        /// Form ID and both flags change together, but the description is not touched, so it keeps
        /// whatever the last fetch or apply gave it. EndUpdate is published only after all three
        /// fields are set.
        /// </summary>
        internal void UpdateForm(int formID, bool formIsActive, bool formIsArchived)
        {
            mReportFormID = formID; 
            mReportFormIsActive = formIsActive;
            mReportFormIsArchived = formIsArchived;
            Notify("EndUpdate", this);
        }

        internal void UpdateOccurrenceNumberSequence(int occSeqID)
        {
            mOccurrenceNumberSequenceID = occSeqID;
            Notify("EndUpdate", this);
        }

        internal void UpdateIncidentNumberSequence(int incSeqID)
        {
            mIncidentNumberSequenceID = incSeqID;
            Notify("EndUpdate", this);
        }

        internal void UpdateIncidentTemplate(int templateID)
        {
            mIncidentTemplateID = templateID;
            Notify("EndUpdate", this);
        }

        public override void ApplyValues(IReferenceItem fromItem)
        {
            // The form, sequences, template and managed flag come from a read-only or an edited
            // type, before the base apply raises EndUpdate.
            ROReportType fromRO = fromItem as ROReportType;
            // A source of neither type leaves these fields as they are, and only the base apply
            // runs.
            if (fromRO != null)
            {
                mReportFormID = fromRO.ReportFormID;
                mReportFormDescription = fromRO.ReportFormDescription;
                mReportFormIsArchived = fromRO.ReportFormIsArchived;
                mReportFormIsActive = fromRO.ReportFormIsActive;
                mOccurrenceNumberSequenceID = fromRO.OccurrenceNumberSequenceID;
                mIncidentNumberSequenceID = fromRO.IncidentNumberSequenceID;
                mIncidentTemplateID = fromRO.IncidentTemplateID;
                mManagedType = fromRO.ManagedType;
            }
            ReportType fromType = fromItem as ReportType;
            // An edited type supplies no description, so the description keeps its current value
            // in this branch.
            if (fromType != null)
            {
                mReportFormID = fromType.ReportFormID;
                mReportFormIsArchived = fromType.ReportFormIsArchived;
                mReportFormIsActive = fromType.ReportFormIsActive;
                mOccurrenceNumberSequenceID = fromType.OccurrenceNumberSequenceID;
                mIncidentNumberSequenceID = fromType.IncidentNumberSequenceID;
                mIncidentTemplateID = fromType.IncidentTemplateID;
                mManagedType = fromType.ManagedType;
            }
            base.ApplyValues(fromItem);
        }

        #endregion

        #region Protected/Internal Methods

        /// <summary>
        /// Starts from the base fields for ReportType and appends eight more. Fetch finds the first
        /// of these by subtracting 8 from the count, so adding, removing or reordering entries here
        /// means changing Fetch to match.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection returnVal = GetSelectProperties("ReportType", false);
            returnVal.Add(new Field(string.Format("{0}.ReportFormID", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.ReportFormID.Description", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.ReportFormID.IsActive", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.ReportFormID.Archived", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.OccurrenceNumberSequenceID", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.IncidentNumberSequenceID", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.OccurrenceIncidentTemplateID", typeof(ReportType).Name)));
            returnVal.Add(new Field(string.Format("{0}.ManagedType", typeof(ReportType).Name)));
            return returnVal;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The base fields are read first; in the by-position branch they take the ordinals
            // ahead of the eight read below.
            base.Fetch(reader, textBased);

            if (textBased)
            {
                // By-name reads use column names that differ from the select field paths, such as
                // FormDescription and OccurrenceIncidentTemplateID.
                mReportFormID = reader.GetInt32("ReportFormID");
                mReportFormDescription = reader.GetString("FormDescription");
                mReportFormIsActive = reader.GetBoolean("FormIsActive");
                mReportFormIsArchived = reader.GetBoolean("FormIsArchived");
                mOccurrenceNumberSequenceID = reader.GetInt32("OccurrenceNumberSequenceID");
                mIncidentNumberSequenceID = reader.GetInt32("IncidentNumberSequenceID");
                mIncidentTemplateID = reader.GetInt32("OccurrenceIncidentTemplateID");
                mManagedType = reader.GetBoolean("ManagedType");
            }
            else
            {
                // Example: if the base part of GetSelectProperties returns 3 fields, the count is
                // 11 and i starts at 3. The eight values are then read from ordinals 3 to 10 in
                // the order the fields were appended.
                int i = GetSelectProperties().Count - 8;

                mReportFormID = reader.GetInt32(i++);
                mReportFormDescription = reader.GetString(i++);
                mReportFormIsActive = reader.GetBoolean(i++);
                mReportFormIsArchived = reader.GetBoolean(i++);
                mOccurrenceNumberSequenceID = reader.GetInt32(i++);
                mIncidentNumberSequenceID = reader.GetInt32(i++);
                mIncidentTemplateID = reader.GetInt32(i++);
                // The last read does not increment i because no further column follows.
                mManagedType = reader.GetBoolean(i);
            }
        }

        #endregion
    }
}
