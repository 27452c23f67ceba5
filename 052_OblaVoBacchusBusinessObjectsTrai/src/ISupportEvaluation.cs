namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    /// <summary>To provide an interface to retrieve the corresponding evaluation type needed by the training object supporting evaluation.</summary>
    public interface ISupportEvaluation
    {
        /// <summary>To get the evaluation referenced.</summary>
        Evaluation Evaluation { get;}
    }
}
