/*
 * Adds a connection id and online, offline and disable controls to IBaseTimerService.
 */
using System;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Configuration
{
    public interface ISecurityInvalidationConsumer: IBaseTimerService
    {
        String ConnectionId { get; }
        void TakeOnline();
        void TakeOffline();
        void Disable();
    }
}
