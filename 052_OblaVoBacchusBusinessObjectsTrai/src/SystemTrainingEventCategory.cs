namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    /// <summary>To indicate system training categories.</summary>
    public enum SystemTrainingEventCategory
    {
        /// <summary>To indicate an undefined category instance.</summary>
        Undefined,
        /// <summary>To indicate the unclassified category.</summary>
        Unclassified = 1,
        /// <summary>To indicate the Academy category, the one new templates start in.</summary>
        Academy,
    }
}
