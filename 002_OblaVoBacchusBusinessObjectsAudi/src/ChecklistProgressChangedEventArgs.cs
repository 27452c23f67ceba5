/*
 * Carries one progress report from the response processor: the question just handled, its 1-based
 * position and the total. All three values are fixed at construction.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class ChecklistProgressChangedEventArgs : EventArgs
    {
        public ChecklistProgressChangedEventArgs(AuditChecklistQuestion question, int progress, int total)
        {
            Question = question;
            CurrentProgress = progress;
            ProgressTotal = total;
        }

        public int CurrentProgress { get; private set; }

        public int ProgressTotal { get; private set; }

        public AuditChecklistQuestion Question { get; private set; }
    }
}
