/*
 * Converts an audit checklist question between its business object and its contract form, in both
 * directions, including its auditor actions and areas of standard. ObjectToContract builds a new
 * contract and hands each child to AuditorActionTranslator or
 * AuditChecklistQuestionAreaOfStandardTranslator. UpdateObjectFromContract writes contract values
 * onto an existing business object. The two directions differ: ID, FriendlyName and ObjectParentID
 * are read but never written back, and child collections are only added to, never cleared or
 * trimmed.
 */
namespace IxteLin.Core.EntityTranslators
{
    using System.Collections.Generic;
    using IxteLin.Contracts;
    using IxteLin.Contracts.Fault;
    using IxteLin.Contracts.Data;

    public class AuditChecklistQuestionTranslator
    {
        internal static AuditChecklistQuestion ObjectToContract(OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestion boQuestion)
        {
            AuditChecklistQuestion question = new AuditChecklistQuestion()
            { 
                AreaOfStandardID = boQuestion.AreaOfStandardID,
                AreaOfStandardName = boQuestion.AreaOfStandardName,
                FriendlyName = boQuestion.FriendlyName,
                Guidance = boQuestion.Guidance,
                ID = boQuestion.ID,
                Level = boQuestion.Level,
                Number = boQuestion.Number,
                ObjectParentID = boQuestion.ObjectParentID,
                QuestionText = boQuestion.QuestionText,
                AdditionalDetails = boQuestion.AdditionalDetails,
                ActionNotes = boQuestion.ActionNotes,
                SecondaryResponseID = boQuestion.SecondaryResponseID
            };

            // Children are gathered in lists and then turned into arrays, because the contract
            // holds arrays; an empty business collection gives an empty array, not null.
            List<AuditorAction> actions = new List<AuditorAction>();

            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAuditorAction auditAction in boQuestion.AuditorActionsCollection)
            {
                actions.Add(AuditorActionTranslator.ObjectToContract(auditAction));
            }

            question.AuditorActions = actions.ToArray();

            List<AuditChecklistQuestionAreaOfStandard> AreaOfStandards = new List<AuditChecklistQuestionAreaOfStandard>();

            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAreaOfStandard BO in boQuestion.AreaOfStandardsCollection)
            {
                AreaOfStandards.Add(AuditChecklistQuestionAreaOfStandardTranslator.ObjectToContract(BO));
            }

            question.AreaOfStandards = AreaOfStandards.ToArray();

            return question;
        }

        /// <summary>
        /// Only the editable fields are copied, so ID, FriendlyName and ObjectParentID on the
        /// target keep their current values.
        /// </summary>
        internal static void UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestion to, AuditChecklistQuestion from)
        {
            to.AreaOfStandardID = from.AreaOfStandardID;
            to.AreaOfStandardName = from.AreaOfStandardName;
            to.Guidance = from.Guidance;
            to.Level = from.Level;
            to.Number = from.Number;
            to.QuestionText = from.QuestionText;
            to.AdditionalDetails = from.AdditionalDetails;
            to.ActionNotes = from.ActionNotes;

            // A null SecondaryResponseID is stored as -1, so null becomes -1 and 4 stays 4.
            to.SecondaryResponseID =  from.SecondaryResponseID ?? -1;

            // A null array means no actions were sent. Each sent action becomes a brand-new
            // business action appended to the collection, with no matching against existing ones,
            // so sending the same two actions on two calls appends four in total.
            if (from.AuditorActions != null)
            {
                foreach (AuditorAction action in from.AuditorActions)
                {
                    OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAuditorAction boAction = OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAuditorAction.NewAuditChecklistQuestionAuditorAction();
                    AuditorActionTranslator.UpdateObjectFromContract(ref boAction, action);
                    to.AuditorActionsCollection.AddNewAuditorAction(boAction);
                }
            }

            if (from.AreaOfStandards != null)
                foreach (AuditChecklistQuestionAreaOfStandard item in from.AreaOfStandards)
                {
                    // An area of standard is added only when ItemByID finds no entry with that ID,
                    // so an area already on the question is left alone. Areas missing from the
                    // contract are not removed.
                    if (to.AreaOfStandardsCollection.ItemByID(item.AreaOfStandardID) == null)
                        to.AreaOfStandardsCollection.AddNewQuestionAreaOfStandard(item.AreaOfStandardID);
                }
        }
    }
}
