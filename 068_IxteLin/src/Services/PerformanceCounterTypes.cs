namespace IxteLin.Services
{
    /// <summary>
    /// Load weights passed to PerformanceCounterHelper by the attachment handler.
    /// </summary>
    internal static class EnumPerformanceCounterType
    {
        public const int AttachmentProcess = 10;
    }

    /// <summary>
    /// Load weights passed to PerformanceCounterHelper by the training service.
    /// </summary>
    internal static class CounterType
    {
        public const int Standard = 1;
        public const int Custom = 5;
    }
}
