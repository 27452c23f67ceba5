using System;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
    /// <summary>
    /// Signature types raised by the training module.
    /// </summary>
    [Flags]
    public enum TrainingSignatureTypes : int
    {
        /// <summary>
        /// Flag values; the builder casts each to short when recording it.
        /// </summary>
        TraininigEvaluationCompletedSignature = 1,
        TraininigEventCompletedSignature = 2,
    }
}
