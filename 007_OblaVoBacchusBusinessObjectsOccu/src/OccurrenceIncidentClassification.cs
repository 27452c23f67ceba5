/*
 * Represents one classification item applied to an occurrence incident, as a child object. Its ID
 * is the classification item's ID and its parent ID is the incident. It can record the finding or
 * non-conformance it was raised from, with a short description built from the stage and the last
 * segment of the finding number. On save, AssignServerDefaults fills in the creator and date, and
 * DoInsertUpdate writes only if the incident does not already hold this classification.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Utilities;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable,
	 ChildOf("OccurrenceIncident")]
    public class OccurrenceIncidentClassification : BacchusBusinessBase<OccurrenceIncidentClassification>, IAssignedReferenceItem
    {
        #region Private Fields

        /// <summary>
        /// Stays null until set by the item constructor or Fetch; FriendlyName treats null and
        /// empty alike.
        /// </summary>
        private string mClassificationCode;
        private string mClassificationDescription = string.Empty;
        private string mListName = string.Empty;
        /// <summary>
        /// -1 means no link. The item-based constructor sets at most one of mFindingID and mNCID,
        /// depending on the finding type.
        /// </summary>
        private int mFindingID = -1;
        private int mNCID = -1;
        private string mFindingDescription = string.Empty;
        private int mCreatedByPersonID = -1;
        /// <summary>
        /// SmartDate(true) starts empty, and AssignServerDefaults replaces an empty date with
        /// today.
        /// </summary>
        private SmartDate mDateCreated = new SmartDate(true);
        private int mStageID = -1;
        private int mClassificationForeignID = -1;

        #endregion

        #region Constructors

        private OccurrenceIncidentClassification()
        {
            // Every instance is marked as a child, so it is saved through its owning collection
            // rather than directly.
            MarkAsChild();
        }

        private OccurrenceIncidentClassification(IClassificationItem item, OccurrenceIncidentFinding finding)
            : this()
        {
            // The classification item's ID becomes this object's ID, so the same item applied
            // twice gives the same ID.
            SetID(item.ItemID);
            
            mClassificationDescription = item.FullName;
            mClassificationCode = item.Code;
            mListName = item.ListName;

            if (finding != null)
            {
                // A non-conformance fills mNCID; any other finding type fills mFindingID, and the
                // other field stays -1.
                if (finding.FindingType == FindingType.NonConformance)
                    mNCID = finding.ID;
                else
                    mFindingID = finding.ID;

                // A finding passed in must have a parent stage, because both its description and
                // its ID are read here.
                mFindingDescription = GetFindingDescription(finding.FindingNumber, finding.GetParentStage().StageTypeDescription);
                mStageID = finding.GetParentStage().ID;
            }
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return mClassificationDescription; }
        }

        public override string FriendlyName
        { 
            get 
            {
                // For example, code "A1" and a description path whose leaf is "Slips" give "A1
                // Slips"; with no code the result is just "Slips".
                string returnVal = string.Format("{0}{1}", !string.IsNullOrEmpty(mClassificationCode) ? string.Format("{0} ", mClassificationCode) : ""
                                                         , PathUtilities.GetPathLeaf(mClassificationDescription));

                return returnVal;
            }
        }

        /// <summary>
        /// Exposes ID under the ClassificationItem reference type, since ID holds the
        /// classification item's ID.
        /// </summary>
        [ReferenceTypeNameAttribute("ClassificationItem")]
        public int ClassificationItemID
        {
            get { return ID; }
        }

        public string ClassificationPath
        {
            get { return PathUtilities.GetPathMinusLeaf(mClassificationDescription); }
        }

        public int ClassificationForeignID
        {
            get { return mClassificationForeignID; }
        }

        public int NCID
        {
            get { return mNCID; }
            set
            {
                mNCID = value;
            }
        }

        public int StageID
        {
            get { return mStageID; }
        }

        public int FindingID
        {
            get { return mFindingID; }
            set
            { 
                mFindingID = value; 
            }
        }

        /// <summary>
        /// True when either the finding ID or the NC ID differs from -1.
        /// </summary>
        public bool RaisedFromFinding
        {
            get { return FindingID != -1 || NCID != -1; }
        }

        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        public SmartDate DateCreated
        {
            get { return mDateCreated; }
        }

        public string ListName
        {
            get { return mListName; }
        }

        public string FindingDescription
        {
            get { return mFindingDescription; }
        }

        #endregion

        #region Methods

        public OccurrenceIncident GetParentIncident()
        {
            // Walks up through the owning classifications collection. Returns null when the object
            // is detached or owned by another kind of parent.
            if (Parent != null && Parent is OccurrenceIncidentClassificationsCollection)
                return ((OccurrenceIncidentClassificationsCollection)Parent).GetParentIncident();

            return null;
        }

        private string GetFindingDescription(string findingNumber, string stageDesc)
        {
            if (!string.IsNullOrEmpty(findingNumber))
            {
                // Keeps only the text after the last hyphen. For example, number "X-12-3" with
                // stage "Review" gives "Review - 3". A number without hyphens is used whole.
                string[] FindingNumber = findingNumber.Split(new Char[]{'-'});
                return string.Format("{0} - {1}", stageDesc, FindingNumber[FindingNumber.Length - 1]);
            }
            else
                return string.Empty;
        }

        #endregion

        #region Creation Methods

        public static OccurrenceIncidentClassification NewOccurrenceIncidentClassification(IClassificationItem item)
        {
            return NewOccurrenceIncidentClassification(item, null);
        }

        public static OccurrenceIncidentClassification NewOccurrenceIncidentClassification(IClassificationItem item, OccurrenceIncidentFinding finding)
        {
            return new OccurrenceIncidentClassification(item, finding);
        }

        public static OccurrenceIncidentClassification NewEmptyOccurrenceIncidentClassification()
        {
            OccurrenceIncidentClassification classification = new OccurrenceIncidentClassification();
            // Unlike the item-based constructor, this takes a fresh NewID instead of a
            // classification item's ID.
            classification.SetID(NewID);
            return classification;
        }

        internal static OccurrenceIncidentClassification GetOccurrenceIncidentClassification(SafeDataReader reader)
        {
            OccurrenceIncidentClassification classification = new OccurrenceIncidentClassification();
            classification.Fetch(reader, true);
            return classification;
        }

        #endregion
        
        #region Assign Server Defaults

        protected override void AssignServerDefaults()
        {
            // -1 and an empty date mean the value is not yet set, so values already loaded from
            // the database are kept.
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();

            if (mDateCreated.IsEmpty)
                mDateCreated.Date = DateTime.Today;
            
            base.AssignServerDefaults();
        }

        #endregion

        #region Data Access

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The row's classification item ID becomes the object ID and its incident ID becomes
            // the parent ID, matching what the constructor sets.
            SetID(reader.GetInt32("ClassificationItemID"));
            SetParentID(reader.GetInt32("IncidentID"));
            
            mClassificationDescription = reader.GetString("ClassificationDescription");
            mClassificationCode = reader.GetString("ClassificationCode");
            mClassificationForeignID = reader.GetInt32("ClassificationForeignID");
            mFindingID = reader.GetInt32("FindingID");
            mNCID = reader.GetInt32("NCID");
            string findingNumber = reader.GetString("FindingNumber");
            string stageDesc = string.Empty;
            // When there is no finding number, the NC number and the NC stage description are used
            // instead to build the description.
            if (string.IsNullOrEmpty(findingNumber))
            {
                findingNumber = reader.GetString("NCNumber");
                stageDesc = reader.GetString("NCStageDescription");
            }
            else
            {
                stageDesc = reader.GetString("StageDescription");
            }
            mFindingDescription = GetFindingDescription(findingNumber, stageDesc);

            mListName = reader.GetString("ListName");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mDateCreated = reader.GetSmartDate("DateCreated", true);
            mStageID = reader.GetInt32("StageID");

            base.Fetch(reader, textBased);    
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            Collection<IDataParameter> paramsCollection = new Collection<IDataParameter>();

            paramsCollection.Add(ConnectionFactory.GetParameter("ClassificationItemID", ID, -1, "Sql"));
            paramsCollection.Add(ConnectionFactory.GetParameter("IncidentID", ParentID, -1, "Sql"));

            // Counts the rows that already pair this classification item with the incident. The
            // base insert or update runs only when that count is zero, so an existing pairing is
            // neither inserted again nor updated here.
            int count = (int)DatabaseHelper.ExecuteScalar("CountOccurrenceIncidentClassifications", paramsCollection, ConnectionID);
            if (count == 0)
                base.DoInsertUpdate(args);         
        }

        protected override OccurrenceIncidentClassification GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Assumes the parent is an OccurrenceIncident and looks this object up by ID in
                // its Classifications.
                return (parentServerObject as OccurrenceIncident).Classifications.ItemByID(ID);
            }
            return null;
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> paramsCollection = new Collection<IDataParameter>();

            paramsCollection.Add(ConnectionFactory.GetParameter("ClassificationItemID", ID, -1, "Sql"));
            paramsCollection.Add(ConnectionFactory.GetParameter("IncidentID", ParentID, -1, "Sql"));
            // Finding and NC links are sent for every update type except Modify, so a modify never
            // changes them.
            if (updateType != BusinessBaseUpdateType.Modify)
            {
                paramsCollection.Add(ConnectionFactory.GetParameter("FindingID", mFindingID, -1, "Sql"));
                paramsCollection.Add(ConnectionFactory.GetParameter("NCID", mNCID, -1, "Sql"));
            }

            // Creator and creation date are sent only on insert, so they are fixed once the record
            // is saved.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                paramsCollection.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                paramsCollection.Add(ConnectionFactory.GetParameter("DateCreated", mDateCreated.DBValue, -1, "Sql"));
            }

            return paramsCollection;
        }

        protected override void ReFetch()
        {
            //DO NOTHING BECAUSE WE CANT
        }

        protected override void CopyValuesFrom(OccurrenceIncidentClassification dbObj)
        {
            // Copies StageID from the database object when one is given, then hands the rest of
            // the copy to the base.
            if (dbObj != null)
            {
                mStageID = dbObj.mStageID;
            }

            base.CopyValuesFrom(dbObj);
        }

        protected override bool AlwaysCopyFrom(OccurrenceIncidentClassification dbObj)
        {
            return true;
        }

        #endregion
    }
}
