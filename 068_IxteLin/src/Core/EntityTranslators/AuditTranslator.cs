/*
 * Converts audits between the business-object model and the service contract model.
 * ObjectToContract builds a new contract audit from a business audit. It copies or casts the
 * scalar fields, maps duration units only when they are set, and passes each child collection item
 * by item to the matching translator, storing the results as arrays. The child collections are
 * auditors, auditees, findings, notes, checklists, scope items, incident findings, attachments and
 * broken rules. UpdateObjectFromContract works the other way as a partial update: it writes only
 * the non-null contract fields onto an existing business audit and adds the contract's notes as
 * new notes.
 */
using System.Collections.Generic;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Both members are static and the class holds no fields, so calls need no setup and can come
    /// in any order.
    /// </summary>
    public class AuditTranslator
    {
        //to contract
        internal static Contracts.Data.Audit ObjectToContract(OblaVo.Bacchus.BusinessObjects.Audits.Audit boAudit) {
            // Most date fields go through DateTimeToNullableDateTime, but AgreedOnDateTime and
            // ScheduledStartDate are copied as they stand. StatusID and MainScopeType are cast to
            // the nullable contract types int? and AuditScopeItemType?.
            var qmsAudit = new Contracts.Data.Audit {
                ScheduledStart = boAudit.ScheduledStart.DateTimeToNullableDateTime(),
                ScheduledEnd = boAudit.ScheduledEnd.DateTimeToNullableDateTime(),
                ActualStart = boAudit.ActualStart.DateTimeToNullableDateTime(),
                ActualEnd = boAudit.ActualEnd.DateTimeToNullableDateTime(),
                Closed = boAudit.Closed.DateTimeToNullableDateTime(),

                AgreedOn = boAudit.AgreedOn.DateTimeToNullableDateTime(),
                FindingsCompleteDateTime =
                    boAudit.FindingsCompleteDateTime.DateTimeToNullableDateTime(),
                AuditCategoryID = boAudit.AuditCategoryID,
                AuditCategoryDescription = boAudit.AuditCategoryDescription,
                SeriesInfo = boAudit.SeriesInfo,
                Number = boAudit.Number,
                Title = boAudit.Title,
                BaseLineStateDateTime = boAudit.BaseLineStateDateTime.DateTimeToNullableDateTime(),
                BaseLineStartDateTime = boAudit.BaseLineStartDateTime.DateTimeToNullableDateTime(),
                BaseLindEndDateTime = boAudit.BaseLindEndDateTime.DateTimeToNullableDateTime(),
                BaselineDuration = boAudit.BaselineDuration,
                BaselineDurationUnitName = boAudit.BaselineDurationUnitName,    
                ScheduledEndDateTime = boAudit.ScheduledEndDateTime.DateTimeToNullableDateTime(),
                AllDayEvent = boAudit.AllDayEvent,
                ScheduledEndCalendar = boAudit.ScheduledEndCalendar.DateTimeToNullableDateTime(),
                ScheduledDuration = boAudit.ScheduledDuration,
                ScheduledDurationUnitName = boAudit.ScheduledDurationUnitName,
                ScheduledDisplayDuration = boAudit.ScheduledDisplayDuration,
                ScheduleConfirmed = boAudit.ScheduleConfirmed,
                ScheduledStartDate = boAudit.ScheduledStartDate,
                ActualStartDateTime = boAudit.ActualStartDateTime.DateTimeToNullableDateTime(),
                ActualEndDateTime = boAudit.ActualEndDateTime.DateTimeToNullableDateTime(),
                ActualDuration = boAudit.ActualDuration,
                ActualDurationUnitName = boAudit.ActualDurationUnitName,
                ActualDisplayDuration = boAudit.ActualDisplayDuration,
                AgreedOnDateTime = boAudit.AgreedOnDateTime,
                HasBeenAgreed = boAudit.HasBeenAgreed,
                AgreedByPersonID = boAudit.AgreedByPersonID,
                AgreedByPersonName = boAudit.AgreedByPersonName,
                TargetDateTime = boAudit.TargetDateTime.DateTimeToNullableDateTime(),
                ClosedDateTime = boAudit.ClosedDateTime.DateTimeToNullableDateTime(),
                ClosedByPersonID = boAudit.ClosedByPersonID,
                ClosedByPersonName = boAudit.ClosedByPersonName,
                UserDefinedField1ID = boAudit.UserDefinedField1ID,
                UserDefinedField1Description = boAudit.UserDefinedField1Description,
                UserDefinedField2ID = boAudit.UserDefinedField2ID,
                UserDefinedField2Description = boAudit.UserDefinedField2Description,
                StatusID = (int?) boAudit.StatusID,
                StatusName = boAudit.StatusName,
                StatusIndicator = boAudit.StatusIndicator,
                Overview = boAudit.Overview,
                CreatedByPersonID = boAudit.CreatedByPersonID,
                LeadAuditor = boAudit.LeadAuditor,
                LeadAuditorPersonID = boAudit.LeadAuditorPersonID,
                MainScopeItem = boAudit.MainScopeItem,
                MainScopeID = boAudit.MainScopeID,
                MainScopeType =
                    (AuditScopeItemType?) boAudit.MainScopeType,
                ScopeItemCount = boAudit.ScopeItemCount,
                CanClose = boAudit.CanClose,
                CanAccept = boAudit.CanAccept,
                NumberOfIncidents = boAudit.NumberOfIncidents,
                NumberOfOutstandingIncidents = boAudit.NumberOfOutstandingIncidents,
                NumberOfObservations = boAudit.NumberOfObservations,
                NumberOfInitiatives = boAudit.NumberOfInitiatives,
                TotalFindingsCount = boAudit.TotalFindingsCount,
                AuditorsCount = boAudit.AuditorsCount,
                AuditeesCount = boAudit.AuditeesCount,
                FriendlyName = boAudit.FriendlyName,
                ScopeDepartmentID = boAudit.ScopeDepartmentID,
                
                ID = boAudit.ID
            };

            // A business duration-unit ID of -1 means no unit, and then the contract's unit
            // property is not assigned, so it keeps the value it got at construction. Any other
            // value is cast to DurationUnit as it stands: a ScheduledDurationUnitID of 2 becomes
            // (DurationUnit)2.
            if (boAudit.BaselineDurationUnitID != -1)
                qmsAudit.BaselineDurationUnitID = (DurationUnit) boAudit.BaselineDurationUnitID;
            if (boAudit.ScheduledDurationUnitID != -1)
                qmsAudit.ScheduledDurationUnitID = (DurationUnit)boAudit.ScheduledDurationUnitID;
            if (boAudit.ActualDurationUnitID != -1)
                qmsAudit.ActualDurationUnitID = (DurationUnit)boAudit.ActualDurationUnitID;

            // Broken rules and attachments are the only collections checked for null. Here a null
            // source still gives an empty array, not a null one.
            List<BrokenRule> qmsBrokenRules = new List<BrokenRule>(); 
            if (boAudit.BrokenRulesCollection != null)
            {
                // Each item is typed as CSLA.BrokenRules.Rule, which selects the
                // BrokenRulesTranslator overload that copies only the description and not a
                // severity.
                foreach (CSLA.BrokenRules.Rule brokenRule in boAudit.BrokenRulesCollection)
                {
                    qmsBrokenRules.Add(BrokenRulesTranslator.ObjectToContract(brokenRule));
                }
            }
            qmsAudit.BrokenRulesCollection = qmsBrokenRules.ToArray();

            
            // The auditor, auditee, finding, note, checklist, scope-item and incident-finding
            // collections are enumerated with no null check, so a null collection on the business
            // audit makes foreach throw. Each output array keeps the source's enumeration order.
            List<Auditor> qmsAuditorArray = new List<Auditor>();
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.Auditor auditor in boAudit.AuditorsCollection)
            {
                qmsAuditorArray.Add(AuditorTranslator.ObjectToContract(auditor));
            }
            qmsAudit.AuditorsCollection = qmsAuditorArray.ToArray();

            List<Auditee> qmsAuditeeArray = new List<Auditee>();
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.Auditee auditee in boAudit.AuditeesCollection)
            {
                qmsAuditeeArray.Add(AuditeeTranslator.ObjectToContract(auditee));
            }
            qmsAudit.AuditeesCollection = qmsAuditeeArray.ToArray();

            List<AuditFinding> qmsAuditFindingArray = new List<AuditFinding>();
            // Findings are read through the IFinding interface, so every finding type the
            // collection holds is handed to AuditFindingTranslator.
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.IFinding finding in boAudit.AuditFindingsCollection)
            {
                qmsAuditFindingArray.Add(AuditFindingTranslator.ObjectToContract(finding));
            }
            qmsAudit.AuditFindingsCollection = qmsAuditFindingArray.ToArray();

            List<Note> qmsNoteArray = new List<Note>();
            
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditNote note in boAudit.AuditNotesCollection)
            {
                qmsNoteArray.Add(NoteTranslator.ObjectToContract(note));
            }
            qmsAudit.AuditNotesCollection = qmsNoteArray.ToArray();
            
            var qmsAuditChecklistArray = new List<AuditChecklist>();
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklist item in boAudit.AuditChecklistsCollection)
            {
                qmsAuditChecklistArray.Add(AuditChecklistTranslator.ObjectToContract(item));
            }
            qmsAudit.AuditChecklistsCollection = qmsAuditChecklistArray.ToArray();

             
            List<AuditScopeItem> scopeItemArray = new List<AuditScopeItem>();
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditScopeItem item in boAudit.AuditScopeItemsCollection)
            {
                scopeItemArray.Add(AuditScopeItemTranslator.ObjectToContract(item));
            }
            qmsAudit.AuditScopeItemsCollection = scopeItemArray.ToArray();


            // Business incident findings come out in the contract's
            // auditNonConformanceFindingsCollection, converted by
            // AuditNonConformanceFindingTranslator.
            List<NonConformanceFinding> ncfArray = new List<NonConformanceFinding>();
            foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditIncidentFinding item in boAudit.AuditIncidentFindingsCollection)
            {
                ncfArray.Add(AuditNonConformanceFindingTranslator.ObjectToContract(item));
            }
            qmsAudit.auditNonConformanceFindingsCollection = ncfArray.ToArray();

            // When the business attachment collection is null, Attachments is not assigned at all
            // and keeps its contract default, unlike broken rules, which become an empty array.
            if (boAudit.AuditAttachmentsCollection != null)
            {
                List<Attachment> attachmentArray = new List<Attachment>();
                foreach (OblaVo.Bacchus.BusinessObjects.Audits.AuditAttachment attachment in boAudit.AuditAttachmentsCollection)
                {
                    attachmentArray.Add(AttachmentTranslator.ObjectToContract(attachment));
                }
                qmsAudit.Attachments = attachmentArray.ToArray();
            }
            return qmsAudit;
        }

        //To Object
        internal static void UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Audits.Audit to, Contracts.Data.Audit from)
        {
            // Each contract field acts as a patch: null means leave the business value as it is,
            // so this method cannot clear a field. Strings are only null-checked, so an empty
            // string does overwrite. Nullable values are unwrapped with a cast, such as
            // (int)from.AuditCategoryID.
            if (from.AuditCategoryID != null) to.AuditCategoryID = (int)from.AuditCategoryID;
            if (from.AuditCategoryDescription != null) to.AuditCategoryDescription = from.AuditCategoryDescription;
            if (from.SeriesInfo != null) to.SeriesInfo = from.SeriesInfo;
            if (from.Number != null) to.Number = from.Number;
            if (from.Title != null) to.Title = from.Title;
            if (from.ScheduledDuration != null) to.ScheduledDuration = (int)from.ScheduledDuration;
            // The DurationUnit? is cast back to its int value, the reverse of the -1 check in
            // ObjectToContract. A contract value of (DurationUnit)3 is stored as 3.
            if (from.ScheduledDurationUnitID != null) to.ScheduledDurationUnitID = (int)from.ScheduledDurationUnitID;
            if (from.ScheduleConfirmed != null) to.ScheduleConfirmed = (bool)from.ScheduleConfirmed;
            if (from.ActualDuration != null) to.ActualDuration = (int)from.ActualDuration;
            if (from.ActualDurationUnitID != null) to.ActualDurationUnitID = (int)from.ActualDurationUnitID;
            if (from.AgreedByPersonID != null) to.AgreedByPersonID = (int)from.AgreedByPersonID;
            if (from.UserDefinedField1ID != null) to.UserDefinedField1ID = (int)from.UserDefinedField1ID;
            if (from.UserDefinedField1Description != null) to.UserDefinedField1Description = from.UserDefinedField1Description;
            if (from.UserDefinedField2ID != null) to.UserDefinedField2ID = (int)from.UserDefinedField2ID;
            if (from.UserDefinedField2Description != null) to.UserDefinedField2Description = from.UserDefinedField2Description;
            if (from.Overview != null) to.Overview = from.Overview;
            // ScheduledStartDate is copied as it stands, without any date conversion.
            if (from.ScheduledStartDate != null) to.ScheduledStartDate = from.ScheduledStartDate;

            //add notes
            if (from.AuditNotesCollection != null)
            {
                // Notes are always added and never matched against existing ones, so sending the
                // same contract twice with two notes adds four notes in all. AddNewAuditNote
                // receives only NoteSubject and NoteText; other note fields are not used.
                foreach (var note in from.AuditNotesCollection)
                { 
                    to.AuditNotesCollection.AddNewAuditNote(note.NoteSubject, note.NoteText);
                }
            }
        }
    }
}
