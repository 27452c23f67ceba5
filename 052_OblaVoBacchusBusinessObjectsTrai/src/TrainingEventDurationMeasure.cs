namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    /// <summary>To indicate the measure of training duration.</summary>
    public enum TrainingEventDurationMeasure
    {
        /// <summary>To indicate an undefined training duration measure.</summary>
        Undefined,
        /// <summary>To indicate hours.</summary>
        Hours,
        /// <summary>To indicate days.</summary>
        Days,
        /// <summary>To indicate weeks.</summary>
        Weeks,
        /// <summary>To indicate months.</summary>
        Months,
    }
}
