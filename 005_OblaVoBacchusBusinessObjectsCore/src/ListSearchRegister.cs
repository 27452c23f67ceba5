namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// The list screens whose last view and last search condition the module settings keep apart.
    /// </summary>
    public enum ListSearchRegister
    {
        MainGrid = 0
    }
}
