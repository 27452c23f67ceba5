/*
 * Reports an exception together with the unit-of-work or invalidation consumer it came from.
 */
using System;

namespace OblaVo.Bacchus.Security.Configuration
{
    public interface ISecurityConsumerErrorLogger
    {
        void LogUnitOfWorkConsumerError(ISecurityUnitOfWorkConsumer consumer, Exception exception);
        void LogInvalidationConsumerError(ISecurityInvalidationConsumer consumer, Exception exception);
    }
}
