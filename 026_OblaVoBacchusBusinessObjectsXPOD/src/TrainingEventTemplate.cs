/*
 * Maps a training event template that links to one Document through the DocumentID column, with
 * the session tracking changes through SetPropertyValue.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class TrainingEventTemplate : DocumentBaseObject
    {
        private Document _fDocument;

        public TrainingEventTemplate(Session session) : base(session)
        {
        }

        [Association("TrainingEventTemplateReferencesDocument"), Persistent("DocumentID")]

        public Document Document
        {
            get
            {
                return  _fDocument;
            }
            set
            {
                SetPropertyValue("Document", ref _fDocument, value);
            }
        }
    }
}
