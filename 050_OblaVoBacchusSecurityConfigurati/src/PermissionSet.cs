/*
 * Flags naming permission areas that can be combined; All is -1, so every bit is set.
 */
using System;

namespace OblaVo.Bacchus.Security.Configuration
{
    [Flags]
    public enum PermissionSet
    {
        None = 0x0,
        Occurrence = 0x01,
        Incident = 0x02,
        Document = 0x04,
        NonConformance = 0x8,
        All = -1
    }
}
