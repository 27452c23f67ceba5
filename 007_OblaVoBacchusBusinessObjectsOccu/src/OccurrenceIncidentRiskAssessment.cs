/*
 * Models one risk assessment that belongs as a child to an incident's risk assessment collection.
 * It is built blank, from a finding or from a data reader row. When built from a finding, the
 * finding's ID goes into FindingID or NCID depending on the finding type, and the title is taken
 * from the finding. A display description of the form "stage - last number segment" is derived
 * both when building from a finding and when fetching. On top of the base class's rules it adds
 * required-field rules, fills in the creator and creation date before saving, and treats unsaved
 * changes in the loaded perspectives collection as making the whole assessment dirty.
 */
using System;
using System.Text;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  [ChildOf("OccurrenceIncident")]
  [AuditLogFriendlyName("Title")]
  public class OccurrenceIncidentRiskAssessment : OccurrenceIncidentRiskAssessmentBase<OccurrenceIncidentRiskAssessment>, IRiskAssessment
  {
    #region Business Methods

    /// <summary>
    /// Not part of the base class's fetch or save parameters; it is only derived through
    /// GetFindingDescription and stays empty when there is no finding number.
    /// </summary>
    string mFindingDescription = string.Empty;

    private OccurrenceIncidentRiskAssessment()
    { 
      SetID(NewID);

      MarkAsChild();

      // These axis defaults only last for new objects, because FetchViaColumnNames overwrites both
      // titles from the row.
      mMatrixXAxisTitle = "Severity";
      mMatrixYAxisTitle = "Likelihood";
    }

    /// <remarks>
    /// Need to check for changes in lazy loaded children to work out if we are dirty.
    /// </remarks>
    public override bool IsDirty
    {
      get
      {
        // The base flag does not see edits made inside the perspectives collection. The null check
        // is needed because the collection is null after a fetch until
        // LoadAssessmentPerspectivesCollection runs.
        return base.IsDirty || (mAssessmentPerspectivesCollection != null && mAssessmentPerspectivesCollection.IsDirty);
      }
    }

    /// <remarks>
    /// Constructor for when this assessment is raised from within the finding.
    /// </remarks>
    private OccurrenceIncidentRiskAssessment(OccurrenceIncidentFinding finding)
      : this()
    {
      if (finding != null)
      {
        // Only one of the two IDs is set, so RaisedFromFinding is true for both observation and
        // non-observation findings.
        if (finding.FindingType == FindingType.Observation)
          mFindingID = finding.ID;
        else
          mNCID = finding.ID;

        // Example: finding number "4-2-9" with stage description "Review" gives "Review - 9".
        mFindingDescription = this.GetFindingDescription(finding.FindingNumber, finding.GetParentStage().StageTypeDescription);

        mTitle = finding.DisplayValue;
      }
    }

    /// <remarks>
    /// Subject friendly name for the matrix X axis title.
    /// </remarks>
    public string XAxisTitle
    {
      get { return MatrixXAxisTitle; }
      set { MatrixXAxisTitle = value; }
    }

    /// <remarks>
    /// Subject friendly name for the matrix Y axis title.
    /// </remarks>
    public string YAxisTitle
    {
      get { return MatrixYAxisTitle; }
      set { MatrixYAxisTitle = value; }
    }

    public void ClearMatrixValues()
    {
      // Each reset goes through the property setter, so PropertyHasChanged is raised only for the
      // values that were not already empty.
      MatrixUsed = "";
      MatrixXValue = "";
      MatrixYValue = "";
      RiskValue = "";
    }

    public OccurrenceIncident GetParentIncident()
    {
      // Returns null while the assessment has no parent, or when its parent is some other type.
      if (Parent != null && Parent is OccurrenceIncidentRiskAssessmentsCollection)
      {
        return ((OccurrenceIncidentRiskAssessmentsCollection)Parent).GetParentIncident();
      }

      return null;
    }

    #endregion

    #region System Method

    /// <summary>
    /// Makes the matrix values, risk value and performed date required.
    /// </summary>
    protected override void AddClientSideRules()
    {
      // The base call comes first so the length and Title rules stay in force alongside these
      // required-field rules.
      base.AddClientSideRules();
      ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "MatrixUsed");
      ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "MatrixXValue");
      ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "MatrixYValue");
      ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "RiskValue");
      ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "PerformedDate");
    }

    protected override void AssignServerDefaults()
    {
      // -1 and an empty date mean "not yet set", so values loaded from the database are kept and
      // only new objects get the current user and today's date.
      if (mCreatedByPersonID == -1)
        mCreatedByPersonID = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserID();

      if (mDateCreated.IsEmpty)
        mDateCreated.Text = DateTime.Today.ToShortDateString();

      base.AssignServerDefaults();
    }

    protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
    {
      string FindingNum = reader.GetString("FindingNumber");

      // Rows raised against a non-conformance carry the number in NCNumber instead of
      // FindingNumber.
      if (string.IsNullOrEmpty(FindingNum))
        FindingNum = reader.GetString("NCNumber");

      string StageDescription = reader.GetString("StageDescription");

      mFindingDescription = this.GetFindingDescription(FindingNum, StageDescription);

      // base.Fetch reads every other column and nulls the perspectives collection; it leaves
      // mFindingDescription as set just above.
      base.Fetch(reader, textBased);
    }

    protected override void ApplySecurity()
    {
      SecurityClient client = SecurityClient.GetInstance();
      // Requires the current thread principal's identity to be a BacchusIdentity, because the cast
      // throws otherwise.
      BacchusIdentity BI = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
      ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(BI.SessionID, this, SecurableObjectType.OccurrenceIncidentRiskAssessment, BI.UserID, this.ID);
      // mCanView is set to true whatever permissions come back.
      mCanView = true;
    }

    protected override OccurrenceIncidentRiskAssessment GetServerObject(IBacchusGenericBusinessBase parentServerObject)
    {
      if (parentServerObject != null)
        return (parentServerObject as OccurrenceIncident).RiskAssessments.ItemByID(this.ID);
      else
        return null;
    }

    #endregion

    #region Friendly Overrides

    /// <summary>
    /// Risk level on the risk assessment
    /// </summary>
    [ActionSubType(8192)]
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public override string RiskValue
    {
      get
      {
        return mRiskValue;
      }
      set
      {
        // Same change check as the base setter: setting an equal value neither assigns nor marks
        // the object changed.
        if (value != mRiskValue)
        {
          mRiskValue = value;
          PropertyHasChanged("RiskValue");
        }
      }
    }

    /// <summary>
    /// So you can easily get the database date slammed in there.
    /// </summary>
    [ActionSubType(4096)]
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public override DateTime PerformedDateTime
    {
      get
      {
        // The base SmartDate treats empty as minimum, so an assessment that has not been performed
        // returns DateTime.MinValue here.
        return mPerformedDate.Date;
      }
    }

    /// <summary>
    /// A plain auto-property; the shown fetch, save and refresh code never reads or writes it.
    /// </summary>
    public string RiskPerspectives { get; set; }

    #endregion

    #region Finding Properties

    public bool HasPerformedDate
    {
      get
      {
        return true;
      }
    }

    public bool Performed
    {
      get
      {
        // True as soon as any performed date has been entered, whatever its value.
        return !mPerformedDate.IsEmpty;
      }
    }

    public bool RaisedFromFinding
    {
      get
      {
        // -1 is the unset value for both IDs, so a set value in either one counts.
        return FindingID != -1 || !(NCID == -1);
      }
    }

    public string FindingDescription
    {
      get
      {
        return mFindingDescription;
      }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Takes the segment after the last '-', or the whole number when there is no dash. Example:
    /// "A-12" with stage "Audit" gives "Audit - 12". A null or empty number gives an empty string.
    /// </summary>
    private string GetFindingDescription(string findingNumber, string stageDesc)
    {
      if (!string.IsNullOrEmpty(findingNumber))
      {
        string[] FindingParts = findingNumber.Split('-');
        return string.Format("{0} - {1}", stageDesc, FindingParts[FindingParts.Length - 1]);
      }

      return string.Empty;
    }

    /// <summary>
    /// Normal constructor
    /// </summary>
    public static OccurrenceIncidentRiskAssessment NewOccurrenceIncidentRiskAssessment()
    {
      return new OccurrenceIncidentRiskAssessment();
    }

    /// <summary>
    /// Custom constructor that works with a finding
    /// </summary>
    internal static OccurrenceIncidentRiskAssessment NewOccurrenceIncidentRiskAssessment(OccurrenceIncidentFinding finding)
    {
      return new OccurrenceIncidentRiskAssessment(finding);
    }

    /// <summary>
    /// Fetch from a data reader.
    /// </summary>
    internal static OccurrenceIncidentRiskAssessment GetOccurrenceIncidentRiskAssessment(Csla.Data.SafeDataReader reader)
    {
      // The private constructor assigns a new ID and marks the object as a child. Fetch then
      // replaces the ID with the one read from the row.
      OccurrenceIncidentRiskAssessment OIRA = new OccurrenceIncidentRiskAssessment();
      OIRA.Fetch(reader, true);
      return OIRA;
    }

    #endregion
  }
}
