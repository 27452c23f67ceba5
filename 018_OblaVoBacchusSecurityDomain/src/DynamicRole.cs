/*
 * Maps a role for one SecurableObjectType whose rule text is stored in the StateDef column.
 * Through an association, the role owns a collection of Permission objects.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Domain
{
    public class DynamicRole : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public SecurableObjectType SecurableObjectType { get; set; }

        [Persistent("StateDef")]
        public string Condition { get; set; }

        [Association]
        public XPCollection<Permission> Permissions
        {
            get { return GetCollection<Permission>("Permissions"); }
        }

        public DynamicRole(Session session) : base(session) { }
    }
}
