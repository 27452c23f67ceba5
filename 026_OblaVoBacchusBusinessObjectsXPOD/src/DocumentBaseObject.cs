/*
 * Common XPO base for the document classes; NonPersistent gives it no table, so each subclass maps
 * its own table.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [NonPersistent]
    public class DocumentBaseObject : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        public DocumentBaseObject(Session session) : base(session) { }
    }
}
