using System;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Occurrence Action Sub Types
    /// </summary>
    [Flags]
    public enum OccurrenceActionSubTypes
    {
        /// <summary>
        /// Occurrence Accepted
        /// </summary>
        OccurrenceAccepted = 1,

        /// <summary>
        /// Occurrence Rejected
        /// </summary>
        OccurrenceRejected = 2,

        /// <summary>
        /// Occurrence Incident Closed
        /// </summary>
        OccurrenceIncidentClosed = 4,

        /// <summary>
        /// Occurrence Incident Stage Closed
        /// </summary>
        OccurrenceIncidentStageClosed = 8,

        /// <summary>
        /// Occurrence Incident Stage Action Closed
        /// </summary>
        OccurrenceIncidentStageActionClosed = 16,

        /// <summary>
        /// Occurrence Incident Closed With Signature
        /// </summary>
        OccurrenceIncidentClosedSignature = 32,

        /// <summary>
        /// Occurrence Incident Stage Closed With Signature
        /// </summary>
        OccurrenceIncidentStageClosedSignature = 64,

        /// <summary>
        ///  Occurrence Incident Stage Action Closed With Signature
        /// </summary>
        OccurrenceIncidentStageActionClosedSignature = 128,

        /// <summary>
        /// Occurrence Incident Status Changed
        /// </summary>
        OccurrenceIncidentStatusChanged = 256,

        /// <summary>
        /// Occurrence Incident Raised Date Changed
        /// </summary>
        OccurrenceIncidentRaisedDateChanged = 512,

        /// <summary>
        /// Occurrence Incident IsMOR Changed
        /// </summary>
        OccurrenceIncidentIsMORChanged = 1024,

        /// <summary>
        /// Occurrence Incident Re-Opened
        /// </summary>
        OccurrenceIncidentReOpened = 2048,

        /// <summary>
        /// Occurrence Incident Risk Assessment Completed
        /// </summary>
        OccurrenceIncidentRiskAssessmentCompleted = 4096,
        
        /// <summary>
        /// Occurrence Incident Risk Value Changed
        /// </summary>
        OccurrenceIncidentRiskValueChanged = 8192,

        /// <summary>
        /// Occurrence Incident Status Changed
        /// </summary>
        OccurrenceStatusChanged = 16384,

        /// <summary>
        /// Occurrence Incident IsMOR Changed
        /// </summary>
        OccurrenceIsMORChanged = 32768,

        /// <summary>
        /// Occurrence Incident Reaction Time Changed
        /// </summary>        
        OccurrenceIncidentReactionTimeChanged = 131072,

        /// <summary>
        /// Occurrence Incident Date Changed
        /// </summary>
        OccurrenceEventDateChanged = 262144
    }

    /// <summary>
    /// Defines the status of the related matrix
    /// N/A is to be used when the related matrix has been changed
    /// </summary>
    public enum MatrixStatusEnum
    {
        /// <summary>
        /// N/A
        /// </summary>
        NA = -1,

        /// <summary>
        /// Active
        /// </summary>
        Active = 0,

        /// <summary>
        /// Current Obsolete
        /// </summary>
        Obsolete = 5,

        /// <summary>
        /// Predecessor Archived
        /// </summary>
        Archived = 15
    }

    /// <summary>
    /// The Occurrence States
    /// </summary>
    public enum OccurrenceStatus
    {
        /// <summary>
        /// The Occurrence has just been created
        /// </summary>
        New = 0,

        /// <summary>
        /// The Occurrence has been accepted
        /// </summary>
        Accepted = 1,

        /// <summary>
        /// The Occurrence has been Rejected
        /// </summary>
        Rejected = 2,
    }

    /// <summary>
    /// Enum containing an 'Open' and a 'Closed' System Status
    /// </summary>
    public enum SystemOccurrenceIncidentStatus
    {
        /// <summary>
        /// Open
        /// </summary>
        Open = 1,

        /// <summary>
        /// Closed
        /// </summary>
        Closed=2,

        /// <summary>
        /// Pending
        /// </summary>
        Pending = 3
    }

    /// <summary>
    /// Stage display options
    /// </summary>
    [Flags]
    public enum StageDisplayOptions
    {
        /// <summary>
        /// Shows nothing
        /// </summary>
        None = 0,

        /// <summary>
        /// Shows the actions tab
        /// </summary>
        Actions = 1,

        /// <summary>
        /// Shows the findings tab
        /// </summary>
        Findings = 2,

        /// <summary>
        /// Shows the team members tab
        /// </summary>
        TeamMembers = 4,

        /// <summary>
        /// Shows the attachments tab
        /// </summary>
        Attachments = 8,

        /// <summary>
        /// Shows all the tabs
        /// </summary>
        All = Actions | Findings | TeamMembers | Attachments
    }

    /// <summary>
    /// Type of Finding
    /// </summary>
    public enum FindingType
    { 
        /// <summary>
        /// Observation
        /// </summary>
        Observation,

        /// <summary>
        /// NonConformance
        /// </summary>
        NonConformance
    }
}
