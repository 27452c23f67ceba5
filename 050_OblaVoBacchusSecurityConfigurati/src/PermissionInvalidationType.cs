/*
 * Flags for what an invalidation targets; FullSet is -1, which sets every bit.
 */
using System;

namespace OblaVo.Bacchus.Security.Configuration
{

    [Flags]
    public enum PermissionInvalidationType
    {
        None = 0x0,
        Person = 0x01,
        Record = 0x02,
        FullSet = -1
    }
}
