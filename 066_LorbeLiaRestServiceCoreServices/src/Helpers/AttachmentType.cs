/*
 * Enum distinguishing embedded attachments (value 0) from linked ones, which take the next value,
 * 1.
 */
namespace LorbeLiaRestService.CoreServices.Helpers
{
    public enum AttachmentType
    {
        Embedded = 0,
        Linked
    }
}
