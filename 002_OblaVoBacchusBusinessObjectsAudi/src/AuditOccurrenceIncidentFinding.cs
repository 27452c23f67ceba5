/*
 * Presents an occurrence/incident record linked to an audit as a read-only finding that implements
 * IFinding. GetAuditOccurrenceIncidentFinding builds one from a reader row, copying number, title,
 * status, risk and source link. It also derives the raising question's ID from the SourceInfo
 * block inside the source link. Detach and DeleteFinding clear the child flag and parent ID by
 * reflection so the object can be saved on its own, then save either a cleared source link or a
 * deletion. Save reaches DoSave only when something changed, and the stored procedure names and
 * delete parameters are supplied to the base class by overrides.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditOccurrenceIncidentFinding : BacchusBusinessBase2, IFinding
    {
        private const string SourceInfoPattern = @"<SourceInfo>.*?</SourceInfo>";

        private string _status = string.Empty;

        private const string RaisedFromQuestionIDKey = "RaisedFromQuestionID";

        /// <summary>
        /// Private, so instances come only from GetAuditOccurrenceIncidentFinding; each one starts
        /// as a child object.
        /// </summary>
        private AuditOccurrenceIncidentFinding()
        {
            MarkAsChild();
        }

        #region Business Methods

        public override string FriendlyName
        {
            get { return string.Empty; }
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        #endregion

        #region Csla Methods

        internal static AuditOccurrenceIncidentFinding GetAuditOccurrenceIncidentFinding(SafeDataReader reader)
        {
            AuditOccurrenceIncidentFinding finding = new AuditOccurrenceIncidentFinding();
            finding.Fetch(reader, true);

            return finding;
        }

        /// <summary>
        /// Does nothing unless textBased is true, which is what GetAuditOccurrenceIncidentFinding
        /// passes. mSourceLink must be read before it is parsed below, and MarkOld comes last so
        /// the loaded object counts as existing and unchanged rather than new.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (!textBased) return;

            SetID(reader.GetInt32("ID"));
            mNumber = reader.GetString("Number");
            mTitle = reader.GetString("Title");
            mStatusID = reader.GetInt32("StatusID");
            _status = reader.GetString("StatusName");
            mStagesOpened = reader.GetInt32("StagesOpened");
            mRiskValue = reader.GetString("RiskValue");
            mRiskColour = reader.GetInt32("RiskColour");
            mSourceLink = reader.GetString("SourceLink");

            mRiasedFromQuestionID = GetQuestionIdFromSourceLink(mSourceLink);
            mClosedDate = reader.GetSmartDate("ClosedDate");

            MarkOld();
        }

        protected override void ReFetch()
        {
        }

        #region Properties

        public int OccurrenceIncidentID
        {
            get { return ID; }
        }

        public AuditFindingType AuditFindingType
        {
            get { return AuditFindingType.OccurrenceIncident; }
        }

        public string Type
        {
            get { return Strings.GetResourceString("OccIncidentTypeLabel"); }
        }

        private string mNumber = string.Empty;
        public string Number
        {
            get { return mNumber; }
        }

        private string mTitle = string.Empty;
        public string Details
        {
            get { return mTitle; }
        }

        public string Status
        {
            get { return _status; }
        }

        private int mStatusID = -1;
        public int StatusID
        {
            get { return mStatusID; }
        }

        /// <summary>
        /// True only when no stages are open, e.g. StagesOpened 2 gives false.
        /// </summary>
        public bool CanClose
        {
            get { return mStagesOpened == 0; }
        }

        /// <summary>
        /// Stays -1 when the source link is empty, has no SourceInfo block, or lacks a
        /// RaisedFromQuestionID entry.
        /// </summary>
        private int mRiasedFromQuestionID = -1;
        public int RaisedFromQuestionID
        {
            get
            {
                return mRiasedFromQuestionID;
            }
        }

        public string RaisedFromQuestion
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Clearing the source link and saving unlinks the record from its source. MarkDirty is
        /// needed because the field is written directly; without it Save would return without
        /// storing anything.
        /// </summary>
        public void Detach()
        {
            DetatchFromTempCollection();
            mSourceLink = string.Empty;
            MarkDirty();
            Save();
        }

        /// <summary>
        /// Delete marks the object as deleted, and the following Save sends it through DoSave with
        /// the ID and SourceLink parameters from GetParametersCollection.
        /// </summary>
        public void DeleteFinding()
        {
            DetatchFromTempCollection();
            Delete();
            Save();
        }

        /// <summary>
        /// Sets private base fields by name, so renaming _isChild or mParentID in the base class
        /// breaks this at runtime, not at compile time.
        /// </summary>
        private void DetatchFromTempCollection()
        {
            ReflectionHelper.SetPrivateFieldValue(this, "_isChild", false);
            ReflectionHelper.SetPrivateFieldValue(this, "mParentID", -1);
        }

        private string mRiskValue;
        public string RiskValue
        {
            get { return mRiskValue; }
        }

        private int mRiskColour;
        public Color RiskColour
        {
            // A stored 0 means no colour; any other value is read as a 32-bit ARGB number, e.g.
            // -65536 (0xFFFF0000) gives opaque red.
            get { return mRiskColour == 0 ? Color.Empty : Color.FromArgb(mRiskColour); }
        }

        private int mStagesOpened;
        private string mSourceLink;

        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value, so a record with no closed
        /// date shows empty text.
        /// </summary>
        private SmartDate mClosedDate = new SmartDate(true);
        public string ClosedDate
        { 
            get
            {
                DateFormat.ApplyFormat(mClosedDate);
                return mClosedDate.Text;
            }
        }

        #endregion

        #region Server-side Methods

        /// <summary>
        /// Newlines and then all other whitespace are removed before the SourceInfo block is cut
        /// out, so values inside it lose their spaces too. A RaisedFromQuestionID entry of 42
        /// yields 42, and a missing entry gives -1. A value that is not a number makes int.Parse
        /// throw a FormatException.
        /// </summary>
        private int GetQuestionIdFromSourceLink(string sourceLink)
        {
            if (string.IsNullOrEmpty(sourceLink))
            {
                return -1;
            }

            var strippedHtml = Regex.Replace(sourceLink.Replace(Environment.NewLine, String.Empty), @"\s+", "");

            var sourceInfoXml = Between(strippedHtml, "<SourceInfo>", "</SourceInfo>");

            if (string.IsNullOrEmpty(sourceInfoXml))
            {
                return -1;
            }

            var sourceInfo = new SerializableDictionary<string, string>();

            // The cut-out fragment has no single root element, so it is wrapped in <root> before
            // SerializableDictionary reads it.
            sourceInfo.ReadFromString(string.Format("<root>{0}</root>", sourceInfoXml));

            return sourceInfo.ContainsKey(RaisedFromQuestionIDKey)
                ? int.Parse(sourceInfo[RaisedFromQuestionIDKey])
                : -1;
        }

        /// <summary>
        /// Returns the text after the first findfrom and before the next findto, or empty if either
        /// is missing. For example, "ab&lt;SourceInfo&gt;42&lt;/SourceInfo&gt;" gives start 2 and
        /// end 16, and Substring(14, 2) is "42".
        /// </summary>
        public static string Between(string src, string findfrom, string findto)
        {
            int start = src.IndexOf(findfrom, StringComparison.Ordinal);

            if (start < 0)
            {
                return string.Empty;
            }

            // Searching from the end of the opening tag keeps findto from matching at or before
            // it.
            var end = src.IndexOf(findto, start + findfrom.Length, StringComparison.Ordinal);

            return start < 0 || end < 0 ? string.Empty : src.Substring(start + findfrom.Length, end - start - findfrom.Length);
        }

        /// <summary>
        /// An unchanged object returns itself without a data call; a deleted or dirty one goes
        /// through DoSave.
        /// </summary>
        public override CSLA.BusinessBase Save()
        {
            if (IsDeleted || IsDirty)
            {
                return DoSave();
            }
            else
            {
                return this;
            }
        }

        #region Data Access

        #region Fetch
        [Serializable]
        class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int incidentID)
                : base(typeof(AuditOccurrenceIncidentFinding))
            {
                IncidentID = incidentID;
            }

            public int IncidentID { get; private set; }
        }

        /// <summary>
        /// Hands the incident ID to the inherited Fetch(int); criteria of another type throw
        /// InvalidCastException at the direct cast.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            this.Fetch(crit.IncidentID);
        }
        #endregion

        /// <summary>
        /// Delete sends only the ID and the source link; every other update type uses the base
        /// parameter list.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(OblaVo.Bacchus.BusinessObjects.Common.BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return new IDataParameter[]
                {
                    ConnectionFactory.GetParameter("ID", ID, -1, "Sql"),
                    ConnectionFactory.GetParameter("SourceLink", mSourceLink, String.Empty, "Sql")
                };
            }

            return base.GetParametersCollection(updateType);
        }
        #region Data Access stored procedures

        protected override string FetchSProcName
        {
            get { return "SelectAuditOccurrenceIncidentFindingByPK"; }
        }

        protected override string UpdateSProcName
        {
            get { return "UpdateAuditOccurrenceIncidentFindingByPK"; }
        }

        protected override string DeleteSProcName
        {
            get { return "DeleteOccurrenceIncidentByPK"; }
        }

        #endregion
        #endregion
        #endregion
    }
}
