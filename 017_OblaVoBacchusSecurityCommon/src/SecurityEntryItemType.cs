/*
 * Kinds of security entry; DynamicRole is zero, so it equals having no flag set.
 */
namespace OblaVo.Bacchus.Security.Common
{
    using System;

    [Serializable()]
    [Flags]
    public enum SecurityEntryItemType
    {
        DynamicRole = 0,
        Group = 1,
        Person = 2
    }
}
