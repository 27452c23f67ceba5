/*
 * Declares the static role that the security provider builds and the persisted link between two
 * static roles. XpoStaticRole's GetCriteria adds no criterion of its own. XpoStaticRoleMember maps
 * rows of xContainedStaticRole through a struct key that pairs a parent static role id with a
 * contained one.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

using OblaVo.Bacchus.BusinessObjects.Security;

namespace Garnoro.BusinessObjects.XPO.Security
{
    public sealed class XpoStaticRole<T> : XpoRoleBase<T> where T : IConditionalTranslator
    {
        public XpoStaticRole(T conditionalTranslator) : base(conditionalTranslator)
        {
        }

        protected override CriteriaOperator GetCriteria()
        {
            return null;
        }
    }

    [Persistent("xContainedStaticRole")]
    public sealed class XpoStaticRoleMember : XPLiteObject
    {
        [Key, Persistent]
        public StaticRoleMemberKey Key;

        public XpoStaticRoleMember(Session session):base(session)
        {
        }
    }

    /// <summary>
    /// The Persistent attributes map the struct key's two parts to the ParentStaticRoleID and
    /// ContainedStaticRoleID columns.
    /// </summary>
    public struct StaticRoleMemberKey
    {
        [Persistent("ParentStaticRoleID")]
        public int ParentStaticRoleID { get; set; }

        [Persistent("ContainedStaticRoleID")]
        public int ContainedStaticRoleID { get; set; }
    }
}
