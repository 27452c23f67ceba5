namespace OblaVo.Bacchus.Traceability
{
    /// <summary>
    /// Audit log sub-type of an incident stage action's completed date (its own bit, beside the
    /// incident's MessageGeneratorEntryClasses/ActionSubTypes and the stage's 64).
    /// </summary>
    public static class ActionName
    {
        public const int CompletedDateChanged = 128;
    }
}
