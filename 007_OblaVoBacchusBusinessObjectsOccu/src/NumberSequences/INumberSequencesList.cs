namespace OblaVo.Bacchus.BusinessObjects.Occurrences.NumberSequences
{
    /// <summary>
    /// Marks a root list of number sequences (occurrence and incident sequences).
    /// </summary>
    public interface INumberSequencesList
    {
    }
}
