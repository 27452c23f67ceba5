/*
 * Persistent XPO object that holds only a name. Its setter uses SetPropertyValue, so XPO tracks
 * the change and writes it when the session commits.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public class Group : BaseObject
    {
        private string _Name;
        public Group(Session session) : base(session)
        {

        }

        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }
    }
}
