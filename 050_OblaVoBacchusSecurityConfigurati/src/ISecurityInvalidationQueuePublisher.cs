/*
 * Publishes a list of security invalidations to a queue.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Configuration
{
    public interface ISecurityInvalidationQueuePublisher
    {
        void PublishToQueue(List<SecurityInvalidation> invalidations);
    }
}
