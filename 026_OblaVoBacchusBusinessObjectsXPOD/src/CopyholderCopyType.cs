/*
 * Maps a copy type lookup row to the zCopyholderCopyType table: a name plus two reverse
 * collections, one of the copy holders and one of the copy holder templates that use this type.
 */
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("zCopyholderCopyType")]
    public class CopyholderCopyType : DocumentBaseObject
    {
        public CopyholderCopyType(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref fName, value);
            }
        }

        #region Mappings

        [ReportBrowsable(false)]
        [Association("CopyHolderReferenceszCopyholderCopyType", typeof(CopyHolder))]
        public XPCollection<CopyHolder> CopyHolders
        {
            get
            {
                return GetCollection<CopyHolder>("CopyHolders");
            }
        }

        /// <summary>
        /// This is a separate association from CopyHolders, so templates and actual copy holders
        /// refer to a type independently. Each association name must match the reference declared
        /// on the other class.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("CopyHolderTemplateReferenceszCopyholderCopyType", typeof(CopyHolderTemplate))]
        public XPCollection<CopyHolderTemplate> CopyHolderTemplates
        {
            get
            {
                return GetCollection<CopyHolderTemplate>("CopyHolderTemplates");
            }
        }

        #endregion
    }
}
