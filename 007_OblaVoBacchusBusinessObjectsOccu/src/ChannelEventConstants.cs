/*
 * Holds the event names used for publish and subscribe notifications when an object is associated
 * with or disassociated from forms, occurrence and incident number sequences, templates and job
 * roles, plus one name for a changed archive form. Code that matches on these names depends on the
 * exact string values.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    public sealed class ChannelEventConstants
    {
        //constants for publish/subscribe events for wacky data exchange stuff
        public const string AssociatedToForm = "AssociatedToForm";
        public const string DisassociatedFromForm = "DisassociateFromForm";
        public const string AssociatedToOccNoSequence = "AssociatedToOccNoSequence";
        public const string DisassociatedFromOccNoSequence = "DisassociateFromOccNoSequence";
        public const string AssociatedToIncNoSequence = "AssociatedToIncNoSequence";
        public const string DisassociatedFromIncNoSequence = "DisassociateFromIncNoSequence";
        public const string AssociatedToTemplate = "AssociatedToTemplate";
        public const string DisassociatedFromTemplate = "DisassociateFromTemplate";
        public const string ArchiveFormChanged = "ArchiveFormChanged";
        public const string AssociatedToJobRole = "AssociatedToJobRole";
        public const string DisassociatedFromJobRole = "DisassociatedFromJobRole";
    }
}
