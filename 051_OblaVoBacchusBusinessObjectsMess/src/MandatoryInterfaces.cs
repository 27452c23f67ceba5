/*
 * Declares a bit-flag escalation enum and two interfaces exposing recipient conditions or an
 * ID-keyed recipient list.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
    /// <summary>
    /// Each member is a separate bit, so values can be OR-combined.
    /// </summary>
    [Flags]
    public enum EscalationType
    {
        None     = 0x00,
        Reminder = 0x01,
        Overdue  = 0x02,
        Count    = 0x04,
        Post     = 0x08
    }

    public interface ISupportRecipientConditions
    {
        MessageConditionBaseCollection Conditions { get;}
        short AssocModule { get; }
    }


    public interface ISupportRecipients
    {
        int ID {get;}
        RecipientBOList Recipients { get; } 
    }
}
