/*
 * Recalculates read permissions from a batch of security invalidations, with Active as a settable
 * flag.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Configuration;

namespace OblaVo.Bacchus.Security.Calculation
{
    public interface IReadSecurityPermissionsCalculator
    {
        void CalculatePermissions(IEnumerable<SecurityInvalidation> invalidations);
        bool Active { get; set; }
    }
}
