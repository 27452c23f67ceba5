/*
 * A dynamic role that also carries a securable command and a list of deputised user IDs, which
 * starts empty and which callers fill or replace through the public setter.
 */
namespace Garnoro.BusinessObjects.XPO.Security
{
    using System.Collections.Generic;

    using OblaVo.Bacchus.Security.Common;
    using OblaVo.Bacchus.Xpo.Common;

    public abstract class XpoDynamicDeputyRoleBase<T, TU> : XpoDynamicRoleBase<T, TU>, IDynamicDeputyRole
        where T : IXpoBase
        where TU : IConditionalTranslator
    {
        protected XpoDynamicDeputyRoleBase(DynamicRoleEnum role, SecurableCommandID command)
            : base(role)
        {
            this.CommandId = command;
            this.DeputisedUserIds = new List<int>();
        }

        public SecurableCommandID CommandId { get; private set; }
        public ICollection<int> DeputisedUserIds { get; set; }
    }
}
