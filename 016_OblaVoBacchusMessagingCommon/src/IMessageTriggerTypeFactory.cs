/*
 * Internal registry contract that maps names to trigger Types, with register, unregister and
 * lookup by name.
 */
using System;

namespace OblaVo.Bacchus.Messaging.Common
{
    internal interface IMessageTriggerTypeFactory
    {
        void Register(string name, Type triggerType);

        void UnRegister(string name);

        Type Get(string name);
    }
}
