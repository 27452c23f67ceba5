using System;
using System.Linq;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment
{
    /// <summary>
    /// Hands each large attachment operation to the storage class whose StorageType attribute
    /// matches the configured storage type; with no such class the operation does nothing.
    /// </summary>
    public class AttachmentManager
    {
        private static readonly AttachmentManager mInstance = new AttachmentManager();

        public static AttachmentManager Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The storage classes of this assembly, each with the storage type it serves.
        /// </summary>
        private static readonly ILookup<CommonTypes.Attachment.StorageType, Type> mStorageClasses = typeof(AttachmentManager).Assembly.GetTypes()
            .SelectMany(t => t.GetCustomAttributes(typeof(StorageTypeAttribute), false).Cast<StorageTypeAttribute>(), (t, a) => new { t, a.StorageType })
            .ToLookup(x => x.StorageType, x => x.t);

        private static T GetStorage<T>() where T : class
        {
            var type = mStorageClasses[AttachmentConfiguration.StorageType].FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
            return type == null ? null : (T)Activator.CreateInstance(type, true);
        }

        public void UploadAttachment(UploadAttachmentContract uploadContract)
        {
            GetStorage<IUploadFile>()?.SaveAttachment(uploadContract);
        }

        public void StreamAttachment(IStreamableContentWriter contentWriter, BaseAttachmentContract baseContract)
        {
            GetStorage<IDownloadFile>()?.StreamAttachment(contentWriter, baseContract);
        }

        public void DeleteAttachment(BaseAttachmentContract baseContract)
        {
            GetStorage<IDeleteFile>()?.DeleteAttachment(baseContract);
        }

        public void CopyAttachment(BaseAttachmentContract source, BaseAttachmentContract destination)
        {
            GetStorage<ICopyFile>()?.CopyAttachment(source, destination);
        }
    }
}
