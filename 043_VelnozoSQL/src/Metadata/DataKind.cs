/*
 * Sorts data into kinds, one bit each, so that several kinds can be combined into one mask.
 */
using System;

namespace Velnozo.SQL.Metadata {
    [Flags]
    public enum DataKind {
        Unknown = 0,
        Boolean = 1 << 0,
        Integer = 1 << 1,
        Float = 1 << 2,
        Money = 1 << 3,
        Date = 1 << 4,
        String = 1 << 5,
        Text = 1 << 6,
        FlatLookupSingle = 1 << 7,
        FlatLookupMulti = 1 << 8,
        HierLookupSingle = 1 << 9,
        HierLookupMulti = 1 << 10,
        Blob = 1 << 11,

        /// <summary>
        /// Sets bits 0 to 11, covering Boolean through Blob; a kind placed at bit 12 would fall
        /// outside it.
        /// </summary>
        Any = (1 << 12) - 1
    }
}
