/*
 * Turns the changed answers on one audit checklist into findings: each answered, non-category
 * question whose predefined result is No or Partial and whose matching raise flag is set produces
 * a non-conformance. Process walks those questions, hands each to ProcessQuestion and reports
 * progress after each one. ProcessQuestion calls DoRaiseNcIfRequired and then clears the response.
 * DoRaiseNcIfRequired lets CustomHandleNonConformanceType subscribers choose the path. An
 * occurrence incident is handed to CustomCreateOccInc subscribers, while a plain incident is
 * built, saved and added to the audit's findings by RaiseNc.
 */
using System;
using System.Collections.Specialized;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class AuditChecklistResponseProcessor
    {
        /// <summary>
        /// Raised once per processed question, with the processor as sender and a 1-based counter
        /// plus the total.
        /// </summary>
        public EventHandler<ChecklistProgressChangedEventArgs> ProgressChanged;
       
        /// <summary>
        /// Receives occurrence-incident requests; with no subscriber nothing is created for that
        /// question.
        /// </summary>
        public EventHandler<CreateOccIncNCEventArgs> CustomCreateOccInc;
        /// <summary>
        /// Subscribers may overwrite RaiseAsOccurrenceIncident on the args before the processor
        /// reads it back.
        /// </summary>
        public EventHandler<NonConformanceCreationArgs> CustomHandleNonConformanceType;

        /// <summary>
        /// The checklist must belong to an Audit, found as checklist.ParentCollection.Parent; the
        /// cast result is used without a null check.
        /// </summary>
        public void Process(AuditChecklist checklist)
        {
            var audit = checklist.ParentCollection.Parent as Audit;
            // Findings are added inside a BeginUpdate/EndUpdate pair, and the finally block ends
            // the update even when a question throws.
            audit.AuditFindingsCollection.BeginUpdate();

            try
            {
                // Only questions whose response changed and that are not category headings are
                // processed.
                var questions = checklist.AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>().Where(p => p.ResponseIsDirty && !p.IsCategory);
                int questionsCount = questions.Count();
                int counter = 1;
                foreach (var question in questions)
                {
                    ProcessQuestion(question);
                    // The counter starts at 1, so three dirty questions report 1/3, 2/3 and then
                    // 3/3.
                    OnProgressChanged(question, counter, questionsCount);
                    counter++;
                }
            }
            finally
            {
                audit.AuditFindingsCollection.EndUpdate();
            }
        }

        private void ProcessQuestion(AuditChecklistQuestion question)
        {
            // A Yes result returns early, so no finding is raised and its response is not cleared.
            if (question.PredefinedResult == QuestionPredefinedResult.Yes)
            {
                return;
            }

            DoRaiseNcIfRequired(question);

            question.ClearResponse();
        }

        #region Non conformance Creation
        private void DoRaiseNcIfRequired(AuditChecklistQuestion question)
        {
            // The audit is two levels up: question, then checklist (ParentCollection.Parent), then
            // audit.
            var audit = question.ParentCollection.Parent.ParentCollection.Parent as Audit;

            // A question holds a single PredefinedResult, so at most one of the No and Partial
            // branches raises a finding.
            if (question.PredefinedResult == QuestionPredefinedResult.No && question.RaiseNcOnNoResponse)
            {
                // The default choice comes from the audit's GetRaiseAsOccIncident; the handler
                // call that follows may override it.
                var args = new NonConformanceCreationArgs(audit, audit.GetRaiseAsOccIncident());
                OnCustomHandleNonConformanceType(args);
                if (args.RaiseAsOccurrenceIncident)
                {
                    RaiseOccIncNc(audit, question.NoResponseNCRiskAssessmentID, GetIncidentDetails(question), question);
                }
                else
                {
                    RaiseNc(audit, question.NoResponseNcSeverityID, question.NoResponseNcSourceID, GetIncidentDetails(question), question);
                }
            }

            // Partial results use their own risk assessment, severity and source IDs, in the same
            // way the No branch does.
            if (question.PredefinedResult != QuestionPredefinedResult.Partial || !question.RaiseNcOnPartialResponse) return;

            var nonConformanceArgs = new NonConformanceCreationArgs(audit, audit.GetRaiseAsOccIncident());
            OnCustomHandleNonConformanceType(nonConformanceArgs);
            if (nonConformanceArgs.RaiseAsOccurrenceIncident)
            {
                RaiseOccIncNc(audit, question.PartialResponseNCRiskAssessmentID, GetIncidentDetails(question), question);
                return;
            }
            RaiseNc(audit, question.PartialResponseNcSeverityID, question.PartialResponseNcSourceID, GetIncidentDetails(question), question);
        }

        private void RaiseOccIncNc(Audit audit, int riskAssessmentId, string details, AuditChecklistQuestion question)
        {
            OnCustomCreateOccInc(new CreateOccIncNCEventArgs(audit, riskAssessmentId, details, question));
        }

        /// <summary>
        /// Builds four lines: question text, response, "Checklist:" plus the checklist title, and
        /// "Question No." plus the number, for example "Fire exits clear?", "Partly",
        /// "Checklist:Safety", "Question No. 4".
        /// </summary>
        public static string GetIncidentDetails(AuditChecklistQuestion question)
        {
            var checklist = (AuditChecklist)question.ParentCollection.Parent;
            string questionNotes = string.Format("{0}{1}{2}{3}Checklist:{4}{5}Question No. {6}", question.QuestionText, Environment.NewLine, question.Response, Environment.NewLine,
                                                  checklist.Title, Environment.NewLine, question.Number);
            return questionNotes;
        }

        private static void RaiseNc(Audit audit, int severityID, int source, string detailsText, AuditChecklistQuestion question)
        {
            ListDictionary initValues = new ListDictionary();
            initValues.Add("IncidentSourceTypeID", source);
            initValues.Add("IncidentDetails", detailsText);
            // The raising person is whoever is currently signed in.
            initValues.Add("RaisingPersonID", Common.IdentityUtils.GetCurrentUserID());
            initValues.Add("IncidentStatus", 1);
            // A severity of zero or less is left out of the initial values rather than stored.
            if (severityID > 0)
            {
                initValues.Add("SeverityID", severityID);
            }
            initValues.Add("AuditQuestionID", question.ID);

            AuditIncidentUtils.AddStandards(question, initValues);
            AuditIncidentUtils.PrepareDefaultDataParams(audit, initValues);

            // The incident is created by type name from the values dictionary. The object that
            // Save returns is used from here on.
            var incident = CSLAUtils.TypeFactory.ObjectTypeFactory.Instance.CreateObject("Incident", new object[] { initValues });
            incident = incident.Save();
            // Only a saved incident with no broken rules is added to the audit's findings;
            // otherwise it is dropped silently.
            if (incident.BrokenRulesCollection.Count <= 0)
            {
                audit.AuditFindingsCollection.AddNewIncident(incident as Common.BacchusBusinessBase);
            }
        }
        #endregion

        private void OnProgressChanged(AuditChecklistQuestion currentQuestion, int newProgressValue, int totalProgressValue)
        {
            var args = new ChecklistProgressChangedEventArgs(currentQuestion, newProgressValue, totalProgressValue);
            if (ProgressChanged != null)
            {
                ProgressChanged(this, args);
            }
        }

        private void OnCustomCreateOccInc(CreateOccIncNCEventArgs args)
        {
            if (CustomCreateOccInc != null)
            {
                CustomCreateOccInc(this, args);
            }
        }

        private void OnCustomHandleNonConformanceType(NonConformanceCreationArgs args)
        {
            if (CustomHandleNonConformanceType != null)
            {
                CustomHandleNonConformanceType(this, args);
            }
        }
    }
}
