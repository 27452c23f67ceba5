/*
 * Names three kinds of change to a record: delete, insert, modify.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public enum BusinessBaseUpdateType
    {
        Delete,
        Insert,
        Modify
    }
}
