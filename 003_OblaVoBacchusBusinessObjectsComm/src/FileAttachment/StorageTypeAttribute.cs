using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment
{
    /// <summary>
    /// Marks a storage class with the attachment storage type it serves; only classes can carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StorageTypeAttribute : Attribute
    {
        private readonly Attachment.StorageType _storageType;
        
        public StorageTypeAttribute(Attachment.StorageType storageType)
        {
            _storageType = storageType;
        }

        public Attachment.StorageType StorageType { get { return _storageType; } }
    }
}
