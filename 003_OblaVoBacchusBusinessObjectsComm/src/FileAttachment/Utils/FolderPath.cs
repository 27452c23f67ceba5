/*
 * Turns an attachment's root folder, module, object type, parent ID and file name into a directory
 * path and a file path, and wraps the directory and file operations the storage classes need.
 * Every method recomputes the paths from the fields. Each method that touches the file goes
 * through GetFileFullPath, so all of them run its containment check.
 */
using System;
using System.IO;
using System.Linq;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils
{
    /// <summary>
    /// Builds the folder for one attachment as root\connection\module\object type\parent ID (with
    /// the platform's separator), with the file name inside it.
    /// </summary>
    public class FolderPath
    {
        /// <summary>
        /// Connection ID of the current user, captured once so that every path this object builds
        /// uses the same value.
        /// </summary>
        private readonly string _db;
        private readonly string _folderPath;
        private readonly string _fileName;
        private readonly CommonTypes.Attachment.Module _module;
        private readonly CommonTypes.Attachment.ObjectType _objectType;
        private readonly int _parentID;
        private static readonly string delimeter = Path.DirectorySeparatorChar.ToString();

        public FolderPath(string folderPath, CommonTypes.Attachment.Module module, CommonTypes.Attachment.ObjectType objectType, int parentID, string fileName)
        {
            // Get current db object
            _db = IdentityUtils.GetCurrentUserConnectionID();
            _folderPath = folderPath;
            _fileName = fileName;
            _module = module;
            _objectType = objectType;
            _parentID = parentID;
        }

        public void CreateDirectory()
        {
            var isExists = Directory.Exists(GetDirectoryPath());

            if (!isExists)
            {
                // CreateDirectory builds every missing level down to the parent-ID folder.
                Directory.CreateDirectory(GetDirectoryPath());
            }
        }

        public bool DirectoryExists()
        {
            return Directory.Exists(GetDirectoryPath());
        }

        public bool CheckFileExists()
        {
            return File.Exists(GetFileFullPath());
        }

        public string GetDirectoryPath()
        {
            // Enum values appear by their names and the parent ID as decimal text, each as one
            // folder level.
            return $"{_folderPath}{delimeter}{_db}{delimeter}{_module}{delimeter}{_objectType}{delimeter}{_parentID}";
        }

        public string GetFileFullPath()
        {
            var filePath = GetDirectoryPath() + delimeter + _fileName;
            EnsureWithinDirectory(filePath);
            return filePath;
        }

        private void EnsureWithinDirectory(string filePath)
        {
            // The trailing separator stops a sibling folder such as 42x from matching folder 42;
            // TrimEnd keeps the separator from being doubled.
            var directoryFullPath = Path.GetFullPath(GetDirectoryPath()).TrimEnd('\\', '/') + delimeter;
            var fileFullPath = Path.GetFullPath(filePath);

            // A name such as ..\other.txt resolves outside the folder and throws; an empty name
            // resolves to the folder itself, has the same length, and also throws.
            if (!fileFullPath.StartsWith(directoryFullPath, StringComparison.OrdinalIgnoreCase)
                || fileFullPath.Length == directoryFullPath.Length)
            {
                throw new UnauthorizedAccessException("The attachment file name resolves outside the attachment folder.");
            }
        }

        public Stream GetFileStreamToWrite(FileMode fileMode, FileAccess fileAccess)
        {
            return new FileStream(GetFileFullPath(), FileMode.Append, FileAccess.Write);
        }

        public void DeleteEmptyDirectoryPath()
        {
            if (!Directory.Exists(GetDirectoryPath()))
            {
                return;
            }

            // Any file or subfolder left keeps the folder; only this innermost level is ever
            // removed.
            var dir = Directory.EnumerateFileSystemEntries(GetDirectoryPath());
            if (dir.Any())
            {
                return;
            }

            Directory.Delete(GetDirectoryPath());
        }
    }
}
