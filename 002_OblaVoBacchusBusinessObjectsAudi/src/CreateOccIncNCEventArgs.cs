/*
 * Carries a request to raise an occurrence-incident non-conformance: the audit, the question, its
 * risk assessment ID and formatted details text. Values are fixed at construction.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	public sealed class CreateOccIncNCEventArgs : EventArgs
	{
	    public CreateOccIncNCEventArgs(Audit audit, int riskAssessmentId, string details, AuditChecklistQuestion checklistQuestion)
		{
			Audit = audit;
            QuestionDetails = details;
            QuestionRiskAssessmentId = riskAssessmentId;
		    ChecklistQuestion = checklistQuestion;
		}

        public Audit Audit { get; private set; }

        public AuditChecklistQuestion ChecklistQuestion { get; private set; }

        public int QuestionRiskAssessmentId { get; private set; }

	    public string QuestionDetails { get; private set; }
    }
}
