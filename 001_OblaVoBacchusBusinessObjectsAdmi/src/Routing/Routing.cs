/*
 * Flag enums for routing: recipient kinds combine bitwise, and RouteMandatoryOption.Any is True |
 * False, which is 3.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Flags]
    public enum MessageRecipientType
    {
        None = 0x0,
        To = 0x1,
        CC = 0x2,
        BCC = 0x4
    }

    [Flags]
    public enum RouteMandatoryOption : int
    {
        None = 0x0,
        True = 0x1,
        False = 0x2,
        Any = True | False
    }
}
