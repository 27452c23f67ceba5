using System;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Indicates which published module the item originated from
    /// </summary>
    [Serializable]
    public enum PublishedModule
    {
        /// <summary>
        /// The numeric value goes into SQL and persisted ids, so existing members must never be
        /// renumbered.
        /// </summary>
        Audit = 1
    }
}
