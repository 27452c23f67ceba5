/*
 * Adds a connection id, online, offline and disable controls, and a UnitOfWorkProcessed event to
 * IBaseTimerService.
 */
using System;
using OblaVo.Bacchus.Security.Common;
namespace OblaVo.Bacchus.Security.Configuration
{
    public interface ISecurityUnitOfWorkConsumer : IBaseTimerService
    {
        String ConnectionId { get; }
        event EventHandler UnitOfWorkProcessed;
        void TakeOnline();
        void TakeOffline();
        void Disable();
    }
}
