using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Examples of how to compare / evaluate localised column strings
    /// </summary>
    [Serializable]
    public enum CompareMethod
    {
        /// <summary>
        /// Numbering starts at 1. default(CompareMethod), which is 0, matches no named member.
        /// </summary>
        Equal = 1,
        NotEqual = 2,
        GreaterThan = 3,
        LessThan = 4,
        EqualOrGreater = 5,
        EqualOrLess = 6,
        // 019 (SecurityClient) tests equality of a match operator under this name.
        Equals = Equal
    }
}
