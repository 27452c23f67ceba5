/*
 * Marks a class with one attachment storage type, fixed at construction and readable through
 * StorageType; only classes can carry it, and the physical storage classes carry
 * DatabaseAndFileSystem.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StorageTypeAttribute : Attribute
    {
        private readonly CommonTypes.Attachment.StorageType _storageType;
        
        public StorageTypeAttribute(CommonTypes.Attachment.StorageType storageType)
        {
            _storageType = storageType;
        }

        public CommonTypes.Attachment.StorageType StorageType { get { return _storageType; } }
    }
}
