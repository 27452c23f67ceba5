/*
 * Models one audit question as an editable child object: its text, score, area of standard and
 * guidance, plus the predefined yes, no and partial response texts and the non-conformance
 * settings for no and partial answers. Values enter through the constructors (blank, or copied
 * from another question or a bank question), Fetch from a data reader, or CopyValuesTo, and the
 * public setters report real changes through MarkDirtyNotify. Before a save, CheckSimpleRules
 * validates the fields, AssignServerDefaults stamps the creator, and GetParametersCollection turns
 * the fields into SQL parameters. Tree moves and deletes are passed to the owning
 * QuestionsCollection, and changes to AreaOfStandardID are mirrored into the area-of-standards
 * child collection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Linq;
using System.Threading;
using System.ComponentModel;

using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Question (editable child object).<br/>
    /// This is a generated base class of <see cref="Question"/> business object.
    /// This class is an abstract class because of used UpdateWithChildren method defined in QuestionsCollection class.
    /// </summary>
    /// <remarks>
    /// This class contains one child collection:<br/>
    /// - <see cref="QuestionAreaOfStandardsCollection"/> of type <see cref="QuestionAreaOfStandardsCollection"/> (1:M relation to <see cref="QuestionAreaOfStandard"/>)<br/>
    /// </remarks>
    [Serializable]
    [AuditLogFriendlyName("QuestionText")]
    public abstract class Question : BacchusBusinessBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new child question with a new session ID.
        /// </summary>
        protected Question()
        {
            // Every new question gets a fresh session ID before anything else, so a copy made by
            // the chained constructors never shares the source's ID; MarkAsChild then makes it an
            // object that is saved through its parent collection rather than on its own.
            SetID(Session2.NewID);
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new child question copying the values of another question.
        /// </summary>
        /// <param name="question">The question to copy from.</param>
        protected Question(Question question)
            : this()
        {
            // A null source leaves the question blank with the field defaults. Values are written
            // to the fields, not the properties, so no change notifications fire and
            // UpdateStandardsCollection is not called: the area-of-standards child collection is
            // not filled from the copied AreaOfStandardID. SortOrder, Level, Number and
            // CreatedByPersonID are not copied and keep their unset defaults, so the caller must
            // place the copy in the tree.
            if (question != null)
            {
                mQuestionText = question.QuestionText;
                mScore = question.Score;
                mAreaOfStandardID = question.AreaOfStandardID;
                mAreaOfStandardName = question.AreaOfStandardName;
                mGuidance = question.Guidance;
                mUsePredefinedResponse = question.UsePredefinedResponse;
                mYesResponseText = question.YesResponseText;
                mAllowEditYesResponseText = question.AllowEditYesResponseText;
                mNoResponseText = question.NoResponseText;
                mAllowEditNoResponseText = question.AllowEditNoResponseText;
                mRaiseNcOnNoResponse = question.RaiseNcOnNoResponse;
                mNoResponseNcSourceID = question.NoResponseNcSourceID;
                mNoResponseNcSourceDescription = question.NoResponseNcSourceDescription;
                mNoResponseNcSeverityID = question.NoResponseNcSeverityID;
                mNoResponseNcSeverityDescription = question.NoResponseNcSeverityDescription;
                mPartialResponseText = question.PartialResponseText;
                mAllowEditPartialResponseText = question.AllowEditPartialResponseText;
                mRaiseNcOnPartialResponse = question.RaiseNcOnPartialResponse;
                mPartialResponseNcSourceID = question.PartialResponseNcSourceID;
                mPartialResponseNcSourceDescription = question.PartialResponseNcSourceDescription;
                mPartialResponseNcSeverityID = question.PartialResponseNcSeverityID;
                mPartialResponseNcSeverityDescription = question.PartialResponseNcSeverityDescription;
                mIsCategory = question.IsCategory;
                mNoResponseNCRaiseAsOccInc = question.NoResponseNCRaiseAsOccInc;
                mNoResponseNCAuditCategoryID = question.NoResponseNCAuditCategoryID;
                mNoResponseNCRiskAssessmentID = question.NoResponseNCRiskAssessmentID;
                mPartialResponseNCRaiseAsOccInc = question.PartialResponseNCRaiseAsOccInc;
                mPartialResponseNCAuditCategoryID = question.PartialResponseNCAuditCategoryID;
                mPartialResponseNCRiskAssessmentID = question.PartialResponseNCRiskAssessmentID;
                mNoResponseSecondaryResponseRequired = question.NoResponseSecondaryResponseRequired;
                mPartialResponseSecondaryResponseRequired = question.PartialResponseSecondaryResponseRequired;
            }
        }

        /// <summary>
        /// Creates a new child question copying the values of a bank question.
        /// </summary>
        /// <param name="question">The bank question to copy from.</param>
        protected Question(BankQuestion question)
            : this()
        {
            // Same field-by-field copy as the question constructor, taking the values from a bank
            // question instead; a null bank question also leaves defaults. As above, the setters
            // are bypassed, so no dirty notification and no area-of-standards entry, and
            // SortOrder, Level, Number and the creator stay unset.
            if (question != null)
            {
                mQuestionText = question.QuestionText;
                mScore = question.Score;
                mAreaOfStandardID = question.AreaOfStandardID;
                mAreaOfStandardName = question.AreaOfStandardName;
                mGuidance = question.Guidance;
                mUsePredefinedResponse = question.UsePredefinedResponse;
                mYesResponseText = question.YesResponseText;
                mAllowEditYesResponseText = question.AllowEditYesResponseText;
                mNoResponseText = question.NoResponseText;
                mAllowEditNoResponseText = question.AllowEditNoResponseText;
                mRaiseNcOnNoResponse = question.RaiseNcOnNoResponse;
                mNoResponseNcSourceID = question.NoResponseNcSourceID;
                mNoResponseNcSourceDescription = question.NoResponseNcSourceDescription;
                mNoResponseNcSeverityID = question.NoResponseNcSeverityID;
                mNoResponseNcSeverityDescription = question.NoResponseNcSeverityDescription;
                mPartialResponseText = question.PartialResponseText;
                mAllowEditPartialResponseText = question.AllowEditPartialResponseText;
                mRaiseNcOnPartialResponse = question.RaiseNcOnPartialResponse;
                mPartialResponseNcSourceID = question.PartialResponseNcSourceID;
                mPartialResponseNcSourceDescription = question.PartialResponseNcSourceDescription;
                mPartialResponseNcSeverityID = question.PartialResponseNcSeverityID;
                mPartialResponseNcSeverityDescription = question.PartialResponseNcSeverityDescription;
                mIsCategory = question.IsCategory;
                mNoResponseNCRaiseAsOccInc = question.NoResponseNCRaiseAsOccInc;
                mNoResponseNCAuditCategoryID = question.NoResponseNCAuditCategoryID;
                mNoResponseNCRiskAssessmentID = question.NoResponseNCRiskAssessmentID;
                mPartialResponseNCRaiseAsOccInc = question.PartialResponseNCRaiseAsOccInc;
                mPartialResponseNCAuditCategoryID = question.PartialResponseNCAuditCategoryID;
                mPartialResponseNCRiskAssessmentID = question.PartialResponseNCRiskAssessmentID;
                mNoResponseSecondaryResponseRequired = question.NoResponseSecondaryResponseRequired;
                mPartialResponseSecondaryResponseRequired = question.PartialResponseSecondaryResponseRequired;
            }
        }
        #endregion

        #region Parent Methods

        /// <summary>
        /// Gets the Persistent Object Parent ID.
        /// </summary>
        /// <value>The Persistent Object Parent ID.</value>
        public int ObjectParentID { get { return ParentID; } }
        #endregion
        #region Business Properties and Methods

        // declare members
        protected string mQuestionText = "";
        /// <summary>
        /// Integer fields start at -1 as the "not set" marker. CheckSimpleRules tests the NC source
        /// IDs against -1, AssignServerDefaults tests the creator against -1, and
        /// GetParametersCollection passes -1 beside each of these fields, so a new sentinel value
        /// would have to change in all three places.
        /// </summary>
        protected int mSortOrder = -1;
        protected int mCreatedByPersonID = -1;
        protected int mLevel = -1;
        protected int mScore = 0;
        /// <summary>
        /// Number is not read in Fetch or sent in GetParametersCollection; it is set from outside
        /// the class through the Number setter or copied in CopyValuesTo, and it is what
        /// FriendlyName returns.
        /// </summary>
        protected string mNumber = string.Empty;
        protected int mAreaOfStandardID = -1;
        protected string mAreaOfStandardName = string.Empty;
        protected string mGuidance = string.Empty;
        protected bool mUsePredefinedResponse = false;
        protected string mYesResponseText = string.Empty;
        protected bool mAllowEditYesResponseText = false;
        protected string mNoResponseText = string.Empty;
        protected bool mAllowEditNoResponseText = false;
        protected bool mRaiseNcOnNoResponse = false;
        protected int mNoResponseNcSourceID = -1;
        protected string mNoResponseNcSourceDescription = string.Empty;
        protected int mNoResponseNcSeverityID = -1;
        protected string mNoResponseNcSeverityDescription = string.Empty;
        protected string mPartialResponseText = string.Empty;
        protected bool mAllowEditPartialResponseText = false;
        protected bool mRaiseNcOnPartialResponse = false;
        protected int mPartialResponseNcSourceID = -1;
        protected string mPartialResponseNcSourceDescription = string.Empty;
        protected int mPartialResponseNcSeverityID = -1;
        protected string mPartialResponseNcSeverityDescription = string.Empty;
        /// <summary>
        /// A category is a heading row rather than an answerable question: AvailableScore hides its
        /// score and most response rules below are skipped when this is true.
        /// </summary>
        protected bool mIsCategory = false;
        protected bool mNoResponseNCRaiseAsOccInc = false;
        protected int mNoResponseNCAuditCategoryID = -1;
        protected int mNoResponseNCRiskAssessmentID = -1;
        protected bool mPartialResponseNCRaiseAsOccInc = false;
        protected int mPartialResponseNCAuditCategoryID = -1;
        protected int mPartialResponseNCRiskAssessmentID = -1;
        protected bool mNoResponseSecondaryResponseRequired = false;
        protected bool mPartialResponseSecondaryResponseRequired = false;

        /// <summary>
        /// Gets or sets the Question Text.
        /// </summary>
        /// <value>The Question Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string QuestionText
        {
            get
            {

                return mQuestionText;
            }
            set
            {
                // The equality check means assigning the current value again leaves the object
                // unchanged and raises no notification. Every editable property below follows this
                // same compare, assign, MarkDirtyNotify order, so the field already holds the new
                // value when listeners are told.
                if (value != mQuestionText)
                {
                    mQuestionText = value;
                    MarkDirtyNotify("QuestionText", mQuestionText);
                }
            }
        }

        /// <summary>
        /// Gets the Created By Person ID.
        /// </summary>
        /// <value>The Created By Person ID.</value>
        public int CreatedByPersonID
        {
            // Read-only to callers: the value comes from Fetch or is filled in by
            // AssignServerDefaults on the server.
            get { return mCreatedByPersonID; }
        }

        /// <summary>
        /// Gets or sets the Sort Order.
        /// </summary>
        /// <value>The Sort Order.</value>
        [Visibility(VisibilityTargets.Grid, Internal = true, Category = "SortOrder")]
        public int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Level.
        /// </summary>
        /// <value>The Level.</value>
        [Visibility(VisibilityTargets.Grid)]
        public int Level
        {
            get
            {
                return mLevel;
            }
            set
            {
                if (value != mLevel)
                {
                    mLevel = value;
                    MarkDirtyNotify("Level", mLevel);
                }
            }
        }

        /// <summary>
        /// Gets the Question Number.
        /// </summary>
        /// <value>The Question Number.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string Number
        {
            get { return mNumber; }
            // Unlike the other setters this one does not call MarkDirtyNotify, so renumbering
            // questions does not make them dirty; the number is not saved by
            // GetParametersCollection either.
            set { mNumber = value; }
        }

        /// <summary>
        /// Gets the Available Score.
        /// </summary>
        /// <value>The Available Score.</value>
        public string AvailableScore
        {
            get
            {
                // Categories show an empty score; otherwise the score is rendered as text, for
                // example a score of 5 gives "5".
                return mIsCategory ? String.Empty : mScore.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the Score.
        /// </summary>
        /// <value>The Score.</value>
        [Visibility(VisibilityTargets.Grid)]
        public int Score
        {
            get
            {
                return mScore;
            }
            set
            {
                // Negative values are ignored silently, so setting -3 leaves the old score in
                // place without an error. Negative scores can still arrive through Fetch or a
                // copy, which is what the AvailableScoreMustBePositive rule catches.
                if (value != mScore && value > -1)
                {
                    mScore = value;
                    MarkDirtyNotify("Score", mScore);
                }
            }
        }

        /// <summary>
        /// Gets the Area Of Standard ID.
        /// </summary>
        /// <value>The Area Of Standard ID.</value>
        [Visibility(VisibilityTargets.Grid)]        
        public int AreaOfStandardID
        {
            get { return mAreaOfStandardID; }
            set
            {
                if (value != mAreaOfStandardID)
                {
                    // The collection is updated before the field changes because
                    // UpdateStandardsCollection needs the old ID to decide whether to add or
                    // remove an entry. The notification uses the name "AreaOfStandard", not the
                    // property name.
                    UpdateStandardsCollection(mAreaOfStandardID, value);
                    mAreaOfStandardID = value;
                    MarkDirtyNotify("AreaOfStandard", mAreaOfStandardID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Standard Name.
        /// </summary>
        /// <value>The AreaOfStandardName.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string AreaOfStandardName
        {
            get
            {
                // Falls back to the child collection only when no name is stored, the collection
                // has been loaded, and it holds exactly one entry; with zero or several entries
                // there is no single name to pick, so the stored (possibly empty) value is
                // returned.
                if (String.IsNullOrEmpty(mAreaOfStandardName) && AreaOfStandardsCollectionLoaded && AreaOfStandardsCollection.Count == 1)
                {
                    // Count was checked as 1 above, so FirstOrDefault takes that single entry; the
                    // null check guards an entry that is not a QuestionAreaOfStandard-compatible
                    // value.
                    var areaOfStandardObj = AreaOfStandardsCollection.Cast<QuestionAreaOfStandard>().FirstOrDefault();
                    if (areaOfStandardObj != null)
                    {
                        return areaOfStandardObj.StandardName;
                    }
                }
                return mAreaOfStandardName;
            }

            set
            {
                if (value != mAreaOfStandardName)
                {
                    mAreaOfStandardName = value;
                    MarkDirtyNotify("AreaOfStandardName", mAreaOfStandardName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Guidance.
        /// </summary>
        /// <value>The Guidance.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string Guidance
        {
            get
            {
                return mGuidance;
            }
            set
            {
                if (value != mGuidance)
                {
                    mGuidance = value;
                    MarkDirtyNotify("Guidance", mGuidance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Use Predefined Response.
        /// </summary>
        /// <value>The Use Predefined Response.</value>
        [Visibility(VisibilityTargets.Grid)]
        public bool UsePredefinedResponse
        {
            get
            {
                return mUsePredefinedResponse;
            }
            set
            {
                if (value != mUsePredefinedResponse)
                {
                    mUsePredefinedResponse = value;
                    // Runs whenever the flag changes, whether it is turned on or off. It only
                    // fills response texts that are currently empty, and it sets them through
                    // their properties, so each filled text raises its own notification before the
                    // UsePredefinedResponse notification below.
                    AssignDefaultQuestionResponses();
                    MarkDirtyNotify("UsePredefinedResponse", mUsePredefinedResponse);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Yes Response Text.
        /// </summary>
        /// <value>The Yes Response Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string YesResponseText
        {
            get
            {
                return mYesResponseText;
            }
            set
            {
                if (value != mYesResponseText)
                {
                    mYesResponseText = value;
                    MarkDirtyNotify("YesResponseText", mYesResponseText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Allow Edit Yes Response Text.
        /// </summary>
        /// <value>The Allow Edit Yes Response Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public bool AllowEditYesResponseText
        {
            get
            {
                return mAllowEditYesResponseText;
            }
            set
            {
                if (value != mAllowEditYesResponseText)
                {
                    mAllowEditYesResponseText = value;
                    MarkDirtyNotify("AllowEditYesResponseText", mAllowEditYesResponseText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the No Response Text.
        /// </summary>
        /// <value>The No Response Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string NoResponseText
        {
            get
            {
                return mNoResponseText;
            }
            set
            {
                if (value != mNoResponseText)
                {
                    mNoResponseText = value;
                    MarkDirtyNotify("NoResponseText", mNoResponseText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Allow Edit No Response Text.
        /// </summary>
        /// <value>The Allow Edit No Response Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public bool AllowEditNoResponseText
        {
            get
            {
                return mAllowEditNoResponseText;
            }
            set
            {
                if (value != mAllowEditNoResponseText)
                {
                    mAllowEditNoResponseText = value;
                    MarkDirtyNotify("AllowEditNoResponseText", mAllowEditNoResponseText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Raise NC On No Response.
        /// </summary>
        /// <value>The Raise NC On No Response.</value>
        [Visibility(VisibilityTargets.Grid)]
        public bool RaiseNcOnNoResponse
        {
            get
            {
                return mRaiseNcOnNoResponse;
            }
            set
            {
                if (value != mRaiseNcOnNoResponse)
                {
                    mRaiseNcOnNoResponse = value;
                    MarkDirtyNotify("RaiseNcOnNoResponse", mRaiseNcOnNoResponse);
                }
            }
        }

        /// <summary>
        /// Gets the NC Source.
        /// </summary>
        /// <value>The No Response NC Source ID.</value>
        public int NoResponseNcSourceID
        {
            // Only the ID is settable; the matching description property is read-only and is not
            // refreshed here, so after a change it still shows the text loaded by Fetch or copied
            // in until the object is reloaded.
            get { return mNoResponseNcSourceID; }
            set
            {
                if (value != mNoResponseNcSourceID)
                {
                    mNoResponseNcSourceID = value;
                    MarkDirtyNotify("NoResponseNcSourceID", mNoResponseNcSourceID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the No Response Source.
        /// </summary>
        /// <value>The No Response Source.</value>
        [SystemKeyField("NoResponseNcSourceID")]
        [Visibility(VisibilityTargets.Grid)]
        public string NoResponseNcSourceDescription
        {
            get
            {
                // Filled only by Fetch, the copy constructors and CopyValuesTo; it is display text
                // and is not sent to the database by GetParametersCollection.
                return mNoResponseNcSourceDescription;
            }
        }

        /// <summary>
        /// Gets the NC Severity.
        /// </summary>
        /// <value>The No Response NC Severity ID.</value>
        public int NoResponseNcSeverityID
        {
            get { return mNoResponseNcSeverityID; }
            set
            {
                if (value != mNoResponseNcSeverityID)
                {
                    mNoResponseNcSeverityID = value;
                    MarkDirtyNotify("NoResponseNcSeverityID", mNoResponseNcSeverityID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the No Response Severity.
        /// </summary>
        /// <value>The No Response Severity.</value>
        [SystemKeyField("NoResponseNcSeverityID")]
        [Visibility(VisibilityTargets.Grid)]
        public string NoResponseNcSeverityDescription
        {
            get
            {
                return mNoResponseNcSeverityDescription;
            }
        }

        /// <summary>
        /// Gets or sets the Partial Response Text.
        /// </summary>
        /// <value>The Partial Response Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public string PartialResponseText
        {
            get
            {
                return mPartialResponseText;
            }
            set
            {
                if (value != mPartialResponseText)
                {
                    mPartialResponseText = value;
                    MarkDirtyNotify("PartialResponseText", mPartialResponseText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Allow Edit Partial Response Text.
        /// </summary>
        /// <value>The Allow Edit Partial Response Text.</value>
        [Visibility(VisibilityTargets.Grid)]
        public bool AllowEditPartialResponseText
        {
            get
            {
                return mAllowEditPartialResponseText;
            }
            set
            {
                if (value != mAllowEditPartialResponseText)
                {
                    mAllowEditPartialResponseText = value;
                    MarkDirtyNotify("AllowEditPartialResponseText", mAllowEditPartialResponseText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Raise NC On Partial Response.
        /// </summary>
        /// <value>The Raise NC On Partial Response.</value>
        [Visibility(VisibilityTargets.Grid)]
        public bool RaiseNcOnPartialResponse
        {
            get
            {
                return mRaiseNcOnPartialResponse;
            }
            set
            {
                if (value != mRaiseNcOnPartialResponse)
                {
                    mRaiseNcOnPartialResponse = value;
                    MarkDirtyNotify("RaiseNcOnPartialResponse", mRaiseNcOnPartialResponse);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Partial Response NC Source.
        /// </summary>
        /// <value>The Partial Response NC Source.</value>
        public int PartialResponseNcSourceID
        {
            get { return mPartialResponseNcSourceID; }
            set
            {
                if (value != mPartialResponseNcSourceID)
                {
                    mPartialResponseNcSourceID = value;
                    MarkDirtyNotify("PartialResponseNcSourceID", mPartialResponseNcSourceID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Partial Response Source.
        /// </summary>
        /// <value>The Partial Response Source.</value>
        [SystemKeyField("PartialResponseNcSourceID")]
        [Visibility(VisibilityTargets.Grid)]
        public string PartialResponseNcSourceDescription
        {
            get
            {
                return mPartialResponseNcSourceDescription;
            }
        }

        /// <summary>
        /// Gets the Partial Response NC Severity.
        /// </summary>
        /// <value>The Partial Response NC Severity.</value>
        public int PartialResponseNcSeverityID
        {
            get { return mPartialResponseNcSeverityID; }
            set
            {
                if (value != mPartialResponseNcSeverityID)
                {
                    mPartialResponseNcSeverityID = value;
                    MarkDirtyNotify("PartialResponseNcSeverityID", mPartialResponseNcSeverityID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Partial Response Severity.
        /// </summary>
        /// <value>The Partial Response Severity.</value>
        [SystemKeyField("PartialResponseNcSeverityID")]
        [Visibility(VisibilityTargets.Grid)]
        public string PartialResponseNcSeverityDescription
        {
            get
            {
                return mPartialResponseNcSeverityDescription;
            }
        }

        /// <summary>
        /// Gets the Is Category.
        /// </summary>
        /// <value>The Is Category.</value>       
        public bool IsCategory
        {
            get { return mIsCategory; }
            set
            {
                if(value != mIsCategory)
                {
                    mIsCategory = value;
                    MarkDirtyNotify("IsCategory", mIsCategory);
                }
            }
        }

        /// <summary>
        /// The four NC fields below (raise as occurrence flag, audit category and risk assessment
        /// IDs) exist separately for the no and partial answers, follow the usual
        /// compare-and-notify setter, and are saved with false or -1 as their unset values.
        /// </summary>
        public bool NoResponseNCRaiseAsOccInc
        {
            get { return mNoResponseNCRaiseAsOccInc; }
            set
            {
                if (value != mNoResponseNCRaiseAsOccInc)
                {
                    mNoResponseNCRaiseAsOccInc = value;
                    MarkDirtyNotify("NoResponseNCRaiseAsOccInc", mNoResponseNCRaiseAsOccInc);
                }
            }
        }
        public int NoResponseNCAuditCategoryID
        {
            get { return mNoResponseNCAuditCategoryID; }
            set
            {
                if (value != mNoResponseNCAuditCategoryID)
                {
                    mNoResponseNCAuditCategoryID = value;
                    MarkDirtyNotify("NoResponseNCAuditCategoryID", mNoResponseNCAuditCategoryID);
                }
            }
        }
        public int NoResponseNCRiskAssessmentID
        {
            get { return mNoResponseNCRiskAssessmentID; }
            set
            {
                if (value != mNoResponseNCRiskAssessmentID)
                {
                    mNoResponseNCRiskAssessmentID = value;
                    MarkDirtyNotify("NoResponseNCRiskAssessmentID", mNoResponseNCRiskAssessmentID);
                }
            }
        }

        public bool PartialResponseNCRaiseAsOccInc
        {
            get { return mPartialResponseNCRaiseAsOccInc; }
            set
            {
                if (value != mPartialResponseNCRaiseAsOccInc)
                {
                    mPartialResponseNCRaiseAsOccInc = value;
                    MarkDirtyNotify("PartialResponseNCRaiseAsOccInc", PartialResponseNCRaiseAsOccInc);
                }
            }
        }
        public int PartialResponseNCAuditCategoryID
        {
            get { return mPartialResponseNCAuditCategoryID; }
            set
            {
                if (value != mPartialResponseNCAuditCategoryID)
                {
                    mPartialResponseNCAuditCategoryID = value;
                    MarkDirtyNotify("PartialResponseNCAuditCategoryID", mPartialResponseNCAuditCategoryID);
                }
            }
        }
        public int PartialResponseNCRiskAssessmentID
        {
            get { return mPartialResponseNCRiskAssessmentID; }
            set
            {
                if (value != mPartialResponseNCRiskAssessmentID)
                {
                    mPartialResponseNCRiskAssessmentID = value;
                    MarkDirtyNotify("PartialResponseNCRiskAssessmentID", mPartialResponseNCRiskAssessmentID);
                }
            }
        }

        public bool NoResponseSecondaryResponseRequired
        {
            get { return mNoResponseSecondaryResponseRequired; }
            set
            {
                if (value != mNoResponseSecondaryResponseRequired)
                {
                    mNoResponseSecondaryResponseRequired = value;
                    MarkDirtyNotify("NoResponseSecondaryResponseRequired", mNoResponseSecondaryResponseRequired);
                }
            }
        }

        public bool PartialResponseSecondaryResponseRequired
        {
            get { return mPartialResponseSecondaryResponseRequired; }
            set
            {
                if (value != mPartialResponseSecondaryResponseRequired)
                {
                    mPartialResponseSecondaryResponseRequired = value;
                    MarkDirtyNotify("PartialResponseSecondaryResponseRequired", mPartialResponseSecondaryResponseRequired);
                }
            }
        }

        /// <summary>
        /// This is used to delete a question which this question is a parent of
        /// AND has all its children deleted as well.
        /// </summary>
        public void DeleteWithChildren()
        {
            // Works only when the parent is a QuestionsCollection; otherwise the call does nothing
            // and raises no error. The collection, not this object, decides which following
            // questions count as children and deletes them too.
            QuestionsCollection QuestionCol = Parent as QuestionsCollection;
            if (QuestionCol != null)
            {
                QuestionCol.DeleteWithChildren(this);
            }
        }

        /// <summary>
        /// This is used to delete a question which this question is a parent of
        /// AND promotes it children so that the children DO NOT get deleted.
        /// </summary>
        public void DeletePromoteChildren()
        {
            // Same guarded hand-off as DeleteWithChildren, but the collection keeps the children
            // and moves them up instead of deleting them.
            QuestionsCollection QuestionCol = Parent as QuestionsCollection;
            if (QuestionCol != null)
            {
                QuestionCol.DeletePromoteChildren(this);
            }
        }

        /// <summary>
        /// This defers to the question's parent collection,
        /// which is a QuestionsCollection - who will action this 
        /// remove request
        /// </summary>
        public void RemoveFromCollection()
        {
            // Guarded like the delete methods: with no QuestionsCollection parent the question
            // simply stays where it is.
            QuestionsCollection QuestionCol = Parent as QuestionsCollection;
            if (QuestionCol != null)
            {
                QuestionCol.Remove(this);
            }
        }
        #endregion

        #region Child Properties and Methods

        /// <summary>
        /// Gets the Question Area Of Standards Collection.
        /// </summary>
        /// <value>The Question Area Of Standards Collection.</value>
        [Visibility(VisibilityTargets.Grid)]
        public QuestionAreaOfStandardsCollection AreaOfStandardsCollection
        {
            get
            {
                // May be null if no collection has been assigned; AreaOfStandardName only reads it
                // after checking AreaOfStandardsCollectionLoaded, and UpdateStandardsCollection
                // uses it directly.
                return mAreaOfStandardsCollection;
            }
        }

        [AutoObserve]
        [AutoDispose]
        protected QuestionAreaOfStandardsCollection mAreaOfStandardsCollection;

        /// <summary>
        /// Starts false and is not set anywhere in this class; while it stays false,
        /// AreaOfStandardName never falls back to the child collection.
        /// </summary>
        protected bool mAreaOfStandardsLoaded = false;
        /// <summary>
        /// Indicates if the Question Area Of Standards Child Collection has been loaded or not.
        /// </summary>
        public bool AreaOfStandardsCollectionLoaded
        {
            get
            {
                return mAreaOfStandardsLoaded;
            }
        }
        #endregion

        #region Hierarchy Methods
        /// <summary>
        /// Unlike the delete methods, the tree moves cast Parent directly, so calling them on a
        /// question with no parent or a parent of another type throws instead of being ignored.
        /// Callers should check the matching Can method first.
        /// </summary>
        public void Promote()
        {
            ((QuestionsCollection)Parent).Promote(this);
        }

        public bool CanPromote()
        {
            // Decided locally from the level alone: a question at level 1 cannot be promoted, one
            // at level 2 or deeper can. The other Can methods ask the parent collection instead.
            return Level > 1;
        }

        public void Demote()
        {
            ((QuestionsCollection)Parent).Demote(this);
        }

        /// <summary>
        /// Whether demotion is allowed depends on the neighbouring questions, so the parent
        /// collection decides.
        /// </summary>
        public bool CanDemote()
        {
            return ((QuestionsCollection)Parent).CanDemote(this);
        }

        public void MoveUp()
        {
            ((QuestionsCollection)Parent).MoveUp(this);
        }

        /// <summary>
        /// The parent collection decides from this question's position among its siblings.
        /// </summary>
        public bool CanMoveUp()
        {
            return ((QuestionsCollection)Parent).CanMoveUp(this);
        }

        public void MoveDown()
        {
            ((QuestionsCollection)Parent).MoveDown(this);
        }

        /// <summary>
        /// The parent collection decides from this question's position among its siblings.
        /// </summary>
        public bool CanMoveDown()
        {
            return ((QuestionsCollection)Parent).CanMoveDown(this);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Loads a <see cref="Question"/> object from the given <see cref="SafeDataReader"/>.
        /// </summary>
        /// <param name="reader">A <see cref="SafeDataReader"/> positioned on the row to load (no reader.Read() should appear in the Fetch/FetchChild methods).</param>
        protected virtual void Fetch(SafeDataReader reader)
        {
            //Use SetID() and SetParentID() to set the object's ID fields
            SetID(reader.GetInt32("ID"));
            // The reader must already be on the row; Fetch reads only this row's columns and does
            // not advance the reader.
            SetParentID(reader.GetInt32("ObjectParentID"));                       

            // load values
            mQuestionText = reader.GetString("QuestionText");
            // Fields are assigned directly rather than through the properties so loading raises no
            // change notifications and does not touch the area-of-standards collection.
            mSortOrder = reader.GetInt32("SortOrder");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mLevel = reader.GetInt32("Level");
            mScore = reader.GetInt32("Score");
			mAreaOfStandardID = reader.GetInt32("AreaOfStandardID");
			mAreaOfStandardName = reader.GetString("AreaOfStandardName");
            mGuidance = reader.GetString("Guidance");
            mUsePredefinedResponse = reader.GetBoolean("UsePredefinedResponse");
            mYesResponseText = reader.GetString("YesResponseText");
            mAllowEditYesResponseText = reader.GetBoolean("AllowEditYesResponseText");
            mNoResponseText = reader.GetString("NoResponseText");
            mAllowEditNoResponseText = reader.GetBoolean("AllowEditNoResponseText");
            mRaiseNcOnNoResponse = reader.GetBoolean("RaiseNCOnNoResponse");
            mNoResponseNcSourceID = reader.GetInt32("NoResponseNCSourceID");
            mNoResponseNcSourceDescription = reader.GetString("NoResponseNcSourceDescription");
            mNoResponseNcSeverityID = reader.GetInt32("NoResponseNCSeverityID");
            mNoResponseNcSeverityDescription = reader.GetString("NoResponseNcSeverityDescription");
            mPartialResponseText = reader.GetString("PartialResponseText");
            mAllowEditPartialResponseText = reader.GetBoolean("AllowEditPartialResponseText");
            mRaiseNcOnPartialResponse = reader.GetBoolean("RaiseNCOnPartialResponse");
            mPartialResponseNcSourceID = reader.GetInt32("PartialResponseNCSourceID");
            mPartialResponseNcSourceDescription = reader.GetString("PartialResponseNcSourceDescription");
            mPartialResponseNcSeverityID = reader.GetInt32("PartialResponseNCSeverityID");
            mPartialResponseNcSeverityDescription = reader.GetString("PartialResponseNcSeverityDescription");
            mIsCategory = reader.GetBoolean("IsCategory");
            mNoResponseNCRaiseAsOccInc = reader.GetBoolean("NoResponseNCRaiseAsOccInc");
            mNoResponseNCAuditCategoryID = reader.GetInt32("NoResponseNCAuditCategoryID");
            mNoResponseNCRiskAssessmentID = reader.GetInt32("NoResponseNCRiskAssessmentID");
            mPartialResponseNCRaiseAsOccInc = reader.GetBoolean("PartialResponseNCRaiseAsOccInc");
            mPartialResponseNCAuditCategoryID = reader.GetInt32("PartialResponseNCAuditCategoryID");
            mPartialResponseNCRiskAssessmentID = reader.GetInt32("PartialResponseNCRiskAssessmentID");
            mNoResponseSecondaryResponseRequired = reader.GetBoolean("NoResponseSecondaryResponseRequired");
            mPartialResponseSecondaryResponseRequired = reader.GetBoolean("PartialResponseSecondaryResponseRequired");
            // Copies 8 bytes of the Version column into VersionString, which must already be an
            // array of at least 8 bytes.
            reader.GetBytes("Version", 0, VersionString, 0, 8);                                 

            // mark as old
            MarkOld();
        }

		/// <summary>
		/// Copies the values of the given question into this object
		/// </summary>
		/// <param name="dbObj">The question to copy from.</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies from the given object into this one; if it is null or not a Question nothing
            // is copied. Unlike the copy constructors this also takes Number, SortOrder and Level,
            // but still not CreatedByPersonID or the area-of-standards collection.
            Question question = dbObj as Question;
			if (question != null)
            {
                mNumber = question.Number;
                mQuestionText = question.QuestionText;
                mSortOrder = question.SortOrder;
                mLevel = question.Level;
                mScore = question.Score;
                mAreaOfStandardID = question.AreaOfStandardID;
				// Reads the property, so if the source has no stored name but one loaded area of
				// standard, that entry's name is copied into this object's field.
				mAreaOfStandardName = question.AreaOfStandardName;
                mGuidance = question.Guidance;
                mUsePredefinedResponse = question.mUsePredefinedResponse;
                mYesResponseText = question.mYesResponseText;
                mAllowEditYesResponseText = question.mAllowEditYesResponseText;
                mNoResponseText = question.mNoResponseText;
                mAllowEditNoResponseText = question.mAllowEditNoResponseText;
                mRaiseNcOnNoResponse = question.mRaiseNcOnNoResponse;
                mNoResponseNcSourceID = question.mNoResponseNcSourceID;
                mNoResponseNcSourceDescription = question.mNoResponseNcSourceDescription;
                mNoResponseNcSeverityID = question.mNoResponseNcSeverityID;
                mNoResponseNcSeverityDescription = question.mNoResponseNcSeverityDescription;
                mPartialResponseText = question.mPartialResponseText;
                mAllowEditPartialResponseText = question.mAllowEditPartialResponseText;
                mRaiseNcOnPartialResponse = question.mRaiseNcOnPartialResponse;
                mPartialResponseNcSourceID = question.mPartialResponseNcSourceID;
                mPartialResponseNcSourceDescription = question.mPartialResponseNcSourceDescription;
                mPartialResponseNcSeverityID = question.mPartialResponseNcSeverityID;
                mPartialResponseNcSeverityDescription = question.mPartialResponseNcSeverityDescription;
                mIsCategory = question.mIsCategory;
                mNoResponseNCRaiseAsOccInc = question.NoResponseNCRaiseAsOccInc;
                mNoResponseNCAuditCategoryID = question.NoResponseNCAuditCategoryID;
                mNoResponseNCRiskAssessmentID = question.NoResponseNCRiskAssessmentID;
                mPartialResponseNCRaiseAsOccInc = question.PartialResponseNCRaiseAsOccInc;
                mPartialResponseNCAuditCategoryID = question.PartialResponseNCAuditCategoryID;
                mPartialResponseNCRiskAssessmentID = question.PartialResponseNCRiskAssessmentID;
                mNoResponseSecondaryResponseRequired = question.NoResponseSecondaryResponseRequired;
                mPartialResponseSecondaryResponseRequired = question.PartialResponseSecondaryResponseRequired;
            }
        }

        /// <summary>
        /// Check the business rules for the business object
        /// </summary>
        protected override void CheckSimpleRules()
        {
            // BrokenRules.Assert records the rule when its last argument is true and clears it
            // when false. Each rule key is prefixed with the question's ID so different questions'
            // rules stay separate. Text is trimmed first, so text of only spaces counts as empty.
            BrokenRules.Assert(String.Format("{0}NoQuestionSpecified", ID), "You must specify some text for this item", "QuestionText", mQuestionText.Trim().Length == 0);
            // Length is measured after trimming, so 2001 characters ending in a space pass, while
            // 2001 non-space characters fail.
            BrokenRules.Assert(String.Format("{0}QuestionLengthExceeded", ID), 
                String.Format("The length of the QuestionText has exceeded the maximum length of {0}", QuestionTextLength), "QuestionText", mQuestionText.Trim().Length > QuestionTextLength);
            // Yes and no texts are required only for non-category questions that use predefined
            // responses.
            BrokenRules.Assert(String.Format("{0}YesResponseTextNotSpecified", ID), Strings.GetResourceString("SYesResponseTextNotSpecified"), "YesResponseText",
                !mIsCategory && mUsePredefinedResponse && string.IsNullOrEmpty(mYesResponseText));
            BrokenRules.Assert(String.Format("{0}NoResponseTextNotSpecified", ID), Strings.GetResourceString("SNoResponseTextNotSpecified"), "NoResponseText",
                !mIsCategory && mUsePredefinedResponse && string.IsNullOrEmpty(mNoResponseText));
            // This rule checks the partial text whenever predefined responses are on, without a
            // category test, so a category with predefined responses and no partial text is also
            // flagged.
            BrokenRules.Assert(String.Format("{0}PartialResponseTextNotSpecified", ID), Strings.GetResourceString("SPartialResponseTextNotSpecified"), "PartialResponseText",
                mUsePredefinedResponse && string.IsNullOrEmpty(mPartialResponseText));
            // An NC source is required only when the question is answerable, uses predefined
            // responses, and raises an NC on a no answer, and the source is still the -1 sentinel.
            // Severity is not checked.
            BrokenRules.Assert(String.Format("{0}NoResponseSourceNotSpecified", ID), Strings.GetResourceString("SQuestionNCSourceNotSpecifiedForNoResponse"), "NoResponseNcSourceID",
                !mIsCategory && mUsePredefinedResponse && mRaiseNcOnNoResponse && mNoResponseNcSourceID == -1);
            BrokenRules.Assert(String.Format("{0}PartialResponseSourceNotSpecified", ID), Strings.GetResourceString("SQuestionNCSourceNotSpecifiedForPartialResponse"), "PartialResponseNcSourceID",
                !mIsCategory && mUsePredefinedResponse && mRaiseNcOnPartialResponse && mPartialResponseNcSourceID == -1);
            // Response texts are not trimmed before the length test. The yes text is limited to
            // 200 characters, the no and partial texts to 2000.
            BrokenRules.Assert(String.Format("{0}YesResponseTextLengthExceeded", ID), String.Format(Strings.GetResourceString("SYesResponseTextLengthExceeded"), YesResponseTextLength), 
                "YesResponseText", !String.IsNullOrEmpty(mYesResponseText) && mYesResponseText.Length > YesResponseTextLength);
            BrokenRules.Assert(String.Format("{0}NoResponseTextLengthExceeded", ID), String.Format(Strings.GetResourceString("SNoResponseTextLengthExceeded"), QuestionTextLength), 
                "NoResponseText", !String.IsNullOrEmpty(mNoResponseText) && mNoResponseText.Length > NoResponseTextLength);
            BrokenRules.Assert(String.Format("{0}PartialResponseTextLengthExceeded", ID), String.Format(Strings.GetResourceString("SPartialResponseTextLengthExceeded"), QuestionTextLength), 
                "PartialResponseText", !String.IsNullOrEmpty(mPartialResponseText) && mPartialResponseText.Length > PartialResponseTextLength);
            // The score rule key puts the ID at the end rather than the start; keys are matched as
            // whole strings, so renaming either form means updating anything that looks up this
            // rule.
            BrokenRules.Assert(String.Format("AvailableScoreMustBePositive{0}", ID), Strings.GetResourceString("SAvailableScoreMustBePositive"), "Score",
                mScore < 0);
            // Base rules run after this object's rules.
            base.CheckSimpleRules();
        }

        /// <summary>
        /// The BusinessBase.AssignServerDefaults() method is invoked from BusinessBase.SaveInternal() on the server, 
        /// after UpdateValidation() and CheckInternalRules() have been called and have succeeded and before any database modifications are 
        /// performed by calling ADO.NET methods such as DataAdapter.Update(dataTable); 
        /// 
        /// overridden to set the creating person from the current user on the server.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            // assign the current user as the creator if not yet set
            if (mCreatedByPersonID == -1)
            {
                // Only a current principal whose identity is a BacchusIdentity supplies a user;
                // with any other identity the creator stays -1 and is saved as such.
                BacchusIdentity user = Thread.CurrentPrincipal.Identity as BacchusIdentity;
                if (user != null)
                {
                    // Set once: an already fetched or copied creator is kept, and
                    // GetParametersCollection sends it only on insert, so later updates never
                    // change it.
                    mCreatedByPersonID = user.UserID;
                }
            }
            
            // now call the base class' method to continue.
            base.AssignServerDefaults();
        }
		
        /// <summary>
        /// Loads the default values.
        /// </summary>
        protected override void AssignClientDefaults()
        {
            // Fills missing response texts for new questions that start with predefined responses
            // on; when off, the texts are left empty.
            if (UsePredefinedResponse)
            {
                AssignDefaultQuestionResponses();
            }
            base.AssignClientDefaults();
        }

        private void AssignDefaultQuestionResponses()
        {
            // Each text is filled only when null or empty, so existing wording is never
            // overwritten; the property setters mark the object dirty for each one filled.
            if (string.IsNullOrEmpty(mYesResponseText))
            {
                YesResponseText = Strings.GetResourceString("SDefaultYesResponseText"); 
            }
            if (string.IsNullOrEmpty(mNoResponseText))
            {
                NoResponseText = Strings.GetResourceString("SDefaultNoResponseText");
            }
            if (string.IsNullOrEmpty(mPartialResponseText))
            {
                PartialResponseText = Strings.GetResourceString("SDefaultPartialResponseText"); 
            }
        }

        /// <summary>
        /// Gets the parameters collection.
        /// </summary>
        /// <param name="updateType">Type of the update.</param>
        /// <returns></returns>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes need only what the base class supplies, so none of the question's own fields
            // are sent.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList parms = new ArrayList();
            // @ID is added only for modify; an insert has no database ID yet. Parameter order is
            // insert: parent, text, sort, level, creator, then the rest; modify: ID first and no
            // creator.
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parms.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            parms.Add(ConnectionFactory.GetParameter("@ObjectParentID", ObjectParentID, -1, "Sql"));
            // Question text is trimmed on the way to the database, matching how the validation
            // rules measure it; the other texts are sent as they are.
            parms.Add(ConnectionFactory.GetParameter("@QuestionText", mQuestionText.Trim(), string.Empty, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@Level", mLevel, -1, "Sql"));
            // The creator is sent only on insert, so modify never overwrites who created the
            // question.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parms.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }
            parms.Add(ConnectionFactory.GetParameter("@Score", mScore, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", mAreaOfStandardID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@Guidance", mGuidance, string.Empty, "Sql"));
            // Each call passes the field together with its unset value: -1 for IDs, an empty
            // string for texts, null for the older flags and false for the newer NC and
            // secondary-response flags. Display-only values such as AreaOfStandardName, the NC
            // descriptions and Number are not sent.
            parms.Add(ConnectionFactory.GetParameter("@UsePredefinedResponse", mUsePredefinedResponse, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@YesResponseText", mYesResponseText, string.Empty, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@AllowEditYesResponseText", mAllowEditYesResponseText, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseText", mNoResponseText, string.Empty, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@AllowEditNoResponseText", mAllowEditNoResponseText, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@RaiseNCOnNoResponse", mRaiseNcOnNoResponse, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseNCSourceID", mNoResponseNcSourceID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseNCSeverityID", mNoResponseNcSeverityID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseText", mPartialResponseText, string.Empty, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@AllowEditPartialResponseText", mAllowEditPartialResponseText, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@RaiseNCOnPartialResponse", mRaiseNcOnPartialResponse, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCSourceID", mPartialResponseNcSourceID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCSeverityID", mPartialResponseNcSeverityID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@IsCategory", mIsCategory, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseNCRaiseAsOccInc", mNoResponseNCRaiseAsOccInc, false, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseNCAuditCategoryID", mNoResponseNCAuditCategoryID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseNCRiskAssessmentID", mNoResponseNCRiskAssessmentID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCRaiseAsOccInc", mPartialResponseNCRaiseAsOccInc, false, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCAuditCategoryID", mPartialResponseNCAuditCategoryID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCRiskAssessmentID", mPartialResponseNCRiskAssessmentID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@NoResponseSecondaryResponseRequired", mNoResponseSecondaryResponseRequired, false, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PartialResponseSecondaryResponseRequired", mPartialResponseSecondaryResponseRequired, false, "Sql"));
            
            // ToArray with a type builds a typed array; it throws if any element is not an
            // IDataParameter.
            return (IDataParameter[])parms.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// The friendly name associated with this object
        /// </summary>
        public override string FriendlyName
        {
            // Uses the question number, for example "2.3", not the text; Number is not saved by
            // this class, so it is empty until something sets it.
            get { return Number; }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Maximum lengths used by CheckSimpleRules: 2000 for question, no and partial texts, 200
        /// for the yes text.
        /// </summary>
        protected const int QuestionTextLength = 2000;
        protected const int YesResponseTextLength = 200;
        protected const int NoResponseTextLength = 2000;
        protected const int PartialResponseTextLength = 2000;

        /// <summary>
        /// Used to make sure the number of areas of standards items matches
        /// the AreaOfStandardID property - to handle some backwards compatibility with
        /// front end control implementation where we've had to change back to an int, or
        /// flick the many isn't assigned collection value.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void UpdateStandardsCollection(int oldValue, int newValue)
        {
            // Only crossings between "unset" and "set" change the collection. Example: -1 to 5
            // adds an entry for 5, and 5 to -1 calls Remove with 5. Moving from 5 to 7 changes
            // nothing, and 0 counts as neither set nor unset, so 0 to 5 also changes nothing.
            if (oldValue < 0 && newValue > 0)
            {
                mAreaOfStandardsCollection.AddNewQuestionAreaOfStandard(newValue);
            }
            else
                if (oldValue > 0 && newValue < 0)
                {
                    // Called with the old ID, before the AreaOfStandardID setter stores the new
                    // value.
                    mAreaOfStandardsCollection.Remove(oldValue);
                }
        }
        #endregion
    }
}
