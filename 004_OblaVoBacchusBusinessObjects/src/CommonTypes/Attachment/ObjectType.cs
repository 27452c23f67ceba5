/*
 * Kinds of object an attachment can be linked to, each with a fixed integer value running from
 * None = 0 to Normal = 9.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment
{
    public enum ObjectType
    {
        None = 0,
        Revision = 1,
        DocumentChangeRequest = 2,
        DocumentChange = 3,
        ChangeRequest = 4,
        ChangeRequestAttachment = 5,
        Document = 6,
        RevisionChange = 7,
        Undefined = 8,
        Normal = 9,
    }
}
