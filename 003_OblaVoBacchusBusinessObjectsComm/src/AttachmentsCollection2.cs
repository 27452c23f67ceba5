using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// The attachments (Attachment2) of a business object whose stored procedures are named after
    /// its class (see DefaultAttachmentSProcNames), e.g. SelectEquipmentItemAttachmentsBy...
    /// </summary>
    [Serializable]
    public class AttachmentsCollection2 : AttachmentsCollection
    {
        IAttachmentSProcProvider mSProcNames;

        private AttachmentsCollection2()
        {
            AllowSort = true;
            AllowFind = true;
        }

        public Attachment2 this[int index]
        {
            get { return (Attachment2)List[index]; }
        }

        public static AttachmentsCollection2 NewAttachmentsCollection()
        {
            return new AttachmentsCollection2();
        }

        public static AttachmentsCollection2 GetAttachmentsCollection(BacchusBusinessBase parent)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            // The procedure names come from the parent's runtime type name, so a derived class
            // uses its own procedures.
            return Session2.Instance().GetList(new Criteria(parent.ID, new DefaultAttachmentSProcNames(parent.GetType().Name))) as AttachmentsCollection2;
        }

        protected override void HandleParentSet()
        {
            // The names are rebuilt from the new parent and handed to every attachment already in
            // the list, so all of them use the same procedures.
            mSProcNames = new DefaultAttachmentSProcNames(Parent.GetType().Name);
            foreach (Attachment2 attachment in List)
                attachment.SProcNames = mSProcNames;
        }

        public override Attachment AddNewAttachment()
        {
            Attachment2 attachment = Attachment2.NewAttachment2();
            // Before a parent is set or a fetch runs, mSProcNames is null and the new attachment
            // gets null too.
            attachment.SProcNames = mSProcNames;
            List.Add(attachment);
            return attachment;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            mSProcNames = crit.SProcNames;
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, mSProcNames.FetchAttachmentsByID, crit.ParentID)))
                {
                    while (reader.Read())
                        List.Add(Attachment2.GetAttachment2(mSProcNames, reader));
                }
            }
        }

        [Serializable]
        private class Criteria : DefaultCriteria
        {
            /// <summary>
            /// The names travel in the criteria so the fetch uses the names built from the parent.
            /// </summary>
            public IAttachmentSProcProvider SProcNames;

            public Criteria(int parentID, IAttachmentSProcProvider sprocNames) : base(parentID, typeof(AttachmentsCollection2))
            {
                SProcNames = sprocNames;
            }
        }
    }
}
