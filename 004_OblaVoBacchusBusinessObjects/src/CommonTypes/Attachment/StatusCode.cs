/*
 * Result codes for attachment file operations; Fail is zero, so default(StatusCode) is Fail.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment
{
    public enum StatusCode
    {
        Fail = 0,
        Success = 1,
        TargetFileExist = 2,
        DirectoryNotExist = 3,
        SourceFileNotExist = 4
    }
}
