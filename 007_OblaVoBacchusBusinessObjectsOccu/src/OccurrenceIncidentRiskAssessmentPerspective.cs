using System;
using System.Data;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// OccurrenceIncidentRiskAssessmentPerspective (editable child object).<br/>
  /// This is a generated base class.
  /// </summary>
  [Serializable]
  public class OccurrenceIncidentRiskAssessmentPerspective : OccurrenceIncidentRiskAssessmentPerspectiveBase<OccurrenceIncidentRiskAssessmentPerspective>
  {
    public OccurrenceIncidentRiskAssessmentPerspective()
    {
      // TempID starts at 0 and is kept separate from the database ID.
      TempID = 0;
      MarkAsChild();
    }

    public int TempID { get; set; }
    public int RiskAssessmentID { get; set; }
    public string PerspectiveName { get; set; }
    public string DecisionAid { get; set; }
    /// <summary>
    /// Scale is read-only and comes from mMatrixPerspectiveCellID in the base class.
    /// </summary>
    public int Scale { get { return mMatrixPerspectiveCellID; } }
    public string Rating { get; set; }
    public string BandLabel { get; set; }
    public string Action { get; set; }
    public int Colour { get; set; }

    protected override void AfterFetch()
    {
      base.AfterFetch();
      // The base fetch may reset the child state, so the perspective is marked as a child again
      // after every fetch.
      MarkAsChild();
    }

    public static OccurrenceIncidentRiskAssessmentPerspective NewMatrixPerspective()
    {
      var lOccurrenceIncidentRiskAssessmentPerspective = new OccurrenceIncidentRiskAssessmentPerspective();
      lOccurrenceIncidentRiskAssessmentPerspective.MarkAsChild();
      return lOccurrenceIncidentRiskAssessmentPerspective;
    }

    public static OccurrenceIncidentRiskAssessmentPerspective GetAssessmentPerspective(SafeDataReader reader)
    {
      var p = new OccurrenceIncidentRiskAssessmentPerspective();
      p.Fetch(reader, false);

      return p;
    }

    public static OccurrenceIncidentRiskAssessmentPerspective GetMatrixPerspective(int id)
    {
      return (OccurrenceIncidentRiskAssessmentPerspective)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentRiskAssessmentPerspective)));
    }

    protected override void FetchViaColumnNames(SafeDataReader reader)
    {
      // The base columns are read first; the display-only fields below come from columns in the
      // same row.
      base.FetchViaColumnNames(reader);
      PerspectiveName = reader.GetString("PerspectiveName");
      DecisionAid = reader.GetString("DecisionAid");
      Rating = reader.GetString("Rating");
      BandLabel = reader.GetString("BandLabel");
      Action = reader.GetString("Action");
      Colour = reader.GetInt32("Colour");
    }

    /// <summary>
    /// Called when fetching and the object is not sufficient to give a unique identifier.
    /// Typically because there are possible duplicates and no unique constraint, so that we
    /// need to find the corresponding object (on the server). An example would be issue lines,
    /// since there are possibly many lines with the same number (differentiated by issue id).
    /// </summary>
    /// <param name="parentServerObject">Parent object.</param>
    /// <returns>The matching object on the server.</returns>
    protected override OccurrenceIncidentRiskAssessmentPerspective GetServerObject(IBacchusGenericBusinessBase parentServerObject)
    {
      // A missing or negative parent ID means the parent is not saved yet, so there is no server
      // object to match.
      if (parentServerObject == null || parentServerObject.ID < 0)
        return null;

      var parent = (OccurrenceIncidentRiskAssessment)parentServerObject;
      // The collection is loaded first, so ItemByID searches loaded data.
      parent.LoadAssessmentPerspectivesCollection();
      return parent.AssessmentPerspectivesCollection.ItemByID(ID);
    }
  }
}
