namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Defines current status of the workflow
    /// </summary>
    public enum WorkflowStatus
    {
        /// <summary>
        /// Workflow cannot be started because the current stage or workflow instance is not complete
        /// </summary>
        CannotStart,

        /// <summary>
        /// Someone has started the workflow
        /// </summary>
        Started,

        /// <summary>
        /// Workflow is in the completed state
        /// </summary>
        Completed,
        CanStart,
        Closed,
        Complete,
        Converted,
        Draft,
        InProcess,
        InProgress,
        New,
        NotStarted,
        OnHold,
        Open,
        Pending,
        Running,
        Stopped,
        Waiting,
    }
}
