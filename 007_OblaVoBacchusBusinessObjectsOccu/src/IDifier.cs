namespace OblaVo.Bacchus.Core.Utilities
{
    /// <summary>
    /// The value an integer ID holds before one is set.
    /// </summary>
    public static class IDifier
    {
        public const int NOT_SET_INT = -1;
    }
}
