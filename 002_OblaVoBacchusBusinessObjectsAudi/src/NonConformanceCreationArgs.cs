/*
 * Lets handlers switch between occurrence incident and plain incident: RaiseAsOccurrenceIncident
 * is settable, while the audit stays fixed.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public sealed class NonConformanceCreationArgs : EventArgs
    {
        public NonConformanceCreationArgs(Audit audit, bool raiseAsOccInc)
        {
            Audit = audit;
            RaiseAsOccurrenceIncident = raiseAsOccInc;
        }

        public bool RaiseAsOccurrenceIncident { get; set; }
        public Audit Audit { get; private set; }
    }
}
