namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    /// <summary>To indicate the measure of training renewal.</summary>
    public enum TrainingEventRenewMeasure
    {
        /// <summary>To indicate an undefined training renewal measure.</summary>
        Undefined,
        /// <summary>To indicate days.</summary>
        Days,
        /// <summary>To indicate weeks.</summary>
        Weeks,
        /// <summary>To indicate months.</summary>
        Months,
        /// <summary>To indicate years.</summary>
        Years,
    }
}
