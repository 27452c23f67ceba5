/*
 * Converts an audit checklist between its business object and its contract. Reading copies the
 * header fields and translates every question through
 * AuditChecklistQuestionTranslator.ObjectToContract, which gives the whole tree. Writing copies
 * back only four header fields, so questions, IDs, the audit link and the completion time are left
 * untouched.
 */
namespace IxteLin.Core.EntityTranslators
{
    using System.Collections.Generic;
    using IxteLin.Contracts;
    using IxteLin.Contracts.Fault;
    using IxteLin.Contracts.Data;

    public class AuditChecklistTranslator
    {
        internal static AuditChecklist ObjectToContract(OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklist boAuditChecklist)
        {
            AuditChecklist auditChecklist = new AuditChecklist()
            { 
                AuditID = boAuditChecklist.AuditID,
                CompletedByPersonID = boAuditChecklist.CompletedByPersonID,
                CompletedByPersonName = boAuditChecklist.CompletedByPersonName,
                CompletedDateTime = boAuditChecklist.CompletedDateTime,
                Description = boAuditChecklist.Description,
                FriendlyName = boAuditChecklist.FriendlyName,
                ID = boAuditChecklist.ID,
                Title = boAuditChecklist.Title
            };

            List<AuditChecklistQuestion> AuditChecklistQuestions = new List<AuditChecklistQuestion>();

            // The order of questions in the array follows the enumeration order of the business
            // collection; an empty collection gives an empty array.
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestion BO in boAuditChecklist.AuditChecklistQuestionsCollection)
            {
                AuditChecklistQuestions.Add(AuditChecklistQuestionTranslator.ObjectToContract(BO));
            }

            auditChecklist.AuditChecklistQuestionsCollection = AuditChecklistQuestions.ToArray();

            return auditChecklist;
        }

        /// <summary>
        /// Nothing is read from the contract's AuditChecklistQuestionsCollection here, so question
        /// edits have to go through AuditChecklistQuestionTranslator.UpdateObjectFromContract.
        /// </summary>
        internal static void UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklist to, AuditChecklist from)
        {
            to.CompletedByPersonID = from.CompletedByPersonID;
            to.CompletedByPersonName = from.CompletedByPersonName;
            to.Description = from.Description;
            to.Title = from.Title;
        }
    }
}
