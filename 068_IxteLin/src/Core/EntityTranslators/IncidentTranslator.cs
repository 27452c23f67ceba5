/*
 * Converts an incident business object into an `Incident` data contract, including its
 * occurrences, classifications, risk assessments, notes, attachments, costs, stages and related
 * document. `ObjectToContract` loads the related collections first, copies the scalar fields, and
 * then converts each collection using the matching translator. Nested occurrences go through a
 * lazily created `OccurrenceTranslator`, which shares this instance's `ReferenceListItemResolver`.
 * A collection that is null on the source leaves the matching contract field unassigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Core;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;
using OblaVo.Bacchus.BusinessObjects.Security;
using IxteLin.Core.Utils.ManagedLists;
using Incident = IxteLin.Contracts.Data.Incident;
using IncidentStage = IxteLin.Contracts.Data.IncidentStage;

namespace IxteLin.Core.EntityTranslators
{
    public class IncidentTranslator
    {
        private OccurrenceTranslator mOccurrenceTranslator = null;
        private ReferenceListItemResolver mResolver = null;

        /// <summary>
        /// Created on first access and then reused. It is handed `Resolver`, not `mResolver`, so it
        /// gets a resolver even when the constructor was given none.
        /// </summary>
        internal OccurrenceTranslator TheOccurrenceTranslator
        {
            get
            {
                if (mOccurrenceTranslator == null)
                {
                    mOccurrenceTranslator = new OccurrenceTranslator(this.Resolver);
                }
                return mOccurrenceTranslator;
            }
        }

        /// <summary>
        /// Falls back to a new resolver on first access when none was supplied, including when null
        /// was passed to the constructor.
        /// </summary>
        internal ReferenceListItemResolver Resolver
        {
            get
            {
                if (mResolver == null)
                {
                    mResolver = new ReferenceListItemResolver();
                }
                return mResolver;
            }
        }

        public IncidentTranslator() { }

        public IncidentTranslator(ReferenceListItemResolver resolver)
        {
            // The resolver passed here is also the one later given to the occurrence translator.
            mResolver = resolver;
        }

        internal Incident ObjectToContract(OccurrenceIncident from, bool outputOccurrences)
        {
            // Set up the initial incident contract
            from.LoadAttachments();
            // All related collections are loaded before any of them is read below. The null checks
            // further down then decide which ones are copied into the contract.
            from.LoadClassifications();
            from.LoadCosts();
            from.LoadNotes();
            from.LoadOccurrences();
            from.LoadRiskAssessments();
            from.LoadStages();

            // Scalar fields are copied one-to-one. Only `ModifiedDateTime` is converted through
            // `NullDateHelper`; the other dates are assigned as they are.
            Incident to = new Incident
                {
                    ID = from.ID,
                    Number = from.Number,
                    ClosedByPerson = from.ClosedByPersonName,
                    ClosedDate = from.ClosedDateTime,
                    Currency = from.CurrencyName,
                    TotalCost = from.TotalCost,
                    TotalTime = from.TotalTime,
                    TargetDate = from.TargetDateTime,
                    DateCreated = from.DateCreatedTime,
                    Department = from.DepartmentDescription,
                    HasMainOccurrence = from.HasMainOccurrence,
                    IsMandatoryReport = from.IsMOR,
                    IsOverdue = from.IsOverdue,
                    Status = from.StatusName,
                    Owner = from.OwnerPersonName,
                    OwnerId = from.OwnerPersonID,
                    ReportTypeName = from.ReportTypeName,
                    ReportSent = from.ReportSentDateTime,
                    Priority = from.PriorityName,
                    Title = from.Title,
                    EventDate = from.EventDateTime,
                    RegulatorNumber = from.RegulatorNumber,
                    ModifiedDateTime = NullDateHelper.DateTimeToNullableDateTime(from.ModifiedDateTime)
                };

            // Convert the occurrences and occurrence ids

            from.LoadOccurrences();
            List<Contracts.Data.Occurrence> occurrences = new List<Contracts.Data.Occurrence>();
            List<int> occurrenceIds = new List<int>();
            foreach (OblaVo.Bacchus.BusinessObjects.Occurrences.Occurrence theOccurrence in
                from.Occurrences)
            {
                // Full occurrence contracts are built only when requested, but every ID is always
                // collected. For example, three occurrences with `outputOccurrences` false give an
                // empty `Occurrences` array and an `OccurrenceIDs` array of length 3.
                if (outputOccurrences)
                {
                    occurrences.Add(TheOccurrenceTranslator.ObjectToContract(theOccurrence));
                }
                occurrenceIds.Add(theOccurrence.ID);
            }
            // Both arrays are always assigned, so callers get an empty array rather than an unset
            // field when the incident has no occurrences.
            to.Occurrences = occurrences.ToArray();
            to.OccurrenceIDs = occurrenceIds.ToArray();

            // convert the classifications
            if (from.Classifications != null)
            {
                // Only classifications whose `FindingID` is below 1 are kept. For example, one
                // with `FindingID` 0 is converted and one with `FindingID` 4 is dropped.
                to.Classifications = from.Classifications.Where(classification => classification.FindingID < 1).Select(classification => ClassificationTranslator.ObjectToContract(classification)).ToArray();
            }

            // convert the Risk Assessments
            if (from.RiskAssessments != null)
            {
                // Uses the same `FindingID < 1` filter as classifications, so risk assessments
                // with a positive `FindingID` are left out.
                to.RiskAssessments = from.RiskAssessments.Where(assessment => assessment.FindingID < 1).Select(
                    assessment => RiskAssessmentTranslator.ObjectToContract(assessment)).ToArray();
            }

            // convert the Notes
            if (from.Notes != null)
            {
                List<Note> notes = new List<Note>();

                if (from.Notes != null)
                {
                    foreach (OccurrenceIncidentNote theNote in from.Notes)
                    {
                        // The element type is `OccurrenceIncidentNote`, so this resolves to that
                        // overload of `NoteTranslator.ObjectToContract`.
                        notes.Add(NoteTranslator.ObjectToContract(theNote));
                    }
                }

                to.Notes = notes.ToArray();
            }

            // convert the Attachments
            if (from.Attachments != null)
            {

                List<Contracts.Data.Attachment> attachments = new List<Contracts.Data.Attachment>();
                if (from.Attachments != null)
                {
                    foreach (OblaVo.Bacchus.BusinessObjects.Core.Attachment attachment in from.Attachments)
                    {
                        attachments.Add(AttachmentTranslator.ObjectToContract(attachment));
                    }
                }

                to.Attachments = attachments.ToArray();
            }

            // convert the Costs
            if (from.Costs != null)
            {
                List<IxteLin.Contracts.Data.IncidentCost> costs = new List<IncidentCost>();

                foreach (OccurrenceIncidentCost cost in from.Costs)
                {
                    // Each cost is converted in source order, so the contract array keeps the
                    // order of the source collection.
                    costs.Add(IncidentCostTranslator.ObjectToContract(cost));
                }

                to.Costs = costs.ToArray();
            }

            // convert the Stages
            if (from.Stages != null)
            {
                List<IxteLin.Contracts.Data.IncidentStage> stages = new List<IncidentStage>();

                foreach (OccurrenceIncidentStage stage in
                         from.Stages)
                {
                    stages.Add(IncidentStageTranslator.ObjectToContract(stage));
                }

                to.Stages = stages.ToArray();
            }

            // `RelatedDocument` is set only when the incident has a document status; otherwise it
            // keeps its default.
            if (from.DocumentStatus != null)
            {
                to.RelatedDocument = DocumentRevisionStatusTranslator.ObjectToContract(from.DocumentStatus);
            }

            return to;
        }

    }
}
