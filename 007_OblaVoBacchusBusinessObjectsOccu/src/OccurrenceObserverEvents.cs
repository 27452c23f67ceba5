/*
 * Names the observer events raised for occurrence stages, template stages, counts, findings,
 * locations, actions and risk assessments.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  public class OccurrenceObserverEvents
  {
    public const string StageAdded = "StageAdded";
    public const string StageRemoved = "StageRemoved";
    public const string StageInserted = "StageInserted";
    public const string StageStateChanged = "StageStateChanged";

    public const string TemplateStageAdded = "TemplateStageAdded";
    public const string TemplateStageRemoved = "TemplateStageRemoved";
    public const string TemplateStageInserted = "TemplateStageInserted";
    public const string TemplateStageTypeChanged = "TemplateStageTypeChanged";

    public const string StageCanStart = "StageCanStart";

    /// <summary>
    /// Subscribers match on the string value, and here that value differs from the constant's name.
    /// </summary>
    public const string OccurrenceCountChanged = "OccurrenceCountChangedAdded";

    public const string FindingsChanged = "FindingsChanged";

    /// <summary>
    /// The value is "LocationAdded", not the constant's name.
    /// </summary>
    public const string TemplateLocationOwnershipAdded = "LocationAdded";

    public const string ActionRemoved = "ActionRemoved";
    public const string RiskAssessmentRemoved = "RiskAssessmentRemoved";
  }
}
