/*
 * Converts Core or Common attachment business objects into the Attachment contract. Each overload
 * copies the ID and name, maps the storage type through the matching GetStorageType overload, then
 * converts each child item with AttachmentItemTranslator and stores the results as an array. The
 * Core and Common paths run the same logic on their respective source types.
 */
using System;

namespace IxteLin.Core.EntityTranslators
{
    class AttachmentTranslator
    {
        /// <summary>
        /// The storage type is translated before any items are read, so an unmapped storage value
        /// throws ArgumentOutOfRangeException and no items are converted.
        /// </summary>
        internal static Contracts.Data.Attachment ObjectToContract(OblaVo.Bacchus.BusinessObjects.Core.Attachment from)
        {
            Contracts.Data.Attachment result = new Contracts.Data.Attachment
                                                   {
                                                       ID = from.ID,
                                                       Name = from.Name,
                                                       StorageType = GetStorageType(from.StorageType)
                                                   };

            // Items are collected in the order the source enumerates them; an empty source gives
            // an empty array, while a null AttachmentItems collection throws
            // NullReferenceException in the foreach.
            System.Collections.Generic.List<Contracts.Data.AttachmentItem> contractItems = new System.Collections.Generic.List<Contracts.Data.AttachmentItem>();

            foreach (OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem item in from.AttachmentItems)
            {
                contractItems.Add(AttachmentItemTranslator.ObjectToContract(item));
            }

            // Items is assigned on every path that returns, so this method never hands back a null
            // item array.
            result.Items = contractItems.ToArray();

            return result;
        }

        /// <summary>
        /// Mirrors the Core overload for Common business objects, calling the Common overloads of
        /// GetStorageType and AttachmentItemTranslator.
        /// </summary>
        internal static Contracts.Data.Attachment ObjectToContract(OblaVo.Bacchus.BusinessObjects.Common.Attachment from)
        {
            Contracts.Data.Attachment result = new Contracts.Data.Attachment
            {
                ID = from.ID,
                Name = from.Name,
                StorageType = GetStorageType(from.StorageType)
            };

            System.Collections.Generic.List<Contracts.Data.AttachmentItem> contractItems = new System.Collections.Generic.List<Contracts.Data.AttachmentItem>();

            foreach (OblaVo.Bacchus.BusinessObjects.Common.AttachmentItem item in from.AttachmentItems)
            {
                contractItems.Add(AttachmentItemTranslator.ObjectToContract(item));
            }

            result.Items = contractItems.ToArray();

            return result;
        }

        /// <summary>
        /// System-managed linked and linked files both map to Database, while embedded files map
        /// to DirectoryAndDatabase.
        /// </summary>
        private static Contracts.Data.AttachmentStorageType GetStorageType(OblaVo.Bacchus.BusinessObjects.Core.FileStorageType type)
        {
            switch(type)
            {
                case OblaVo.Bacchus.BusinessObjects.Core.FileStorageType.SystemManagedLinked:
                    return Contracts.Data.AttachmentStorageType.Database;
                case OblaVo.Bacchus.BusinessObjects.Core.FileStorageType.SystemManagedEmbed:
                    return Contracts.Data.AttachmentStorageType.DirectoryAndDatabase;
                case OblaVo.Bacchus.BusinessObjects.Core.FileStorageType.Linked:
                    return Contracts.Data.AttachmentStorageType.Database;
                default:
                    // Any value outside the three handled cases ends conversion with
                    // ArgumentOutOfRangeException naming the parameter "type".
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Applies the same mapping to the Common enum: both linked kinds go to Database, and
        /// system-managed embed goes to DirectoryAndDatabase.
        /// </summary>
        private static Contracts.Data.AttachmentStorageType GetStorageType(OblaVo.Bacchus.BusinessObjects.Common.FileStorageType type)
        {
            switch (type)
            {
                case OblaVo.Bacchus.BusinessObjects.Common.FileStorageType.SystemManagedLinked:
                    return Contracts.Data.AttachmentStorageType.Database;
                case OblaVo.Bacchus.BusinessObjects.Common.FileStorageType.SystemManagedEmbed:
                    return Contracts.Data.AttachmentStorageType.DirectoryAndDatabase;
                case OblaVo.Bacchus.BusinessObjects.Common.FileStorageType.Linked:
                    return Contracts.Data.AttachmentStorageType.Database;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
