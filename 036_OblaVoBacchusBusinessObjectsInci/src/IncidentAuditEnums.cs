using System;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// Audit log sub-type flags of the incident fields the message generator watches
    /// (each its own bit; 64 is the stage's closed date).
    /// </summary>
    [Flags]
    public enum MessageGeneratorEntryClasses
    {
        NominatedPerson = 1,
        RaisedDate = 2,
        Status = 4,
        Severity = 8,
    }

    /// <summary>
    /// Audit log sub-type flags an incident's save adds for its open/closed state.
    /// </summary>
    [Flags]
    public enum MessageGeneratorActionSubTypes
    {
        ElementChanged = 16,
        Open = 32,
    }

    /// <summary>
    /// The incident fields an applied template overwrites (see Incident.ExcludeFields).
    /// </summary>
    [Flags]
    public enum AlwaysOverwriteTemplateField
    {
        None = 0,
        Owner = 1,
        TargetDate = 2,
    }

    /// <summary>
    /// The audit log sub-type of a closure signature: which incident object was signed.
    /// </summary>
    public enum BacchusClassType
    {
        BacchusIncident = 1,
        BacchusIncidentStage = 2,
        BacchusIncidentStageAction = 3,
    }
}
