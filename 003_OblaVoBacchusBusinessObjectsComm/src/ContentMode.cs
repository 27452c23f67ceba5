/*
 * Flag values for content modes; File is zero, meaning no flag set.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    [Flags ]
    public enum ContentMode
    {
        File = 0,
        Stream = 1,
        Many = 2
    }
}
